/*
 * Setup keeps the report's Stats list and builds one string: the title, then a newline and a
 * localized line for each figure. Stat indexes the list by eStats, so it must hold every index up
 * to TreasuresDestroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The totals of a run (QuestReport.Stats), one labelled figure a line under the title.</summary>
public class StatisticsDisplay : MonoBehaviour {
	public tk2dTextMesh v_Text;

	private List<int> m_Stats;

	public void Setup(QuestReport r) {
		m_Stats = r.Stats;
		// The average uses integer division: 25 turns over 4 battles shows 6, and no battles shows
		// 0 rather than dividing by zero.
		int battles = Stat(QuestReport.eStats.BattleCount);
		v_Text.SetText(ScreenBase.GetText(ET.Graveyard_Stat_Title)
			+ Line(ET.Graveyard_Stat_GoldLooted, QuestReport.eStats.GoldLooted)
			+ Line(ET.Graveyard_Stat_ItemsLooted, QuestReport.eStats.ItemsLooted)
			+ Line(ET.Graveyard_Stat_UniquesLooted, QuestReport.eStats.UniquesLooted)
			+ Line(ET.Graveyard_Stat_BattleCount, QuestReport.eStats.BattleCount)
			+ Line(ET.Graveyard_Stat_TurnsTotal, QuestReport.eStats.TurnsTotal)
			+ "\n" + Graveyard.GetLocalizedText(ET.Graveyard_Stat_TurnsAverage, battles == 0 ? 0 : Stat(QuestReport.eStats.TurnsTotal) / battles)
			+ Line(ET.Graveyard_Stat_TurnsMinimum, QuestReport.eStats.TurnsMinimum)
			+ Line(ET.Graveyard_Stat_TurnsMaximum, QuestReport.eStats.TurnsMaximum)
			+ Favorite(ET.Graveyard_Stat_FavoriteItem, QuestReport.eStats.FavoriteItem)
			+ Favorite(ET.Graveyard_Stat_FavoriteSkill, QuestReport.eStats.FavoriteSkill)
			+ Line(ET.Graveyard_Stat_StatusInflicted, QuestReport.eStats.StatusInflicted)
			+ Line(ET.Graveyard_Stat_StatusSuffered, QuestReport.eStats.StatusSuffered)
			+ Line(ET.Graveyard_Stat_PotionsUsed, QuestReport.eStats.PotionsUsed)
			+ Line(ET.Graveyard_Stat_Drinks, QuestReport.eStats.Drinks)
			+ Line(ET.Graveyard_Stat_TreasuresSucceeded, QuestReport.eStats.TreasuresSucceeded)
			+ Line(ET.Graveyard_Stat_TreasuresFailed, QuestReport.eStats.TreasuresFailed)
			+ Line(ET.Graveyard_Stat_TreasuresDestroyed, QuestReport.eStats.TreasuresDestroyed)
			// The treasure room counts an ignored treasure in the run's Revives counter.
			+ Line(ET.Graveyard_Stat_TreasuresIgnored, QuestReport.eStats.Revives));
	}

	private int Stat(QuestReport.eStats s) {
		return m_Stats[(int)s];
	}

	/// <summary>
	/// Each figure starts with its own newline, so the text never ends in a blank line.
	/// </summary>
	private string Line(ET key, QuestReport.eStats s) {
		return "\n" + Graveyard.GetLocalizedText(key, Stat(s));
	}

	/// <summary>The most used item class (none is COUNT), then how often it was used.</summary>
	private string Favorite(ET key, QuestReport.eStats s) {
		// COUNT, the value AddFavorite stores when nothing was used, shows as "-"; otherwise the
		// second underscore-separated part of the class name is shown.
		ActiveItemCatalog.eItemActiveClasses c = (ActiveItemCatalog.eItemActiveClasses)Stat(s);
		// s + 1 is the count index that follows each favourite: FavoriteItem leads to
		// FavoriteItemCount, FavoriteSkill to FavoriteSkillCount.
		return "\n" + Graveyard.GetLocalizedText(key) + (c == ActiveItemCatalog.eItemActiveClasses.COUNT ? "-" : c.ToString().Split('_')[1])
			+ Line(ET.Graveyard_Stat_TimesCount, s + 1);
	}
}
