/*
 * Round-trips saved state through GameSettings. Restart clears the in-memory run, options and
 * fullscreen flag, then Init and a full data reload bring back what was stored. Text serializes a
 * run's campaign, game state and tallies into one string, so two runs can be compared directly.
 * The tests cover run fields, the graveyard, options, finished runs, per-screen state blocks, and
 * a battle resumed mid-hit.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

public class SaveTests {
	/// <summary>What the start-up does with the stored files once the process state is gone.</summary>
	static void Restart() {
		// Options are forced to English, sound on and windowed, so any asserted German, music-off
		// or fullscreen value can only come from storage.
		ElementCalculator.PlayerInventory = null;
		GameOptions.DefaultLanguage = GameOptions.eLanguages.English;
		GameOptions.MusicEnabled = GameOptions.SfxEnabled = true;
		tk2dCamera.pOptionsResolutionFullscreen = false;
		GameSettings.Init();
		DataLoader.ResetLoaded();
		DataLoader.LoadAll();
	}

	/// <summary>
	/// Campaign, game and tallies are written into one writer in a fixed order, so equal strings
	/// mean all three parts match.
	/// </summary>
	static string Text(SaveData run) {
		BattleWriter w = new BattleWriter();
		run.WriteCampaign(w);
		run.SaveGame(w);
		run.WriteTallies(w);
		return w.GetText();
	}

	[Fact]
	public void ASavedRunComesBackEqualWithTheGraveyardAndOptions() {
		World.Start();
		// The first run ends Low and becomes the single grave.
		World.NewRun();
		ElementCalculator.ApplyTier(SaveData.Tier.Low);
		SaveData run = World.NewRun();
		run.IncreaseGold(250);
		run.Heroes[1].Experience = 40;
		run.Heroes[2].Kills = 3;
		run.Heroes[2].LastDefeatSide = Factions.Side.Undead;
		run.Items.Add(ItemGenerator.CreateOwnedPassive(PassiveCatalog.eItemPassiveClasses.Head_Helmet));
		run.Items.Add(new ItemPotion(ItemPotion.PotionKind.Large, 2));
		run.Quests.Add(new Objective(new DataReader(Encoding.UTF8.GetBytes("Crypt\nGolem"))));
		run.TurnHistory.Add(4);
		run.ItemTallies.Add((int)ActiveItemCatalog.eItemActiveClasses.Weapon_Sword);
		run.ActiveBattle = new Encounter(Characters.NpcKind.Witch);
		// These counts are what the report built after restart reads: the two stats starting at
		// ItemsLooted come back as 3 and 1.
		run.UniqueCount = 1;
		run.NormalCount = 2;
		GameOptions.DefaultLanguage = GameOptions.eLanguages.German;
		GameOptions.MusicEnabled = false;
		tk2dCamera.pOptionsResolutionFullscreen = true;
		// The text is captured before Save and compared with the restored run's text.
		string saved = Text(run);
		GameSettings.Save();

		Restart();
		SaveData back = ElementCalculator.PlayerInventory;
		List<QuestReport> graves = null;
		GameSettings.GetGraveyard(ref graves);

		Assert.Equal(saved, Text(back));
		Assert.Equal(run.GetGold(), back.GetGold());
		Assert.Equal(1000, back.Heroes[0].Health);
		Assert.Equal(ActiveItemCatalog.eItemActiveClasses.Weapon_Sword, back.Heroes[0].EquippedActives[0].ItemClass);
		Assert.Equal(2, back.GetPotionCount(ItemPotion.PotionKind.Large));
		Assert.Equal(NameFormatter.eDungeons.Crypt, back.Quests[0].QuestId);
		Assert.Equal(Characters.NpcKind.Witch, ElementCalculator.GetCurrentEncounter().Kind);
		Assert.Equal(new[] { 3, 1 }, new QuestReport(SaveData.Tier.Medium, back).Stats.GetRange((int)QuestReport.eStats.ItemsLooted, 2));
		Assert.Single(graves);
		Assert.Equal(SaveData.Tier.Low, graves[0].v_Result);
		Assert.Equal(GameOptions.eLanguages.German, GameOptions.DefaultLanguage);
		Assert.False(GameOptions.MusicEnabled);
		Assert.True(GameOptions.SfxEnabled);
		Assert.True(tk2dCamera.pOptionsResolutionFullscreen);
	}

	[Fact]
	public void AFinishedRunIsNotResumedAndAFirstStartHasNoOptions() {
		World.Start();
		Assert.False(GameSettings.HasSavedData());
		World.NewRun();
		// Settings are saved before ApplyTier ends the run. After restart, saved data exists but
		// there is no active save, and the grave lists three heroes.
		GameSettings.Save();
		ElementCalculator.ApplyTier(SaveData.Tier.Medium);

		Restart();
		List<QuestReport> graves = null;
		GameSettings.GetGraveyard(ref graves);

		Assert.True(GameSettings.HasSavedData());
		Assert.False(ElementCalculator.HasActiveSave());
		Assert.Equal(3, graves[0].Heroes.Count);
	}

	class Screen : ScreenBase {
		/// <summary>
		/// Exposes the block handed to the screen on resume; it is null when none was given.
		/// </summary>
		public DataReader Block { get { return saveReader; } }

		public override void WriteState(BattleWriter w) {
			// The screen's whole saved state is the number 7.
			w.Write(7);
		}
	}

	/// <summary>The screen block goes once to a screen of the scene it was saved in, never to another scene's.</summary>
	[Fact]
	public void OnlyAScreenOfTheSavedSceneResumesFromItsBlock() {
		World.Start();
		World.NewRun();
		// The save is taken while the scene is Battle and the current screen is a Screen, so its
		// block is stored for Battle.
		ScreenBase.CurrentScene = eScenes.eSceneBattle;
		ScreenBase.Current = new GameObject("Battle").AddComponent<Screen>();
		GameSettings.Save();
		Restart();

		// A screen created in another scene gets no block.
		ScreenBase.CurrentScene = eScenes.eSceneRoomTreasure;
		Screen other = new GameObject("Room").AddComponent<Screen>();
		Engine.Frame(1f / 30);
		ScreenBase.CurrentScene = eScenes.eSceneBattle;
		Screen battle = new GameObject("Battle").AddComponent<Screen>();
		Engine.Frame(1f / 30);
		// A second Battle screen gets nothing; the block went only to the first, which reads 7.
		Screen again = new GameObject("Battle").AddComponent<Screen>();
		Engine.Frame(1f / 30);

		Assert.Null(other.Block);
		Assert.Equal(7, battle.Block.ReadInt());
		Assert.Null(again.Block);
	}

	/// <summary>A battle saved mid-hit (as the pause popup saves) resumes after its hit once the graveyard has opened, the hit recorded once.</summary>
	[Fact]
	public void ABattleSavedMidHitResumesThereAfterTheGraveyardOpened() {
		World.Start();
		BattleTests.NewBattle();
		BattleLogic battle = BattleTests.Scene();
		// Fights until the action starts, runs 1 s into the hit, saves, notes the enemy's health,
		// then resets the engine and builds the graveyard before restarting.
		BattleTests.Fight(battle, () => battle.CurrentState() == BattleGUI.BattleState.ACTION);
		Engine.Run(1f);
		GameSettings.Save();
		int health = battle.Enemies[0].GetHealth();
		Engine.Reset();
		Scenes.Build("Graveyard");
		Restart();

		battle = BattleTests.Scene();
		Engine.Run(ScreenBase.ResumeDelay + 1f);
		CharacterEnemy enemy = battle.Enemies[0];
		// After resuming, the enemy's health matches the saved value, and hero 0's DamageDealt
		// equals the damage taken, so the hit counted once.
		Assert.Equal(health, enemy.GetHealth());
		Assert.Equal(enemy.GetMaxHealth() - health, ElementCalculator.PlayerInventory.Heroes[0].DamageDealt);
	}
}
