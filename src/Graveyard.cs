/*
 * Shows the graveyard of completed quests from saved settings. On entry it sets the gravedigger's
 * count message and builds one tombstone per report, newest first from left to right. Each
 * tombstone's name carries its report's list index. It also sizes the scrollbars and reports the
 * number of Low-tier graves to achievements. Selecting a tombstone, automatically for the first
 * one, parses that index back from the name to fill the statistics panel. Each frame the
 * background follows the scroll position as a repeating parallax.
 */
using UnityEngine;
using System.Collections.Generic;
using Extensions;

public class Graveyard : ScreenBase
{
	public bool X_SYSTEM_ID_5257;
	
	private static readonly float v_TombstonePositionY;
	/// <summary>
	/// Width after which the background's parallax offset wraps around.
	/// </summary>
	private static readonly float m_Wall = 380f;
	private static readonly float v_TombstonePositionX = 80f;
	private static readonly float v_TombstonePositionXOffset = 30f;	
	private static readonly int v_CloudsPositionY = -6;
	
	public GameObject v_Prefab_Tombstone;
	public GameObject v_ContainerTombstones;
	public GameObject v_ContainerStatistics;
	public GameObject v_Scrolling;
	public CloudLayer v_Clouds;
	public GameObject v_Ghost;
	public tk2dSprite v_Background;
	public Scrollbar v_ScrollbarGraveyard;
	public Scrollbar v_ScrollbarStatistics;
	public tk2dTextMesh v_SpeechBubbleGravedigger;
	public tk2dTextMesh v_SpeechBubbleGhost;
	public HeroStatisticsDisplay[] v_Heroes;
	public StatisticsDisplay v_StatisticsDisplay;
	public tk2dTextMesh v_TextCampaign;
	public tk2dTextMesh[] v_TextsDungeonsColumns;
	public tk2dTextMesh[] v_TextsNPCsColumns;

	private List<QuestReport> m_MissionsCompleted;
	
	protected override void OnEnterScreen()
	{	
		Audio.PlayMusic(AudioControl.eMusicTracks.Screen_Graveyard);
		
		m_MissionsCompleted = null;
		GameSettings.GetGraveyard(ref m_MissionsCompleted);
		v_ContainerStatistics.Hide();
		
		// Title
		if (m_MissionsCompleted.IsEmpty())
			v_SpeechBubbleGravedigger.SetText(GetLocalizedText(ET.Graveyard_Title_Empty, false));
		else if (m_MissionsCompleted.Count == 1)
			v_SpeechBubbleGravedigger.SetText(m_MissionsCompleted.Count.ToString() + " " + GetLocalizedText(ET.Graveyard_Title_Single, false));
		else
		{
			string s = m_MissionsCompleted.Count.ToString();
			
			// Counts above 999 push the message onto a new line, e.g. 1000 gives "1000\n" plus the
			// text.
			if (m_MissionsCompleted.Count > 999)
				s += "\n";
			else
				s += " ";
			
			v_SpeechBubbleGravedigger.SetText(s + GetLocalizedText(ET.Graveyard_Title_Multiple, false));
		}
		
		// Cloud Layer
		v_Clouds.Set(v_CloudsPositionY, string.Empty);

		// Populate!
		int columnOffsetIndex = 0;
		int graveCount = 0;
		List<tk2dSprite> tombstoneCollection = new List<tk2dSprite>();
		
		// Walks the list backwards, so the last report in the list gets column 0 at x = 80, the
		// next x = 110, and so on.
		for (int i = m_MissionsCompleted.Count - 1; i >= 0; i--)
		{
			tk2dSprite tombstone = PrefabManager.Instantiate(v_Prefab_Tombstone).GetComponent<tk2dSprite>();
			tombstoneCollection.Add(tombstone);
			tk2dButton tombstoneButton = tombstone.GetComponentInChildren<tk2dButton>();
			tombstoneButton.ButtonDownEvent += EventSelectTombstone;
			tombstone.AttachTo(v_ContainerTombstones.transform);
			tombstone.SetPositionXYZ(v_TombstonePositionX + v_TombstonePositionXOffset * columnOffsetIndex, v_TombstonePositionY);
			// EventSelectTombstone reads the list index back from the text after '_'. The prefix
			// must therefore contain no other underscore, and this name must be set before the
			// selection below.
			tombstone.name = "Tombstone_" + i.ToString();
			
			switch (m_MissionsCompleted[i].v_Result)
			{
				case SaveData.Tier.Low:
					tombstone.SetRandomFrame("Graveyard_Grave_");
					// Only Low-tier reports count toward the graves passed to achievements.
					graveCount++;
				break;

				case SaveData.Tier.Medium:
					tombstone.SetRandomFrame("Graveyard_Victory_");
				break;

				case SaveData.Tier.High:
					tombstone.SetRandomFrame("Graveyard_Abandoned_");
				break;
			}
			
			Shadow.CreateForSprite(v_PrefabManager.v_Prefab_Shadow, tombstone);
			
			// First Tombstone
			if (columnOffsetIndex == 0)
				EventSelectTombstone(tombstoneButton);
			
			columnOffsetIndex += 1;
		}
		
		v_ScrollbarGraveyard.Set();
		v_ScrollbarStatistics.Set();
		
		if (m_MissionsCompleted.IsEmpty())
		{
			v_Ghost.Hide();
			v_ScrollbarGraveyard.v_ScrollValueMax = 0;
			v_ScrollbarStatistics.v_ScrollValueMax = 0;
		}
		else
		{
			// Scroll range ends 300 units before the last tombstone's right edge, never below 0.
			// For example, 20 reports put the last one at 80 + 30×19 = 650, giving 650 + 30 − 300
			// = 380.
			v_ScrollbarGraveyard.v_ScrollValueMax = MathUtil.ClampNonNegative(MathUtil.CastToInt(tombstoneCollection.Last().GetPosition().x + v_TombstonePositionXOffset - 300f));
			v_ScrollbarStatistics.SetScroll(v_ScrollbarStatistics.v_ScrollValueMax, true);
			v_ScrollbarStatistics.SetScroll(0, false);
		}
		
		GameSettings.ResetRunStatistics();
		Achievements.UpdateGraves(graveCount);
	}
	
	protected override void UpdateScreen()
	{
		if (MathUtil.pPause)
			return;
		
		// Background moves at three quarters of the scroll speed, wrapped by 380. A scroll x of
		// 600 gives 450 % 380 = 70. A negative x keeps its sign under C#'s %.
		v_Background.SetPositionX(v_Scrolling.GetPosition().x * 0.75f % m_Wall);
	}
	
	private void ShowMissionResult(QuestReport missionResult)
	{
		v_ContainerStatistics.Show();
		
		switch (missionResult.v_Result)
		{
			case SaveData.Tier.Low:
				v_SpeechBubbleGhost.text = GetLocalizedText(ET.Graveyard_Tombstone_Defeat, false);
			break;
				
			case SaveData.Tier.Medium:
				v_SpeechBubbleGhost.text = GetLocalizedText(ET.Graveyard_Tombstone_Victory, false);
			break;
				
			case SaveData.Tier.High:
				v_SpeechBubbleGhost.text = GetLocalizedText(ET.Graveyard_Tombstone_Abandoned, false);
			break;
		}
		
		v_SpeechBubbleGhost.text += "\n" + MathUtil.GetTimeFormatted(missionResult.m_TotalElapsedSeconds);
		v_SpeechBubbleGhost.Commit();
		
		// Campaign is shown 1-based. The difficulty key is found by offsetting from
		// Campaign_Difficulty_1, so those keys must be consecutive in ET.
		v_TextCampaign.SetText((1 + (int)missionResult.Campaign).ToString() + " (" + GetLocalizedText(ET.Campaign_Difficulty_1 + (int)missionResult.Campaign, false) + ")  " + MathUtil.Highlight + Characters.GetCharacterData(Characters.CampaignKeyPrefix + (1 + (int)missionResult.Campaign).ToString()).GetVariant(1).DisplayName + MathUtil.Highlight);
		
		v_TextsDungeonsColumns[2].SetText(string.Empty);
		v_TextsDungeonsColumns[4].SetText(string.Empty);
		v_TextsNPCsColumns[2].SetText(string.Empty);
		v_TextsNPCsColumns[4].SetText(string.Empty);
		
		v_TextsDungeonsColumns[0].SetText(GetLocalizedText(ET.Graveyard_Quests_Dungeons, false));
		v_TextsNPCsColumns[0].SetText(GetLocalizedText(ET.Graveyard_Quests_NPCs, false));
		
		// Uses the same index into m_NPCsKilled, so that list needs at least as many entries as
		// m_DungeonsSeen. Entries 0–3 fill column 2, and the rest fill column 4.
		for (int i = 0; i < missionResult.m_DungeonsSeen.Count; i++)
		{
			string dungeonText = NameFormatter.GetTextFormattedNumbersWithName(missionResult.m_DungeonsSeen[i]) + "\n";
			string npcText = Characters.GetNPC(missionResult.m_NPCsKilled[i]).NameWithNumbers + "\n";
			
			if (i < 4)
			{
				v_TextsDungeonsColumns[2].text += dungeonText;
				v_TextsNPCsColumns[2].text += npcText;
			}
			
			if (i >= 4)
			{
				v_TextsDungeonsColumns[4].text += dungeonText;
				v_TextsNPCsColumns[4].text += npcText;
			}
		}
		
		// Commits NPC columns using the dungeon column count, so both arrays must have the same
		// length.
		for (int j = 0; j < v_TextsDungeonsColumns.Length; j++)
		{
			v_TextsDungeonsColumns[j].Commit();
			v_TextsNPCsColumns[j].Commit();
		}
		
		for (int h = 0; h < missionResult.Heroes.Count; h++)
		{
			// Needs at least as many display slots as the report has heroes.
			v_Heroes[h].Setup(missionResult.Heroes[h]);
		}
		
		v_StatisticsDisplay.Setup(missionResult);
	}
	
	public static string GetLocalizedText(ET c, bool addColon = true)
	{
		string text = ScreenBase.GetText(c);
		
		// Appends ": " unless the text is empty or addColon is false.
		if (text != string.Empty && addColon)
			text += ": ";
		
		return text;
	}
	
	public static string GetLocalizedText(ET c, int i)
	{
		// Label with colon followed by the formatted number.
		return GetLocalizedText(c, true) + MathUtil.FormatNumber(i);
	}

	public void EventSelectTombstone(tk2dButton b)
	{
		// Puts the ghost 2 units left of the tombstone. The button's direct parent must be the
		// tombstone object carrying the indexed name.
		v_Ghost.SetPositionX(b.transform.parent.GetPosition().x - 2f);
		ShowMissionResult(m_MissionsCompleted[int.Parse((b.transform.parent.gameObject.name).Split('_')[1])]);
	}
	
	public void EventButtonExit()
	{
		SwitchScene(eScenes.eSceneTitleMenu, false, Fading.eFadingColors.Black);
	}
}
