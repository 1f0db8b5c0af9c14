using UnityEngine;

/// <summary>A hero's panel in the treasure room: caption and name, and health.</summary>
public class HeroDisplay : MonoBehaviour {
	public tk2dTextMesh v_Name;
	public tk2dTextMesh v_Health;

	private CharacterHero m_Hero;
	private string m_Caption;

	public void Setup(CharacterHero h, string caption) {
		m_Hero = h;
		m_Caption = caption;
		Refresh();
	}

	public void Refresh() {
		v_Name.SetText(m_Caption + m_Hero.GetCharacterName());
		v_Health.SetText(m_Hero.GetHealth() + " / " + m_Hero.GetMaxHealth());
	}
}
