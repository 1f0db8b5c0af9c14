/*
 * Drives the Battle scene frame by frame. NewBattle sets up the run that the scene reads, Scene
 * resets the engine and builds the scene, and Fight steps 1/30 s frames, issuing a command
 * whenever the GUI is in COMMAND state, until a condition holds. The tests then call
 * GameSettings.Initialize and rebuild the scene to check that a battle interrupted mid-action or
 * at victory resumes from its saved point. SaveTests reuses these helpers.
 */
using System;
using UnityEngine;
using Xunit;

public class BattleTests {
	/// <summary>The Battle scene as the start builds it.</summary>
	internal static BattleLogic Scene() {
		Engine.Reset();
		Scenes.Build("Battle");
		return (BattleLogic)ScreenBase.Current;
	}

	/// <summary>Runs frames, the party striking the front enemy with its first item whenever the command menu is up, until done says so.</summary>
	internal static void Fight(BattleLogic battle, Func<bool> done) {
		// The loop stops after 9000 frames, 300 s at 30 frames per second. If done is still false
		// by then, the assert after the loop fails instead of the test hanging.
		for (int n = 0; n < 9000 && !done(); n++) {
			if (battle.CurrentState() == BattleGUI.BattleState.COMMAND) {
				CharacterHero h = ScreenBase.GetLivingHeroes()[0];
				// The first living hero uses item slot 0 on the first living enemy, passed as its
				// index in battle.Enemies.
				battle.v_BattleGUI.Command(h.Index, 0, Array.IndexOf(battle.Enemies, battle.GetFirstLivingEnemy()));
			}
			Engine.Frame(1f / 30);
		}
		Assert.True(done());
	}

	/// <summary>A run in a battle against one enemy.</summary>
	internal static void NewBattle() {
		SaveData run = World.NewRun();
		run.ActiveBattle = ElementCalculator.CreateEncounter(Characters.NpcKind.Bandit);
		// Only the first enemy slot is filled; the other two are None.
		run.ActiveBattle.Drops.Enemies = new[] { SpawnID.Minion, SpawnID.None, SpawnID.None };
	}

	static string Health(BattleLogic b) {
		string s = "";
		foreach (CharacterHero h in ScreenBase.Heroes) s += h.GetHealth() + " ";
		// A null enemy slot (Unity's false for a missing object) prints "-", so a slot that
		// empties still changes the string.
		foreach (CharacterEnemy e in b.Enemies) s += e ? e.GetHealth() + " " : "- ";
		return s;
	}

	[Fact]
	public void ThePartyBeatsAnEnemyTurnByTurnAndAQuitMidActionResumesAndFinishesIt() {
		World.Start();
		NewBattle();
		BattleLogic battle = Scene();
		// Stops as soon as the action begins, before the second of running that changes health.
		Fight(battle, () => battle.CurrentState() == BattleGUI.BattleState.ACTION);
		string before = Health(battle);
		Engine.Run(1f);
		string after = Health(battle);
		Assert.NotEqual(before, after);

		// Initialize followed by a fresh Scene rebuilds the battle from stored state. The state is
		// NONE and health is as it was before the action; after ResumeDelay plus 1 s, health
		// matches the uninterrupted run.
		GameSettings.Initialize();
		battle = Scene();
		Assert.Equal(BattleGUI.BattleState.NONE, battle.CurrentState());
		Assert.Equal(before, Health(battle));
		Engine.Run(ScreenBase.ResumeDelay + 1f);
		Assert.Equal(after, Health(battle));

		// A chance of 1 makes the enemy's first listed status effect certain. The expected message
		// is built from the same text pieces the battle box must end with.
		battle.Enemies[0].GetSkill(0).statusEffectList[0].chance = 1f;
		string burning = " " + ScreenBase.GetText(ET.MessageBattleStatusInflicted) + " " + StatusEffectLookup.StatusEffectToString(eStatusEffects.Burning) + " (" + StatusEffectFormatter.DurationToString(eStatusEffects.Burning) + ")!";
		Fight(battle, () => battle.v_BattleGUI.v_TextMessage.ShownText.EndsWith(burning));
		// Waits for the enemy's damage number to show.
		Fight(battle, () => battle.Enemies[0].DamageBehavior.v_Number.ShownText != "");
		Fight(battle, () => battle.CurrentState() == BattleGUI.BattleState.VICTORY);
		Assert.Null(battle.Enemies[0]);
		Assert.Contains(ScreenBase.Heroes, h => h.GetHealth() < h.GetMaxHealth());
		// Across the three heroes exactly one kill is credited.
		Assert.Equal(1, ElementCalculator.PlayerInventory.Heroes[0].Kills + ElementCalculator.PlayerInventory.Heroes[1].Kills + ElementCalculator.PlayerInventory.Heroes[2].Kills);
	}

	[Fact]
	public void AVictorySavedAsTheLastEnemyFallsResumesAndLeavesTheRoom() {
		World.Start();
		NewBattle();
		BattleLogic battle = Scene();
		// Fights through to victory. The rebuilt scene then requests the overland scene after
		// ResumeDelay plus 0.5 s, with exactly one battle recorded.
		Fight(battle, () => battle.CurrentState() == BattleGUI.BattleState.VICTORY);

		GameSettings.Initialize();
		Scene();
		Engine.Run(ScreenBase.ResumeDelay + 0.5f);
		Assert.Equal((int)eScenes.eSceneOverland, Application.RequestedLevel);
		Assert.Single(ElementCalculator.PlayerInventory.Battles);
	}
}
