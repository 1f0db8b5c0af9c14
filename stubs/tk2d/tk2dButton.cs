// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

/// <summary>A pressable button: raises ButtonDownEvent unless switched off.</summary>
public class tk2dButton : MonoBehaviour {
	public event System.Action<tk2dButton> ButtonDownEvent;
	public int pCustomValue;
	bool m_Enabled = true;

	public void SetEventBool(bool enabled, bool refresh) => m_Enabled = enabled;
	public void SetEnabled(bool enabled) => m_Enabled = enabled;

	public void SetColor(Color c) {
		tk2dSprite sprite = GetComponentInChildren<tk2dSprite>();
		if (sprite)
			sprite.color = c;
	}

	public void Press() {
		if (m_Enabled && gameObject.activeInHierarchy)
			ButtonDownEvent?.Invoke(this);
	}
}
