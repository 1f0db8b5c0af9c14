// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

/// <summary>The scene camera and its resolution options; its matrix only serves drawing, so the scale stays 1.</summary>
public class tk2dCamera : MonoBehaviour {
	public static tk2dCamera inst;
	public static bool pOptionsResolutionFullscreen, pResolutionMaximumIsEqualPixelPerfect;

	void Awake() => inst = this;

	public void UpdateCameraMatrix() { }
}
