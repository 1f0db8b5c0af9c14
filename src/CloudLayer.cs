using UnityEngine;
using Extensions;

/// <summary>A band of clouds that drifts left across the sky and wraps around every v_Width units.</summary>
public class CloudLayer : MonoBehaviour {
	public float v_Speed = 4f;
	public float v_Width = 320f;

	/// <summary>Puts the band at height y; a non-empty sprite name changes its picture.</summary>
	public void Set(int y, string sprite) {
		this.SetY(y);
		if (sprite != string.Empty)
			GetComponent<tk2dSprite>().SetSprite(sprite);
	}

	private void Update() {
		this.SetX((transform.localPosition.x - v_Speed * Time.deltaTime) % v_Width);
	}
}
