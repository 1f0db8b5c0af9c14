// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

/// <summary>A text that shows what Commit last pushed.</summary>
public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public string ShownText { get; private set; } = "";
	public Color ShownColor { get; private set; } = Color.white;

	public void Commit() {
		ShownText = text;
		ShownColor = color;
	}

	public void SetText(string s) {
		text = s;
		Commit();
	}

	public void SetColor(Color c) {
		color = c;
		Commit();
	}
}
