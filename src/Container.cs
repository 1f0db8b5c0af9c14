using UnityEngine;

/// <summary>Ordered slots: slot i is the i-th direct child, read as the component asked for.</summary>
public class Container : MonoBehaviour {
	public T Child<T>(int i) where T : Component {
		return transform.GetChild(i).GetComponent<T>();
	}

	public tk2dTextMesh Text(int i) { return Child<tk2dTextMesh>(i); }
	public tk2dSprite Sprite(int i) { return Child<tk2dSprite>(i); }
	public tk2dButton Button(int i) { return Child<tk2dButton>(i); }
	public Checkbox Checkbox(int i) { return Child<Checkbox>(i); }

	/// <summary>Puts the panel at a point of the 320×240 view, keeping its depth.</summary>
	public void PositionScreen(float x, float y) {
		transform.position = new Vector3(x, y, transform.position.z);
	}
}
