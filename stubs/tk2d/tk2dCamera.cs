// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

/// <summary>Scales the native resolution to the screen: to fill it, or by the largest whole factor.</summary>
public class tk2dCamera : MonoBehaviour {
	public static tk2dCamera inst;
	public static bool pOptionsResolutionFullscreen { get; set; }
	public static bool pResolutionMaximumIsEqualPixelPerfect { get; set; }

	public Vector2 nativeResolution = new Vector2(320f, 240f);
	public Vector2 screenResolution = new Vector2(1280f, 800f);

	void Awake() {
		inst = this;
	}

	public void UpdateCameraMatrix() {
		float fit = System.Math.Min(screenResolution.x / nativeResolution.x, screenResolution.y / nativeResolution.y);
		float scale = pOptionsResolutionFullscreen ? fit : System.Math.Max(1f, Mathf.Floor(fit));
		transform.localScale = new Vector3(scale, scale, 1f);
	}
}
