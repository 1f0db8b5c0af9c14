/*
 * Quest log popup with tabs for the quest list, hero statistics and overall statistics, all read
 * from the player inventory. Refresh builds one QuestReport and hands it to the hero and
 * statistics views. While a battle is active, a marker on the last quest row blinks, driven by a
 * toggling timer polled in UpdateMarker.
 */
using System;
using System.Collections.Generic;
using Extensions;
using UnityEngine;
public class PopupQuestLog : Popup
{
	private Timer blinkTimer;
	public tk2dSprite v_MarkerCurrent;
	public Container v_Container_QuestLog;
	public Container v_Container_Heroes;
	public StatisticsDisplay v_Container_Statistics;
	private List<Container> questRows;
	protected override void Initialize()
	{
		blinkTimer = new Timer(Timer.eTimerModes.Toggle, 0.5f, true);
		blinkTimer.Start();
	}
	protected override void UpdateMarker()
	{
		// Only the visibility is set here; the marker's position is set in RefreshQuestLog.
		if (ElementCalculator.PlayerInventory.ActiveBattle != null)
		{
			v_MarkerCurrent.SetVisible(blinkTimer.IsToggled());
		}
		else
		{
			v_MarkerCurrent.Hide();
		}
	}
	public override void Refresh()
	{
		GetComponent<TabView>().Setup();
		QuestReport report = new QuestReport(SaveData.Tier.Medium, ElementCalculator.PlayerInventory);
		RefreshQuestLog();
		RefreshHeroes(report);
		RefreshStatistics(report);
		base.Refresh();
	}
	private void RefreshQuestLog()
	{
		// Campaign number is shown one-based: a Campaign value of 0 displays as 1.
		v_Container_QuestLog.Text(0).text = this.Translate(ET.GUI_GL_T_Campaign) + " " + (1 + (int)ElementCalculator.PlayerInventory.Campaign).ToString() + " (";
		// The campaign's name key is found by offset from Campaign_Difficulty_1, so the text keys
		// must stay in campaign order.
		v_Container_QuestLog.Text(0).text += this.Translate(ET.Campaign_Difficulty_1 + (int)ElementCalculator.PlayerInventory.Campaign);
		v_Container_QuestLog.Text(0).text = v_Container_QuestLog.Text(0).text + ")  " + MathUtil.Highlight + ElementCalculator.GetMap().GetCurrentLocation().Name + MathUtil.Highlight;
		v_Container_QuestLog.Text(0).Commit();
		// Rows are built once: the template row plus seven clones, each 20 units below the
		// previous one (the fifth clone, i = 4, sits 100 below), giving eight rows that later
		// refreshes reuse.
		if (questRows == null)
		{
			questRows = new List<Container>();
			Container container = v_Container_QuestLog.Child<Container>(1);
			questRows.Add(container);
			for (int i = 0; i < 7; i++)
			{
				GameObject clone = PrefabManager.SpawnPrefab(container.gameObject);
				clone.transform.parent = container.transform.parent;
				clone.SetTransformPosition(container.GetPosition().x, container.GetPosition().y - 20f * (i + 1), container.GetPosition().z);
				questRows.Add(clone.GetComponent<Container>());
			}
		}
		// Always eight rows; rows past the quest count are blanked, and quests beyond the eighth
		// are not shown.
		for (int j = 0; j < 8; j++)
		{
			Container row = questRows[j];
			row.Text(0).SetText("#" + (j + 1).ToString());
			ShadowTextMesh.RefreshShadow(row.Text(0));
			ShadowTextMesh.RefreshShadow(row.Text(1));
			ShadowTextMesh.RefreshShadow(row.Text(2));
			if (j < ElementCalculator.PlayerInventory.Quests.Count)
			{
				Objective objective = ElementCalculator.PlayerInventory.Quests[j];
				row.Text(1).SetText(NameFormatter.GetTitle(objective.QuestId));
				MathUtil.SetTextClamped(row.Text(2), MathUtil.Highlight + objective.GetInfo().DisplayName + MathUtil.Highlight, 145);
				// Marks the row of the latest quest; with more than eight quests no row matches,
				// so the marker keeps its old position.
				if (ElementCalculator.PlayerInventory.ActiveBattle != null && j == ElementCalculator.PlayerInventory.Quests.Count - 1)
				{
					v_MarkerCurrent.SetPositionY(row.GetPosition().y);
				}
			}
			else
			{
				row.Text(1).SetText(string.Empty);
				row.Text(2).SetText(string.Empty);
			}
		}
	}
	private void RefreshHeroes(QuestReport report)
	{
		// One child display per report hero, so v_Container_Heroes needs at least that many
		// HeroStatisticsDisplay children.
		for (int i = 0; i < report.Heroes.Count; i++)
		{
			v_Container_Heroes.Child<HeroStatisticsDisplay>(i).Setup(report.Heroes[i]);
		}
	}
	private void RefreshStatistics(QuestReport report)
	{
		v_Container_Statistics.Setup(report);
	}
}
