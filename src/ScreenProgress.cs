/*
 * Builds a progress screen with three gauges: campaigns plus NPC levels, heroes, and achievements.
 * Each setup method spawns a prefab per entry into a grid under its own container, fills its texts
 * and sprites from Achievements data, and sums fractional shares into one gauge value that reaches
 * 1 when everything is complete. SetupAchievements records its spawned displays in
 * achievementObjects, which ShowAchievement reads to place the selection marker. Clicking an
 * achievement button passes its stored index back through OnAchievementButtonDown to
 * ShowAchievement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScreenProgress : ScreenBase
{
    protected override void OnEnterScreen()
    {
        GameSettings.Apply();
        ScreenBase.Audio.PlayMusic(AudioControl.eMusicTracks.Screen_Progress);
        this.v_TabView.Setup();
        // Each Setup method spawns its own grid, so calling OnEnterScreen again adds more displays
        // without removing the earlier ones.
        this.SetupCampaigns();
        this.SetupHeroes();
        this.SetupAchievements();
    }

    /// <summary>
    /// Fills gauge 0. Campaigns supply campaignGaugeShare (0.4) of it: each finished campaign adds
    /// 0.4 / 3 ≈ 0.133. NPC levels supply the remaining 0.6.
    /// </summary>
    private void SetupCampaigns()
    {
        float progress = 0f;
        for (int i = 0; i < (int)SaveData.eCampaigns.COUNT; i++)
        {
            SaveData.eCampaigns campaignID = (SaveData.eCampaigns)i;
            CampaignProgress campaign = Achievements.GetCampaignProgress(campaignID);
            this.v_Campaigns[i].Text(0).SetText(Characters.GetCharacterData(Characters.CampaignKeyPrefix + (i + 1).ToString()).GetVariant(1).Title);
            this.v_Campaigns[i].Text(1).SetText(campaign.GetNumberOfBossesKilled().ToString());
            this.v_Campaigns[i].Text(2).SetText(campaign.GetNumberOfBosses().ToString());
            this.v_Campaigns[i].Text(3).SetText(Characters.GetCharacterData(Characters.CampaignKeyPrefix + (i + 1).ToString()).DisplayName);
            // Sprite 4 stays visible only while the campaign is still locked.
            Extensions.ListExtensions.SetVisible(this.v_Campaigns[i].Sprite(4), !Achievements.IsCampaignUnlocked(campaignID));
            if (Achievements.IsCampaignFinished(campaignID))
            {
                this.v_Campaigns[i].Sprite(5).SetSprite("Progress_Icon_Campaign_Finished");
                progress += this.campaignGaugeShare / 3f;
            }
            else
            {
                this.v_Campaigns[i].Sprite(5).SetSprite("Progress_Icon_Campaign_Unfinished");
            }
        }
        // Splits the NPC part of the gauge per NPC and then per level step. With 10 NPCs and
        // levels 1 to 5, each NPC gets 0.06 and each level step 0.015.
        float npcShare = 1f - this.campaignGaugeShare;
        float sharePerNpc = npcShare / Achievements.GetNumNPCs();
        float sharePerLevel = sharePerNpc / (NpcData.MaxLevel - NpcData.MinLevel);
        float width = 300f;
        // 300 / 6 gives 50-unit cells. The first centre is at -150 + 25 = -125, so columns fall at
        // -125, -75, … 125, and each row moves down 68 units.
        float cellWidth = Mathf.Floor(width / this.npcColumns);
        float startX = -150f + cellWidth / 2f;
        int row = 0;
        int column = 0;
        // Kept in a local variable so each MoveNext advances this one enumerator struct.
        List<NpcData>.Enumerator npcs = Achievements.GetNPCEnumerator();
        while (npcs.MoveNext())
        {
            GameObject display = PrefabManager.SpawnPrefab(this.v_PrefabNPCProgressDisplay);
            Extensions.ListExtensions.SetParent(display.transform, this.v_ContainerNPCs);
            Extensions.ListExtensions.SetLocalPosition(display, startX + cellWidth * column, -68f * row, 0f);
            // The column advances before the NPC is read. It wraps to 0 and starts a new row once
            // npcColumns cells are filled.
            column++;
            if (column == this.npcColumns)
            {
                row++;
                column = 0;
            }
            NpcData npc = npcs.Current;
            Container container = display.GetComponent<Container>();
            container.Sprite(0).SetSprite("NPC_" + npc.GetNPCID().ToString() + "_Idle_1");
            container.Text(1).SetText(Characters.GetNPC(npc.GetNPCID()).DisplayName);
            container.Sprite(2).SetSprite("NPC_Level_" + npc.GetNPCLevel().ToString());
            // Only levels above 1 count. In the example above, an NPC at level 3 adds 0.015 × 2 =
            // 0.03.
            progress += sharePerLevel * (npc.GetNPCLevel() - 1);
        }
        this.v_Gauges[0].SetValue(progress);
    }

    /// <summary>
    /// Fills gauge 1. Each hero is worth 1 / GetNumHeroes(): half of that for being unlocked and
    /// half for a devil-challenge defeat. The challenge half is added whether or not the hero is
    /// unlocked.
    /// </summary>
    private void SetupHeroes()
    {
        float width = 280f;
        // Floor(280 / 3) = 93-unit cells, starting at -150 + 46.5 = -103.5. Rows step down 73
        // units from y = 1.
        float cellWidth = Mathf.Floor(width / this.heroColumns);
        float startX = -150f + cellWidth / 2f;
        float progress = 0f;
        float sharePerHero = 1f / Achievements.GetNumHeroes();
        // These 30 classes set which heroes are shown and in what order. The gauge share and the
        // title total use GetNumHeroes() instead of this list's count.
        List<HeroClasses.eHeroesClasses> activeHeroes = new List<HeroClasses.eHeroesClasses>
        {
            HeroClasses.eHeroesClasses.DwarfWarrior,
            HeroClasses.eHeroesClasses.Adventurer,
            HeroClasses.eHeroesClasses.Skyguardian,
            HeroClasses.eHeroesClasses.Wolfrider,
            HeroClasses.eHeroesClasses.Enchantress,
            HeroClasses.eHeroesClasses.Herbalist,
            HeroClasses.eHeroesClasses.Warrioress,
            HeroClasses.eHeroesClasses.Huntsman,
            HeroClasses.eHeroesClasses.Warmage,
            HeroClasses.eHeroesClasses.Rogue,
            HeroClasses.eHeroesClasses.Priest,
            HeroClasses.eHeroesClasses.Barbarian,
            HeroClasses.eHeroesClasses.Alchemist,
            HeroClasses.eHeroesClasses.Bard,
            HeroClasses.eHeroesClasses.Brewmaster,
            HeroClasses.eHeroesClasses.Assassin,
            HeroClasses.eHeroesClasses.Gadgeteer,
            HeroClasses.eHeroesClasses.Halfling,
            HeroClasses.eHeroesClasses.Paladin,
            HeroClasses.eHeroesClasses.Pirate,
            HeroClasses.eHeroesClasses.Plaguebringer,
            HeroClasses.eHeroesClasses.Shadowmancer,
            HeroClasses.eHeroesClasses.Witch,
            HeroClasses.eHeroesClasses.Aeromancer,
            HeroClasses.eHeroesClasses.Geomancer,
            HeroClasses.eHeroesClasses.Hammerphant,
            HeroClasses.eHeroesClasses.Undying,
            HeroClasses.eHeroesClasses.Psionic,
            HeroClasses.eHeroesClasses.Shapeshifter,
            HeroClasses.eHeroesClasses.Lich
        };
        int row = 0;
        int column = 0;
        int unlockedCount = 0;
        foreach (HeroClasses.eHeroesClasses heroClass in activeHeroes)
        {
            GameObject display = PrefabManager.SpawnPrefab(this.v_PrefabHeroProgressDisplay);
            Extensions.ListExtensions.SetParent(display.transform, this.v_ContainerHeroes);
            Extensions.ListExtensions.SetLocalPosition(display, startX + cellWidth * column, 1f - 73f * row, 0f);
            column++;
            if (column == this.heroColumns)
            {
                row++;
                column = 0;
            }
            HeroProfile heroProfile = HeroClasses.GetHeroClassData(heroClass);
            CampaignProgress heroProgress = Achievements.GetHeroProgress(heroClass);
            bool unlocked = Achievements.IsHeroUnlocked(heroClass);
            bool defeatedChallenge = Achievements.HasHeroBeenDefeatedByDevilChallenge(heroClass);
            Container container = display.GetComponent<Container>();
            container.Child<Animation2D>(0).PlayAnimationCached(true, CharacterHero.GetAnimationNameCached(heroClass, Character.eAnimationFrames.Idle1), true);
            // Locked heroes are drawn tinted black.
            container.Child<Animation2D>(0).SetColor(unlocked ? Color.white : Color.black);
            container.Text(2).SetText(heroProfile.Nickname);
            // The nickname colour shows the devil-challenge result, not the unlock state.
            container.Text(2).SetColor(defeatedChallenge ? this.unlockedColor : this.lockedColor);
            // Unlocked heroes show their boss counts and sprites 5 and 6. Locked ones show sprite
            // 1 and get empty count texts, which also clears text left over from the prefab.
            if (unlocked)
            {
                Extensions.ListExtensions.Hide(container.Sprite(1));
                container.Text(3).SetText(heroProgress.GetNumberOfBossesKilled().ToString());
                container.Text(4).SetText(heroProgress.GetNumberOfBosses().ToString());
                Extensions.ListExtensions.Show(container.Sprite(5));
                Extensions.ListExtensions.Show(container.Sprite(6));
                unlockedCount++;
                progress += sharePerHero * 0.5f;
            }
            else
            {
                Extensions.ListExtensions.Show(container.Sprite(1));
                container.Text(3).SetText(string.Empty);
                container.Text(4).SetText(string.Empty);
                Extensions.ListExtensions.Hide(container.Sprite(5));
                Extensions.ListExtensions.Hide(container.Sprite(6));
            }
            if (defeatedChallenge)
            {
                progress += sharePerHero * 0.5f;
            }
        }
        this.v_Gauges[1].SetValue(progress);
        // The "*" placeholder in the localized title becomes "unlocked / total", for example "12 /
        // 30".
        this.v_TextMesh_HeroesTitle.SetText(ScreenBase.GetText(ET.GUI_PR_T_InfoHeroes).Replace("*", unlockedCount.ToString() + " / " + Achievements.GetNumHeroes().ToString()));
    }

    /// <summary>
    /// Fills gauge 2, with each unlocked achievement adding an equal share. achievementObjects is
    /// rebuilt here, one display per achievement index, so ShowAchievement can look up displays by
    /// that index.
    /// </summary>
    private void SetupAchievements()
    {
        this.achievementObjects = new List<GameObject>();
        float width = 280f;
        // 280 / 4 gives 70-unit cells, starting at -150 + 35 = -115. Rows step down 60 units from
        // y = 1.
        float cellWidth = Mathf.Floor(width / this.achievementColumns);
        float startX = -150f + cellWidth / 2f;
        float progress = 0f;
        float sharePerAchievement = 1f / Achievements.GetNumAchievements();
        int row = 0;
        int column = 0;
        for (int i = 0; i < Achievements.GetNumAchievements(); i++)
        {
            GameObject display = PrefabManager.SpawnPrefab(this.v_PrefabManager.v_Prefab_Achievement);
            this.achievementObjects.Add(display);
            Extensions.ListExtensions.SetParent(display.transform, this.v_ContainerAchievements);
            Extensions.ListExtensions.SetLocalPosition(display, startX + cellWidth * column, 1f - 60f * row, 0f);
            column++;
            if (column == this.achievementColumns)
            {
                row++;
                column = 0;
            }
            AchievementData achievement = Achievements.GetAchievement(i);
            Container container = display.GetComponent<Container>();
            container.Text(2).SetText(achievement.GetDescription());
            container.Text(2).SetColor(achievement.IsAchievementUnlocked() ? this.unlockedColor : this.lockedColor);
            if (achievement.IsAchievementUnlocked())
            {
                Extensions.ListExtensions.Show(container.Sprite(0));
                container.Sprite(0).SetSprite(achievement.GetSpriteName());
                // A shadow is created only under unlocked icons. Locked entries show sprite 1
                // instead.
                Shadow.CreateForSprite(this.v_PrefabManager.v_Prefab_Shadow, container.Sprite(0));
                Extensions.ListExtensions.Hide(container.Sprite(1));
                progress += sharePerAchievement;
            }
            else
            {
                Extensions.ListExtensions.Hide(container.Sprite(0));
                Extensions.ListExtensions.Show(container.Sprite(1));
            }
            // pCustomValue carries the achievement index, so the single shared handler knows which
            // entry was pressed.
            container.Button(3).ButtonDownEvent += this.OnAchievementButtonDown;
            container.Button(3).pCustomValue = i;
        }
        this.v_Gauges[2].SetValue(progress);
        // Selects the first achievement. This must run after the loop, because ShowAchievement
        // reads achievementObjects[0].
        this.ShowAchievement(0);
    }

    protected override void OnHide()
    {
    }

    /// <summary>
    /// Shows the short description and a state line. Hero-unlocking achievements name the hero,
    /// starred when unlocked. Other unlocked achievements get a starred notice, and other locked
    /// ones an empty line. The marker then takes the local position of the chosen grid display.
    /// </summary>
    private void ShowAchievement(int index)
    {
        AchievementData achievement = Achievements.GetAchievement(index);
        this.v_TextMesh_AchievementsDescription.SetText(achievement.GetShortDesc());
        if (achievement.IsUnlockingHero())
        {
            string heroName = HeroClasses.GetHeroClassData(achievement.GetUnlockedHero()).Nickname;
            if (achievement.IsAchievementUnlocked())
            {
                this.v_TextMesh_AchievementsState.SetText("*** " + ScreenBase.GetText(ET.Achievement_HeroUnlocked) + ": " + heroName + "! ***");
            }
            else
            {
                this.v_TextMesh_AchievementsState.SetText(ScreenBase.GetText(ET.Achievement_UnlocksHero) + ": " + heroName);
            }
        }
        else if (achievement.IsAchievementUnlocked())
        {
            this.v_TextMesh_AchievementsState.SetText("*** " + ScreenBase.GetText(ET.Achievement_AchievementUnlocked) + "! ***");
        }
        else
        {
            this.v_TextMesh_AchievementsState.SetText(string.Empty);
        }
        this.v_TextMesh_AchievementsState.SetColor(achievement.IsAchievementUnlocked() ? this.unlockedColor : this.lockedColor);
        Extensions.ListExtensions.SetLocalPosition(this.v_MarkerAchievements, Extensions.ListExtensions.GetLocalPosition(this.achievementObjects[index]));
    }

    public void EventButtonExit()
    {
        // Returns to the title menu with a black fade.
        this.SwitchScene(eScenes.eSceneTitleMenu, false, Fading.eFadingColors.Black);
    }

    /// <summary>
    /// Button callback registered in SetupAchievements. It reads the index stored in pCustomValue
    /// and plays a click sound.
    /// </summary>
    public void OnAchievementButtonDown(tk2dButton button)
    {
        this.ShowAchievement(button.pCustomValue);
        ScreenBase.Audio.PlayMenuSound(AudioControl.eSoundsMenu.Click);
    }

    public bool X_SYSTEM_ID_8211;

    public TabView v_TabView;

    /// <summary>
    /// Index 0 is campaigns plus NPCs, 1 is heroes, and 2 is achievements.
    /// </summary>
    public GaugeBar[] v_Gauges;

    /// <summary>
    /// One display per campaign, indexed by the eCampaigns value, so it needs at least
    /// eCampaigns.COUNT entries.
    /// </summary>
    public Container[] v_Campaigns;

    public Transform v_ContainerNPCs;

    public GameObject v_PrefabNPCProgressDisplay;

    public Transform v_ContainerHeroes;

    public GameObject v_PrefabHeroProgressDisplay;

    public tk2dTextMesh v_TextMesh_HeroesTitle;

    public Transform v_ContainerAchievements;

    public tk2dTextMesh v_TextMesh_AchievementsDescription;

    public tk2dTextMesh v_TextMesh_AchievementsState;

    public tk2dSprite v_MarkerAchievements;

    /// <summary>
    /// Spawned achievement displays in achievement-index order. It is null until SetupAchievements
    /// runs.
    /// </summary>
    private List<GameObject> achievementObjects;

    private readonly int npcColumns = 6;

    private readonly int heroColumns = 3;

    private readonly int achievementColumns = 4;

    /// <summary>
    /// The campaign part of gauge 0. The other 1 - 0.4 = 0.6 goes to NPC levels.
    /// </summary>
    private readonly float campaignGaugeShare = 0.4f;

    /// <summary>
    /// Orange, used for the text of locked or unfinished entries.
    /// </summary>
    private readonly Color lockedColor = new Color32(byte.MaxValue, 128, 0, byte.MaxValue);

    /// <summary>
    /// Green, used for the text of unlocked or completed entries.
    /// </summary>
    private readonly Color unlockedColor = new Color32(0, byte.MaxValue, 0, byte.MaxValue);
}
