using UnityEngine;

/// <summary>A two-state box shown with the checked or unchecked frame of its sprite.</summary>
public class Checkbox : MonoBehaviour {
	private bool m_On;

	public void Set(bool on, bool refresh) {
		m_On = on;
		if (refresh)
			ScreenBase.SetCheckbox(GetComponent<tk2dSprite>(), on);
	}

	public bool isON() { return m_On; }
}
