using UnityEngine;

/// <summary>Scrolls its target left in whole units from 0 to v_ScrollValueMax.</summary>
public class Scrollbar : MonoBehaviour {
	public Transform v_Target;
	public int v_ScrollValueMax;

	private int m_Value;
	private Vector3 m_Origin;

	/// <summary>Back to scroll 0; the target's unscrolled place is taken from where it stands now.</summary>
	public void Set() {
		m_Origin = v_Target.localPosition + new Vector3(m_Value, 0f, 0f);
		SetScroll(0, false);
	}

	public void SetScroll(int value, bool flag) {
		m_Value = System.Math.Clamp(value, 0, v_ScrollValueMax);
		v_Target.localPosition = m_Origin - new Vector3(m_Value, 0f, 0f);
	}
}
