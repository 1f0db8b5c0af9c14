// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

/// <summary>A pressable button: raises ButtonDownEvent, then sends messageName to targetObject.</summary>
public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandler(tk2dButton source);
	public event ButtonHandler ButtonDownEvent;

	public GameObject targetObject;
	public string messageName;
	public int pCustomValue { get; set; }
	bool m_Enabled = true;

	public void SetEventBool(bool enabled, bool refresh) => m_Enabled = enabled;
	public void SetEnabled(bool enabled) => SetEventBool(enabled, true);

	public void SetColor(Color c) {
		tk2dSprite sprite = GetComponentInChildren<tk2dSprite>();
		if (sprite)
			sprite.color = c;
	}

	public void Press() {
		if (!m_Enabled || !gameObject.activeInHierarchy)
			return;
		ButtonDownEvent?.Invoke(this);
		if (targetObject && !string.IsNullOrEmpty(messageName))
			targetObject.SendMessage(messageName);
	}
}
