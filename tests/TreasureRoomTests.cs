/*
 * Drives the treasure room frame by frame from a prepared run and checks what each choice leaves
 * behind: hero health, the save's treasure counters, gold, experience, the graveyard and the next
 * requested scene. One test also reloads a saved run mid-room to see it resume at the decision.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TreasureRoomTests {
	/// <summary>The room with the party as the start builds it, started on the run's next queued treasure.</summary>
	static RoomTreasure Room() {
		Scenes.Build("Treasure");
		return (RoomTreasure)ScreenBase.Current;
	}

	/// <summary>
	/// Sets a golem encounter as the active battle and queues the given treasure type for the room
	/// to open.
	/// </summary>
	static SaveData Run(TreasureTable.eTreasureTypes type) {
		SaveData run = World.NewRun();
		run.ActiveBattle = ElementCalculator.CreateEncounter(Characters.NpcKind.Golem);
		run.OpenedTreasures.Add(type);
		return run;
	}

	static void FramesUntil(Func<bool> done) {
		// Runs at most 3000 steps of 1/30 s, which is 100 seconds of game time. On timeout it
		// returns without failing, so the asserts that follow catch a hang.
		for (int n = 0; n < 3000 && !done(); n++) Engine.Frame(1f / 30);
	}

	[Fact]
	public void ASuccessfulTryEndsInTheLootThenFinishesTheRoomCountingTheSuccessOnce() {
		World.Start();
		SaveData run = Run(TreasureTable.eTreasureTypes.STR);
		RoomTreasure room = Room();
		FramesUntil(() => room.v_Container_Decision.activeSelf);
		int gold = run.GetGold(), fails = 0;
		while (!room.v_Lootscreen.IsOnScreen()) {
			// Caps the loop at forty failed tries.
			Assert.True(fails < 40);
			room.EventSelectHero1();
			FramesUntil(() => room.v_Container_Decision.activeSelf || room.v_Lootscreen.IsOnScreen());
			if (room.v_Container_Decision.activeSelf) {
				fails++;
				// A failed try leaves hero 0 at between 1 and 26% of its maximum health; the heal
				// lets it try again.
				Assert.InRange(ScreenBase.Heroes[0].GetHealth(), 1, 0.26f * ScreenBase.Heroes[0].GetMaxHealth());
				ScreenBase.Heroes[0].RecoveryValueChange(1000);
			}
		}
		Assert.Equal("Dwarf Warrior lifts the stone with his bare hands.", room.v_Textmesh_Message.text);
		FramesUntil(() => Application.RequestedLevel >= 0);
		// Two more seconds run after the level request, so a repeated count while the room closes
		// would show in TreasuresSucceeded.
		Engine.Run(2f);

		Assert.Equal((int)eScenes.eSceneOverland, Application.RequestedLevel);
		Assert.Equal(1, run.TreasuresSucceeded);
		Assert.Equal(fails, run.TreasuresFailed);
		Assert.True(run.GetGold() > gold && run.Heroes[2].Experience > 0);
		Assert.Empty(run.OpenedTreasures);
	}

	[Fact]
	public void DestroyingHurtsEveryLivingHeroByAboutHalfThenGivesTheLoot() {
		World.Start();
		SaveData run = Run(TreasureTable.eTreasureTypes.DEX);
		// Hero 2 starts dead, so destroying must pass it by and give it no experience.
		run.Heroes[2].Health = 0;
		RoomTreasure room = Room();
		FramesUntil(() => room.v_Container_Decision.activeSelf);
		int max = ScreenBase.Heroes[0].GetMaxHealth();

		room.EventButtonDestroy();
		FramesUntil(() => room.v_Lootscreen.IsOnScreen());
		for (int i = 0; i < 2; i++)
			Assert.InRange(ScreenBase.Heroes[i].GetHealth(), 0.45f * max - 1, 0.55f * max + 1);
		Assert.Equal(0, ScreenBase.Heroes[2].GetHealth());
		FramesUntil(() => Application.RequestedLevel >= 0);

		Assert.Equal((int)eScenes.eSceneOverland, Application.RequestedLevel);
		Assert.Equal(1, run.TreasuresDestroyed);
		Assert.Equal(0, run.Heroes[2].Experience);
	}

	[Fact]
	public void DestroyingKillsTheLastHeroesAndEndsTheRun() {
		World.Start();
		SaveData run = Run(TreasureTable.eTreasureTypes.INT);
		// At 100 health the destroy damage kills every hero.
		foreach (HeroStats h in run.Heroes) h.Health = 100;
		RoomTreasure room = Room();
		FramesUntil(() => room.v_Container_Decision.activeSelf);

		room.EventButtonDestroy();
		FramesUntil(() => Application.RequestedLevel >= 0);

		Assert.Equal((int)eScenes.eSceneGraveyard, Application.RequestedLevel);
		Assert.Null(ElementCalculator.PlayerInventory);
		List<QuestReport> graves = null;
		GameSettings.GetGraveyard(ref graves);
		Assert.Single(graves);
		Assert.False(room.v_Lootscreen.IsOnScreen());
	}

	[Fact]
	public void LeavingWalksOutAndCountsTheTreasureIgnoredOnce() {
		World.Start();
		SaveData run = Run(TreasureTable.eTreasureTypes.STR);
		RoomTreasure room = Room();
		FramesUntil(() => room.v_Container_Decision.activeSelf);

		room.EventButtonLeave();
		// After four seconds of walking out, Revives is still 0. It reaches 1 only once the next
		// scene is requested.
		Engine.Run(4f);
		Assert.Equal(0, run.Revives);
		FramesUntil(() => Application.RequestedLevel >= 0);
		Engine.Run(1f);

		Assert.Equal((int)eScenes.eSceneOverland, Application.RequestedLevel);
		Assert.Equal(1, run.Revives);
		Assert.Equal(0, run.TreasuresSucceeded + run.TreasuresDestroyed + run.TreasuresFailed);
		Assert.Equal(new[] { 360f, 335f, 310f }, Array.ConvertAll(ScreenBase.Heroes, h => h.transform.position.x));
	}

	[Fact]
	public void ASaveTakenWhileWaitingResumesToWaiting() {
		World.Start();
		Run(TreasureTable.eTreasureTypes.FAI);
		RoomTreasure room = Room();
		FramesUntil(() => room.v_Container_Decision.activeSelf);
		string difficulty = room.v_Textmesh_Difficulty.text;

		// Resets the engine and reloads the data without calling World.Start, so the data folder
		// stays the same and the room is rebuilt from the stored run.
		Engine.Reset();
		DataLoader.ResetLoaded();
		DataLoader.LoadAll();
		room = Room();
		Assert.Equal(ScreenBase.GetText(ET.MessageBattleResume), room.v_Textmesh_Obstacle.text);
		Assert.False(room.v_Container_Decision.activeSelf);
		Engine.Run(ScreenBase.ResumeDelay + 0.1f);

		Assert.True(room.v_Container_Decision.activeSelf);
		Assert.Equal(difficulty, room.v_Textmesh_Difficulty.text);
		Assert.Equal(new[] { 130f, 105f, 80f }, Array.ConvertAll(ScreenBase.Heroes, h => h.transform.position.x));
		// The treasure queue stays empty after resuming.
		Assert.Empty(ElementCalculator.PlayerInventory.OpenedTreasures);
	}
}
