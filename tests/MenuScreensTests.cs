using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class MenuScreensTests {
	/// <summary>A screen as its scene holds it: every public object field a child with that component, containers with eight slots.</summary>
	static T Scene<T>(eScenes scene) where T : Component {
		ScreenBase.CurrentScene = scene;
		return (T)Make(typeof(T), typeof(T).Name, null, 0);
	}

	static object Make(Type t, string name, Transform parent, int depth) {
		if (t.IsArray) {
			Array a = Array.CreateInstance(t.GetElementType(), name.Contains("Columns") ? 5 : 3);
			for (int i = 0; i < a.Length; i++) a.SetValue(Make(t.GetElementType(), name + i, parent, depth), i);
			return a;
		}
		if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || depth > 3) return null;
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		bool prefab = t == typeof(GameObject) && name.StartsWith("v_Prefab");
		if (prefab) {
			go.AddComponent<tk2dSprite>();
			t = typeof(Container);
		}
		if (t == typeof(GameObject)) return go;
		if (t == typeof(Transform)) return go.transform;
		Component c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
		for (int i = 0; c is Container && i < 8; i++) {
			GameObject slot = new GameObject(name + "_" + i);
			slot.transform.parent = go.transform;
			slot.AddComponent<tk2dTextMesh>();
			slot.AddComponent<tk2dSprite>();
			slot.AddComponent<tk2dButton>();
			slot.AddComponent<Checkbox>();
			slot.AddComponent<Animation2D>();
		}
		Fill(c, depth);
		return prefab ? go : c;
	}

	static void Fill(Component c, int depth) {
		foreach (var f in c.GetType().GetFields().Where(f => !f.IsStatic && !f.IsInitOnly && f.GetValue(c) == null))
			f.SetValue(c, Make(f.FieldType, f.Name, c.transform, depth + 1));
	}

	static GameOptions.eLanguages StoredLanguage() {
		GameOptions.DefaultLanguage = (GameOptions.eLanguages)(1 - (int)GameOptions.DefaultLanguage);
		GameSettings.Init();
		return GameOptions.DefaultLanguage;
	}

	[Fact]
	public void FirstStartFadesInAsksTheLanguageSavesEnglishAndAsksForTheTitleMenu() {
		World.Start();
		Splashscreen s = Scene<Splashscreen>(eScenes.eSceneSplashscreen);
		Engine.Run(0.1f);
		Assert.InRange(s.v_Fading.color.a, 0.6f, 0.9f);
		Engine.Run(2.9f);
		Assert.True(s.v_OptionsLanguage.gameObject.activeSelf);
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
		GameSettings.Save();
		Splashscreen s = Scene<Splashscreen>(eScenes.eSceneSplashscreen);
		Engine.Run(2.7f);
		Assert.False(s.v_OptionsLanguage.gameObject.activeSelf);
		Assert.Equal((int)eScenes.eSceneTitleMenu, Application.RequestedLevel);

		World.Start();
		Application.isMobilePlatform = true;
		s = Scene<Splashscreen>(eScenes.eSceneSplashscreen);
		Engine.Run(3f);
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
		Credits c = Scene<Credits>(eScenes.eSceneCredits);
		Engine.Run(0.1f);
		float[] before = c.v_Heroes.Select(h => h.transform.position.x).ToArray();
		Engine.Run(3.5f);
		float[] after = c.v_Heroes.Select(h => h.transform.position.x).ToArray();
		Assert.NotEqual(before, after);
		Assert.Equal(new[] { -50f, 0f, 50f }, after.OrderBy(x => x));
		Assert.InRange(c.v_Scrolling.position.y, 55f, 60f);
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
		World.NewRun();
		ElementCalculator.ApplyTier(SaveData.Tier.Low);
		World.NewRun().Campaign = SaveData.eCampaigns.Campaign2;
		ElementCalculator.ApplyTier(SaveData.Tier.Medium);
		GameSettings.Initialize();
		Graveyard g = Scene<Graveyard>(eScenes.eSceneGraveyard);
		Engine.Frame(1f / 30);
		Transform newest = g.v_ContainerTombstones.transform.FindChild("Tombstone_1"), oldest = g.v_ContainerTombstones.transform.FindChild("Tombstone_0");
		Assert.Equal(80f, newest.position.x);
		Assert.Equal(110f, oldest.position.x);
		Assert.StartsWith("Graveyard_Victory_", newest.GetComponent<tk2dSprite>().CurrentSprite);
		Assert.StartsWith("Graveyard_Grave_", oldest.GetComponent<tk2dSprite>().CurrentSprite);
		Assert.StartsWith(ScreenBase.GetText(ET.Graveyard_Tombstone_Victory) + "\n", g.v_SpeechBubbleGhost.ShownText);
		Assert.StartsWith("2 (", g.v_TextCampaign.ShownText);

		oldest.GetComponentInChildren<tk2dButton>().Press();
		Assert.StartsWith(ScreenBase.GetText(ET.Graveyard_Tombstone_Defeat) + "\n", g.v_SpeechBubbleGhost.ShownText);
		Assert.StartsWith("1 (", g.v_TextCampaign.ShownText);
		Assert.Equal(108f, g.v_Ghost.transform.position.x);
	}

	[Fact]
	public void AnEmptyGraveyardSaysSoAndHidesTheGhost() {
		World.Start();
		Graveyard g = Scene<Graveyard>(eScenes.eSceneGraveyard);
		Engine.Frame(1f / 30);
		Assert.Equal(ScreenBase.GetText(ET.Graveyard_Title_Empty), g.v_SpeechBubbleGravedigger.ShownText);
		Assert.False(g.v_Ghost.activeSelf);
		Assert.False(g.v_ContainerStatistics.activeSelf);
	}

	[Fact]
	public void ProgressGaugesTheShareOfMetAchievementsDrawsLockedHeroesBlackAndShowsThePressedAchievement() {
		World.Start();
		foreach (int i in Enumerable.Range(0, Achievements.GetNumAchievements()).Where(i => !Achievements.GetAchievement(i).IsUnlockingHero()).Take(2))
			Achievements.GetAchievement(i).MarkMet();
		ScreenProgress p = Scene<ScreenProgress>(eScenes.eSceneProgress);
		Engine.Frame(1f / 30);
		Assert.Equal(2f / Achievements.GetNumAchievements(), p.v_Gauges[2].Value, 4);
		Assert.False(Achievements.IsHeroUnlocked(HeroClasses.eHeroesClasses.Huntsman));
		Assert.Equal(Color.black, p.v_ContainerHeroes.GetChild((int)HeroClasses.eHeroesClasses.Huntsman).GetComponent<Container>().Sprite(0).color);
		Assert.Equal(Color.white, p.v_ContainerHeroes.GetChild(0).GetComponent<Container>().Sprite(0).color);

		p.v_ContainerAchievements.GetChild(1).GetComponent<Container>().Button(3).Press();
		Assert.Equal(Achievements.GetAchievement(1).GetShortDesc(), p.v_TextMesh_AchievementsDescription.ShownText);
		Assert.Equal(p.v_ContainerAchievements.GetChild(1).localPosition.x, p.v_MarkerAchievements.transform.localPosition.x);
	}

	[Fact]
	public void InTheTitleMenuPressingGermanSavesItAndClosesThePopup() {
		World.Start();
		PopupPause p = Scene<PopupPause>(eScenes.eSceneTitleMenu);
		Engine.Frame(1f / 30);
		p.OpenOptions();
		Assert.True(MathUtil.pPause);
		p.gameObject.SendMessage("EventCheckboxGerman");
		Assert.False(p.gameObject.activeSelf);
		Assert.False(MathUtil.pPause);
		Assert.Equal(GameOptions.eLanguages.German, StoredLanguage());
	}

	[Fact]
	public void OutsideTheTitleMenuTheLanguageStaysTogglesApplyAtOnceAndBackReturnsToThePauseTab() {
		World.Start();
		PopupPause p = Scene<PopupPause>(eScenes.eSceneBattle);
		Engine.Frame(1f / 30);
		p.Refresh();
		p.gameObject.SendMessage("EventButtonOptions");
		Assert.True(p.v_Tabs[1].activeSelf && !p.v_Tabs[0].activeSelf);
		p.gameObject.SendMessage("EventCheckboxGerman");
		Assert.True(p.gameObject.activeSelf);
		Assert.Equal("GUI_Checkbox_Off", p.v_CheckboxGerman.Sprite(0).CurrentSprite);
		p.gameObject.SendMessage("EventCheckboxMusic");
		Assert.Equal(0f, ScreenBase.Audio.MusicVolume);
		Assert.Equal("GUI_Checkbox_Off", p.v_CheckboxMusic.CurrentSprite);
		p.gameObject.SendMessage("EventCheckboxMusic");
		Assert.Equal(1f, ScreenBase.Audio.MusicVolume);
		p.gameObject.SendMessage("EventButtonOptionsBack");
		Assert.True(p.gameObject.activeSelf && p.v_Tabs[0].activeSelf && !p.v_Tabs[1].activeSelf);
		Assert.Equal(GameOptions.eLanguages.English, StoredLanguage());
	}

	[Fact]
	public void TheFourHelpColumnsHaveAsManyLinesEach() {
		World.Start();
		PopupHelp h = Scene<PopupHelp>(eScenes.eSceneTitleMenu);
		Engine.Frame(1f / 30);
		h.Refresh();
		int[] lines = new[] { h.v_TextMesh_StatusEffects_Ticks, h.v_TextMesh_StatusEffects_StatusIcons, h.v_TextMesh_StatusEffects_StatusNames, h.v_TextMesh_StatusEffects_Texts }
			.Select(t => t.ShownText.Split('\n').Length).Distinct().ToArray();
		Assert.Single(lines);
		Assert.True(lines[0] > 16);
	}

	[Fact]
	public void TheQuestLogOfARunWithTwoQuestsFillsTwoRowsClearsTheOtherSixAndMarksTheLastInABattle() {
		World.Start();
		SaveData run = World.NewRun();
		for (int i = 0; i < 2; i++) run.Quests.Add(new Objective(new DataReader(Encoding.UTF8.GetBytes(i + "\n" + i))));
		run.ActiveBattle = new Encounter(Characters.NpcKind.Witch);
		PopupQuestLog q = Scene<PopupQuestLog>(eScenes.eSceneBattle);
		Fill(q.gameObject.AddComponent<TabView>(), 0);
		Transform list = q.v_Container_QuestLog.transform;
		for (int i = 0; i < 3; i++) {
			Make(typeof(tk2dTextMesh), "Row" + i, list.GetChild(1), 3);
			Fill(q.v_Container_Heroes.transform.GetChild(i).gameObject.AddComponent<HeroStatisticsDisplay>(), 2);
		}
		list.GetChild(1).gameObject.AddComponent<Container>();
		Engine.Frame(1f / 30);
		q.Refresh();
		Container[] rows = Enumerable.Range(0, 15).Select(i => list.GetChild(i).GetComponent<Container>()).Where(c => c).ToArray();
		Assert.Equal(8, rows.Length);
		Assert.Equal(NameFormatter.GetTitle(NameFormatter.eDungeons.Forest), rows[1].Text(1).ShownText);
		Assert.Contains(Characters.GetNPC(Characters.NpcKind.Witch).DisplayName, rows[1].Text(2).ShownText);
		Assert.All(rows.Skip(2), r => Assert.Equal("", r.Text(1).ShownText + r.Text(2).ShownText));
		Assert.Equal("#8", rows[7].Text(0).ShownText);
		Assert.Equal(rows[1].transform.position.y, q.v_MarkerCurrent.transform.position.y);
		Assert.Equal(HeroClasses.GetHeroClassData(run.Heroes[2].HeroClass).Nickname, q.v_Container_Heroes.Child<HeroStatisticsDisplay>(2).v_Name.ShownText);
	}
}
