/*
 * Fills one graveyard panel from a DeadHeroData record. The name comes from the class's nickname
 * in HeroClasses, not from the record. The body is one localized label a line, each given its
 * figure by Graveyard.GetLocalizedText, joined with line breaks.
 */
using UnityEngine;

/// <summary>One hero's totals for a run: the hero's name, then one labelled figure a line.</summary>
public class HeroStatisticsDisplay : MonoBehaviour {
	public tk2dTextMesh v_Name;
	public tk2dTextMesh v_Text;

	public void Setup(DeadHeroData h) {
		v_Name.SetText(HeroClasses.GetHeroClassData(h.HeroClass).Nickname);
		// The KilledInBattle label gets no figure; the defeat side's enum name is appended after
		// it, or a dash when the side is None.
		v_Text.SetText(Graveyard.GetLocalizedText(ET.Graveyard_Hero_Level, h.Level)
			+ "\n" + Graveyard.GetLocalizedText(ET.Graveyard_Hero_DeathCount, h.DeathCount)
			+ "\n" + Graveyard.GetLocalizedText(ET.Graveyard_Hero_KilledInBattle) + (h.DefeatSide == Factions.Side.None ? "-" : h.DefeatSide.ToString())
			+ "\n" + Graveyard.GetLocalizedText(ET.Graveyard_Hero_DamageDealt, h.DamageDealt)
			+ "\n" + Graveyard.GetLocalizedText(ET.Graveyard_Hero_DamageReceived, h.DamageReceived)
			+ "\n" + Graveyard.GetLocalizedText(ET.Graveyard_Hero_HealDealt, h.HealDealt)
			+ "\n" + Graveyard.GetLocalizedText(ET.Graveyard_Hero_Kills, h.Kills)
			+ "\n" + Graveyard.GetLocalizedText(ET.Graveyard_Hero_SkillsUsed, h.SkillsUsed));
	}
}
