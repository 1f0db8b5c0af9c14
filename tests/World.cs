using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as the program starts: a fresh data folder, the tables loaded, no stored run.</summary>
static class World {
	public static void Start() {
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString()));
		Engine.Reset();
		ScreenBase.Current = null;
		GameOptions.DefaultLanguage = GameOptions.eLanguages.English;
		GameOptions.MusicEnabled = GameOptions.SfxEnabled = true;
		MathUtil.pPause = Application.isMobilePlatform = false;
		SceneInitializer.Initialize();
		DataLoader.ResetLoaded();
		DataLoader.LoadAll();
		GameBalance.UpdateDerivedStats();
	}

	/// <summary>A run as a save would bring it: three heroes with a weapon each, gold and a quest.</summary>
	public static SaveData NewRun() {
		SaveData run = new SaveData();
		run.Campaign = SaveData.eCampaigns.Campaign1;
		run.Difficulty = DifficultyLevel.Slot0;
		for (int i = 0; i < 3; i++) {
			HeroStats hero = new HeroStats((HeroClasses.eHeroesClasses)i);
			hero.Health = 1000;
			hero.EquippedActives[0] = ItemGenerator.CreateOwnedActive(ActiveItemCatalog.eItemActiveClasses.Weapon_Sword);
			run.Heroes.Add(hero);
		}
		run.SetSession(new SessionInfo());
		ElementCalculator.PlayerInventory = run;
		return run;
	}
}
