/*
 * Drives the menu scenes (splashscreen, credits, graveyard, progress, pause, help and quest log)
 * through built scenes, timed engine runs and SendMessage events. It reads back sprites, texts,
 * positions and Application.RequestedLevel. Scene builds a scene by name and returns its screen
 * component. StoredLanguage reports the language that settings loading restores.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class MenuScreensTests {
	/// <summary>The scene as the start builds it, its first frame run, and its screen.</summary>
	static T Scene<T>(string name) where T : Component {
		Scenes.Build(name);
		// Takes the first object, in engine order, that has a T; First throws if none does.
		return Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c);
	}

	static GameOptions.eLanguages StoredLanguage() {
		// Flips DefaultLanguage between values 0 and 1 before Init, so the value returned reflects
		// what Init sets rather than a leftover in-memory choice.
		GameOptions.DefaultLanguage = (GameOptions.eLanguages)(1 - (int)GameOptions.DefaultLanguage);
		GameSettings.Init();
		return GameOptions.DefaultLanguage;
	}

	[Fact]
	public void FirstStartFadesInAsksTheLanguageSavesEnglishAndAsksForTheTitleMenu() {
		World.Start();
		Splashscreen s = Scene<Splashscreen>("Splashscreen");
		// One frame short of 0.1 s, the fade's alpha is between 0.6 and 0.9.
		Engine.Run(0.1f - 1f / 30);
		Assert.InRange(s.v_Fading.color.a, 0.6f, 0.9f);
		// By 3 s on a first start, the language options are shown.
		Engine.Run(2.9f);
		Assert.True(s.v_OptionsLanguage.gameObject.activeSelf);
		// English is ticked, the tick is checked after 0.2 s, then OK is sent; after 1 s the title
		// menu is requested.
		s.gameObject.SendMessage("EventCheckboxEnglish");
		Engine.Run(0.2f);
		Assert.True(s.v_OptionsLanguage.Checkbox(0).isON());
		s.gameObject.SendMessage("EventButtonLanguageOk");
		Engine.Run(1f);
		Assert.Equal(GameOptions.eLanguages.English, StoredLanguage());
		Assert.Equal((int)eScenes.eSceneTitleMenu, Application.RequestedLevel);
	}

	[Fact]
	public void LaterStartsGoStraightOnAndOnMobileTheResolutionPanelComesFirst() {
		World.Start();
		// Saving settings first turns the next start into a later start: one frame short of 2.7 s,
		// no language panel has appeared and the title menu is already requested.
		GameSettings.Save();
		Splashscreen s = Scene<Splashscreen>("Splashscreen");
		Engine.Run(2.7f - 1f / 30);
		Assert.False(s.v_OptionsLanguage.gameObject.activeSelf);
		Assert.Equal((int)eScenes.eSceneTitleMenu, Application.RequestedLevel);

		World.Start();
		// On mobile, German plus OK opens the German resolution panel, and RequestedLevel stays −1
		// until that panel's OK is sent.
		Application.isMobilePlatform = true;
		s = Scene<Splashscreen>("Splashscreen");
		Engine.Run(3f - 1f / 30);
		s.gameObject.SendMessage("EventCheckboxGerman");
		s.gameObject.SendMessage("EventButtonLanguageOk");
		Engine.Run(1f);
		Assert.True(s.v_OptionsResolutionGER.gameObject.activeSelf);
		Assert.Equal(-1, Application.RequestedLevel);
		s.gameObject.SendMessage("EventButtonResolutionOk");
		Engine.Run(0.2f);
		Assert.Equal((int)eScenes.eSceneTitleMenu, Application.RequestedLevel);
	}

	[Fact]
	public void CreditsScrollAndWrapWhileTheHeroesSwapPlacesAndBackAsksForTheTitleMenu() {
		World.Start();
		Credits c = Scene<Credits>("Credits");
		// Positions are sampled one frame short of 0.1 s and again 3.5 s later. The heroes have
		// moved but still occupy x −50, 0 and 50, and the scroll has reached a y between 55 and
		// 60.
		Engine.Run(0.1f - 1f / 30);
		float[] before = c.v_Heroes.Select(h => h.transform.position.x).ToArray();
		Engine.Run(3.5f);
		float[] after = c.v_Heroes.Select(h => h.transform.position.x).ToArray();
		Assert.NotEqual(before, after);
		Assert.Equal(new[] { -50f, 0f, 50f }, after.OrderBy(x => x));
		Assert.InRange(c.v_Scrolling.position.y, 55f, 60f);
		// From y 749.9, a single frame wraps the scroll back to 0.
		c.v_Scrolling.position = new Vector3(0f, 749.9f, 0f);
		Engine.Frame(1f / 30);
		Assert.Equal(0f, c.v_Scrolling.position.y);
		c.gameObject.SendMessage("EventButtonBack");
		Engine.Run(1f);
		Assert.Equal((int)eScenes.eSceneTitleMenu, Application.RequestedLevel);
	}

	[Fact]
	public void TheGraveyardPlacesATombstonePerStoredRunNewestLeftAndShowsTheReportOfThePressedOne() {
		World.Start();
		// Two finished runs: the first ends Low; the second, in Campaign2, ends Medium.
		World.NewRun();
		ElementCalculator.ApplyTier(SaveData.Tier.Low);
		World.NewRun().Campaign = SaveData.eCampaigns.Campaign2;
		ElementCalculator.ApplyTier(SaveData.Tier.Medium);
		GameSettings.Initialize();
		Graveyard g = Scene<Graveyard>("Graveyard");
		// Tombstone_1, the newer run, stands at x 80, left of Tombstone_0 at 110.
		Transform newest = g.v_ContainerTombstones.transform.FindChild("Tombstone_1"), oldest = g.v_ContainerTombstones.transform.FindChild("Tombstone_0");
		Assert.Equal(80f, newest.position.x);
		Assert.Equal(110f, oldest.position.x);
		// The newest grave is selected first, showing the victory sprite and text and a campaign
		// line starting "2 (".
		Assert.StartsWith("Graveyard_Victory_", newest.GetComponent<tk2dSprite>().CurrentSprite);
		Assert.StartsWith("Graveyard_Grave_", oldest.GetComponent<tk2dSprite>().CurrentSprite);
		Assert.StartsWith(ScreenBase.GetText(ET.Graveyard_Tombstone_Victory) + "\n", g.v_SpeechBubbleGhost.ShownText);
		Assert.StartsWith("2 (", g.v_TextCampaign.ShownText);

		// Pressing the older grave's button switches to the defeat text and campaign 1, and moves
		// the ghost to x 108.
		oldest.GetComponentInChildren<tk2dButton>().Press();
		Assert.StartsWith(ScreenBase.GetText(ET.Graveyard_Tombstone_Defeat) + "\n", g.v_SpeechBubbleGhost.ShownText);
		Assert.StartsWith("1 (", g.v_TextCampaign.ShownText);
		Assert.Equal(108f, g.v_Ghost.transform.position.x);
	}

	[Fact]
	public void AnEmptyGraveyardSaysSoAndHidesTheGhost() {
		World.Start();
		// With no stored runs, the gravedigger shows the empty title, and the ghost and statistics
		// are hidden.
		Graveyard g = Scene<Graveyard>("Graveyard");
		Assert.Equal(ScreenBase.GetText(ET.Graveyard_Title_Empty), g.v_SpeechBubbleGravedigger.ShownText);
		Assert.False(g.v_Ghost.activeSelf);
		Assert.False(g.v_ContainerStatistics.activeSelf);
	}

	[Fact]
	public void ProgressGaugesTheShareOfMetAchievementsDrawsLockedHeroesBlackAndShowsThePressedAchievementOnItsTab() {
		World.Start();
		// Marks as met the first two achievements that unlock no hero, so Huntsman stays locked.
		foreach (int i in Enumerable.Range(0, Achievements.GetNumAchievements()).Where(i => !Achievements.GetAchievement(i).IsUnlockingHero()).Take(2))
			Achievements.GetAchievement(i).MarkMet();
		ScreenProgress p = Scene<ScreenProgress>("Progress");
		// The third gauge shows the met share to four decimals; with 20 achievements that is 2/20
		// = 0.1.
		Assert.Equal(2f / Achievements.GetNumAchievements(), p.v_Gauges[2].Value, 4);
		Assert.False(Achievements.IsHeroUnlocked(HeroClasses.eHeroesClasses.Huntsman));
		// The locked hero's first sprite is black, while hero 0's is white.
		Assert.Equal(Color.black, p.v_ContainerHeroes.GetChild((int)HeroClasses.eHeroesClasses.Huntsman).GetComponent<Container>().Sprite(0).color);
		Assert.Equal(Color.white, p.v_ContainerHeroes.GetChild(0).GetComponent<Container>().Sprite(0).color);

		Assert.False(p.v_ContainerAchievements.gameObject.activeInHierarchy);
		// Tab button 2 shows the achievements and hides the heroes.
		p.v_TabView.v_Buttons[2].Press();
		Assert.True(p.v_ContainerAchievements.gameObject.activeInHierarchy && !p.v_ContainerHeroes.gameObject.activeInHierarchy);
		// Pressing button 3 of row 1 shows achievement 1's short description and moves the marker
		// to that row's x.
		p.v_ContainerAchievements.GetChild(1).GetComponent<Container>().Button(3).Press();
		Assert.Equal(Achievements.GetAchievement(1).GetShortDesc(), p.v_TextMesh_AchievementsDescription.ShownText);
		Assert.Equal(p.v_ContainerAchievements.GetChild(1).localPosition.x, p.v_MarkerAchievements.transform.localPosition.x);
	}

	[Fact]
	public void InTheTitleMenuPressingGermanSavesItAndClosesThePopup() {
		World.Start();
		PopupPause p = Scene<PopupPause>("Pause");
		// The pause flag is cleared first, so OpenOptions is seen to set it.
		MathUtil.pPause = false;
		p.OpenOptions();
		Assert.True(MathUtil.pPause);
		p.gameObject.SendMessage("EventCheckboxGerman");
		// In the title menu, German closes the popup, clears the pause and saves German.
		Assert.False(p.gameObject.activeSelf);
		Assert.False(MathUtil.pPause);
		Assert.Equal(GameOptions.eLanguages.German, StoredLanguage());
	}

	[Fact]
	public void OutsideTheTitleMenuTheLanguageStaysTogglesApplyAtOnceAndBackReturnsToThePauseTab() {
		World.Start();
		PopupPause p = Scene<PopupPause>("Pause");
		// Setting the current scene to Battle switches the popup to its non-title behaviour.
		ScreenBase.CurrentScene = eScenes.eSceneBattle;
		p.OpenOptions();
		// Back from options opened with OpenOptions closes the popup.
		p.gameObject.SendMessage("EventButtonOptionsBack");
		Assert.False(p.gameObject.activeSelf);
		// After Refresh, the options button shows tab 1 and hides tab 0.
		p.Refresh();
		p.gameObject.SendMessage("EventButtonOptions");
		Assert.True(p.v_Tabs[1].activeSelf && !p.v_Tabs[0].activeSelf);
		// German leaves the popup open and its checkbox off.
		p.gameObject.SendMessage("EventCheckboxGerman");
		Assert.True(p.gameObject.activeSelf);
		Assert.Equal("GUI_Checkbox_Off", p.v_CheckboxGerman.Sprite(0).CurrentSprite);
		// Music toggles the volume to 0 with an Off sprite, then back to 1.
		p.gameObject.SendMessage("EventCheckboxMusic");
		Assert.Equal(0f, ScreenBase.Audio.MusicVolume);
		Assert.Equal("GUI_Checkbox_Off", p.v_CheckboxMusic.CurrentSprite);
		p.gameObject.SendMessage("EventCheckboxMusic");
		Assert.Equal(1f, ScreenBase.Audio.MusicVolume);
		p.gameObject.SendMessage("EventButtonOptionsBack");
		Assert.True(p.gameObject.activeSelf && p.v_Tabs[0].activeSelf && !p.v_Tabs[1].activeSelf);
		// Back returns to the pause tab, and English stays stored.
		Assert.Equal(GameOptions.eLanguages.English, StoredLanguage());
	}

	[Fact]
	public void OnAMobilePlatformTheOptionsTabChoosesFillScreenAndBackSavesIt() {
		World.Start();
		Application.isMobilePlatform = true;
		// Fullscreen starts false so the later Init can only restore true from what was saved.
		tk2dCamera.pOptionsResolutionFullscreen = false;
		PopupPause p = Scene<PopupPause>("Pause");
		p.gameObject.SendMessage("EventButtonOptions");
		Assert.Equal(ScreenBase.GetText(ET.Options_Checkbox_MobileFullscreen), p.v_CheckboxResolution1.Text(1).ShownText);
		Assert.Equal(ScreenBase.GetText(ET.Options_Checkbox_MobilePixelPerfect), p.v_CheckboxResolution2.Text(1).ShownText);
		p.gameObject.SendMessage("EventButtonResolution1");
		Assert.Equal("GUI_Checkbox_On", p.v_CheckboxResolution1.Sprite(0).CurrentSprite);
		// Back saves the option. The flag is reset to false, and Init restores it to true.
		p.gameObject.SendMessage("EventButtonOptionsBack");
		tk2dCamera.pOptionsResolutionFullscreen = false;
		GameSettings.Init();
		Assert.True(tk2dCamera.pOptionsResolutionFullscreen);
	}

	[Fact]
	public void TheFourHelpColumnsHaveAsManyLinesEach() {
		World.Start();
		PopupHelp h = Scene<PopupHelp>("Help");
		// The four status columns are split into lines and their counts deduplicated; a single
		// count above 16 means every column has the same number of lines.
		int[] lines = new[] { h.v_TextMesh_StatusEffects_Ticks, h.v_TextMesh_StatusEffects_StatusIcons, h.v_TextMesh_StatusEffects_StatusNames, h.v_TextMesh_StatusEffects_Texts }
			.Select(t => t.ShownText.Split('\n').Length).Distinct().ToArray();
		Assert.Single(lines);
		Assert.True(lines[0] > 16);
	}

	[Fact]
	public void TheQuestLogOfARunWithTwoQuestsFillsTwoRowsClearsTheOtherSixAndMarksTheLastInABattle() {
		World.Start();
		SaveData run = World.NewRun();
		// Two objectives are read from "0\n0" and "1\n1".
		for (int i = 0; i < 2; i++) run.Quests.Add(new Objective(new DataReader(Encoding.UTF8.GetBytes(i + "\n" + i))));
		run.ActiveBattle = new Encounter(Characters.NpcKind.Witch);
		PopupQuestLog q = Scene<PopupQuestLog>("QuestLog");
		Transform list = q.v_Container_QuestLog.transform;
		// Of the first 15 children of the list, the 8 that have a Container are the rows.
		Container[] rows = Enumerable.Range(0, 15).Select(i => list.GetChild(i).GetComponent<Container>()).Where(c => c).ToArray();
		Assert.Equal(8, rows.Length);
		// Row 1 shows the Forest title and the witch's name; rows 2 to 7 are blank.
		Assert.Equal(NameFormatter.GetTitle(NameFormatter.eDungeons.Forest), rows[1].Text(1).ShownText);
		Assert.Contains(Characters.GetNPC(Characters.NpcKind.Witch).DisplayName, rows[1].Text(2).ShownText);
		Assert.All(rows.Skip(2), r => Assert.Equal("", r.Text(1).ShownText + r.Text(2).ShownText));
		// The last row's label is "#8".
		Assert.Equal("#8", rows[7].Text(0).ShownText);
		// In a battle, the current-quest marker sits at row 1's height.
		Assert.Equal(rows[1].transform.position.y, q.v_MarkerCurrent.transform.position.y);
		Assert.Equal(HeroClasses.GetHeroClassData(run.Heroes[2].HeroClass).Nickname, q.v_Container_Heroes.Child<HeroStatisticsDisplay>(2).v_Name.ShownText);
	}
}
