using UnityEngine;

/// <summary>A hero's speech bubble (the one a hero of ScreenBase.Heroes holds): shows one of the hero's lines after a delay for a while.</summary>
public class SpeechBubble : MonoBehaviour {
	public tk2dTextMesh v_Text;

	private string m_Line = "";
	private float m_Start;
	private float m_End = -1f;

	public void Show(HeroClasses.eHeroTexts text, float delay, float duration) {
		foreach (CharacterHero h in ScreenBase.Heroes)
			if (h.v_SpeechBubble == this) m_Line = HeroClasses.GetHeroText(h.GetStats().HeroClass, text);
		m_Start = Time.time + delay;
		m_End = m_Start + duration;
		Update();
	}

	/// <summary>True from Show until its delay and duration have passed.</summary>
	public bool IsVisible() {
		return Time.time < m_End;
	}

	private void Update() {
		string s = Time.time >= m_Start && IsVisible() ? m_Line : "";
		if (v_Text.text != s) v_Text.SetText(s);
	}
}
