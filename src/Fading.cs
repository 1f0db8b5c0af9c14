using UnityEngine;

/// <summary>Full-screen overlay sprite that fades the scene out to black or white before a scene change.</summary>
public class Fading : MonoBehaviour {
	public enum eFadingColors { Black, White }

	public const float Duration = 0.5f;

	private static Fading s_Inst;
	private Color m_Color;
	private float m_Start = -1f;

	private void Awake() {
		s_Inst = this;
	}

	public static void FadeOut(eFadingColors c, float delay) {
		if (!s_Inst)
			return;
		s_Inst.m_Color = c == eFadingColors.Black ? Color.black : Color.white;
		s_Inst.m_Start = Time.time + delay;
	}

	private void Update() {
		if (m_Start < 0f)
			return;
		m_Color.a = Mathf.Clamp01((Time.time - m_Start) / Duration);
		GetComponent<tk2dSprite>().color = m_Color;
	}
}
