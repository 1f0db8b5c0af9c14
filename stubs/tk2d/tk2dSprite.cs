// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

/// <summary>A sprite showing one named frame.</summary>
public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
	public string CurrentSprite { get; private set; }

	public void SetSprite(string name) => CurrentSprite = name;

	/// <summary>Which frames share the prefix is art that the stand-in does not have, so it shows the prefix.</summary>
	public void SetRandomFrame(string prefix) => SetSprite(prefix);

	public void SetAlpha(float a) => color.a = a;
}
