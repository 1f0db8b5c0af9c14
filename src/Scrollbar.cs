using UnityEngine;

/// <summary>Scrolls its target in whole units from 0 to v_ScrollValueMax: left for a horizontal bar, up for a vertical one.</summary>
public class Scrollbar : MonoBehaviour
{
	public Transform v_Target;
	public bool v_Vertical;
	public int v_ScrollValueMax;

	private int m_Value;
	private Vector3 m_Origin;

	/// <summary>Back to scroll 0; the target's unscrolled place is taken from where it stands now.</summary>
	public void Set()
	{
		m_Origin = v_Target.localPosition - Offset(m_Value);
		SetScroll(0, false);
	}

	public void SetScroll(int value, bool flag)
	{
		m_Value = System.Math.Max(0, System.Math.Min(value, v_ScrollValueMax));
		v_Target.localPosition = m_Origin + Offset(m_Value);
	}

	private Vector3 Offset(int v)
	{
		return v_Vertical ? new Vector3(0f, v, 0f) : new Vector3(-v, 0f, 0f);
	}
}
