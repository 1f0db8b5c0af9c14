/*
 * Tests that recorded battle results, graveyard reports and run counters unlock achievements. Met
 * looks an achievement up by its sprite name and reports whether it is unlocked. Record wraps hits
 * in one ActionResult and passes it to the run's RecordBattleResult. Each test calls World.Start,
 * builds a run with an active encounter and one turn-history entry, and only then records.
 */
using System.Collections.Generic;
using System.Text;
using Xunit;

public class AchievementsTests {
	/// <summary>
	/// Scans every achievement for the sprite name "Achievement_" plus the given name, so
	/// Met("Hunter") matches "Achievement_Hunter". A name that matches nothing throws
	/// KeyNotFoundException rather than returning false, so a misspelt name fails the test instead
	/// of reading as locked.
	/// </summary>
	internal static bool Met(string name) {
		for (int i = 0; i < Achievements.GetNumAchievements(); i++)
			if (Achievements.GetAchievement(i).GetSpriteName() == "Achievement_" + name) return Achievements.GetAchievement(i).IsAchievementUnlocked();
		throw new KeyNotFoundException(name);
	}

	/// <summary>One recorded action of the battle: the hits on the targets.</summary>
	static void Record(SaveData run, params HitResult[] hits) {
		// The action is built with a null argument; only its hit list is filled, which is what
		// RecordBattleResult is given.
		ActionResult result = new ActionResult(null);
		result.resultCharacterList.AddRange(hits);
		run.RecordBattleResult(new List<ActionResult> { result });
	}

	[Fact]
	public void KillsAndGravesMeetTheirAchievementsWhichUnlockAHeroAndOutliveASave() {
		World.Start();
		SaveData run = World.NewRun();
		run.ActiveBattle = ElementCalculator.CreateEncounter(Characters.NpcKind.Bandit);
		run.TurnHistory.Add(0);
		Assert.False(Achievements.IsHeroUnlocked(HeroClasses.eHeroesClasses.Huntsman));

		Record(run, new HitResult(ElementCalculator.CreateEnemy(SpawnID.Minion)) { Killed = true });
		List<QuestReport> graves = null;
		// graves starts as null and is filled by reference; the five reports are added to that
		// list before the Graveyard scene is built.
		GameSettings.GetGraveyard(ref graves);
		for (int i = 0; i < 5; i++) graves.Add(new QuestReport(SaveData.Tier.Low, run));
		Scenes.Build("Graveyard");
		// Reloading all data after the scene build is the step the final asserts depend on:
		// Hunter, Mourner and the Huntsman unlock must still be met once the tables are loaded
		// again.
		DataLoader.ResetLoaded();
		DataLoader.LoadAll();

		Assert.True(Met("Hunter"));
		Assert.True(Met("Mourner"));
		Assert.True(Achievements.IsHeroUnlocked(HeroClasses.eHeroesClasses.Huntsman));
	}

	[Fact]
	public void TheRunsCountsMeetTheSessionAchievementsOnlyOnceReachedAtTheEndOfAnAction() {
		World.Start();
		BattleWriter w = new BattleWriter();
		// Achievements are written out as text, one line is replaced, and the text is parsed back
		// through a DataReader.
		Achievements.Save(w);
		string[] lines = w.GetText().Split('\n');
		// The replaced line sits at index 2 + 2 × the achievement count; with 30 achievements that
		// is index 62. It receives NpcData.MaxLevel written as text.
		lines[2 + 2 * Achievements.GetNumAchievements()] = NpcData.MaxLevel.ToString();
		Achievements.Load(new DataReader(Encoding.UTF8.GetBytes(string.Join("\n", lines))));
		SaveData run = World.NewRun();
		run.ActiveBattle = ElementCalculator.CreateEncounter(Characters.NpcKind.Golem);
		run.TurnHistory.Add(0);
		HeroClasses.eHeroesClasses[] dwarves = { HeroClasses.eHeroesClasses.DwarfWarrior, HeroClasses.eHeroesClasses.Alchemist, HeroClasses.eHeroesClasses.Gadgeteer };
		for (int i = 0; i < 3; i++) {
			run.Heroes[i].HeroClass = dwarves[i];
			run.Heroes[i].PotionsUsed = 3;
		}
		run.Heroes[0].Defeats = 4;
		run.Revives = 2;
		run.Counters[0] = 2;
		for (int i = 0; i < 2; i++) run.Quests.Add(new Objective(new DataReader(Encoding.UTF8.GetBytes("0\n0"))));
		// None of these five is met after the first action. After each related value is raised by
		// one and a second action is recorded, all five are.
		string[] counted = { "Explorer", "Drinker", "Saviour", "Fallen", "Regular" };

		// First action: a plain hit on a minion with no kill.
		Record(run, new HitResult(ElementCalculator.CreateEnemy(SpawnID.Minion)));
		Assert.All(counted, name => Assert.False(Met(name)));
		Assert.False(Met("Ghost"));
		// Friend and Clan are already met after the first action, unlike the five counted names
		// and Ghost.
		Assert.True(Met("Friend"));
		Assert.True(Met("Clan"));

		run.Heroes[0].PotionsUsed++;
		run.Heroes[0].Defeats++;
		run.Revives++;
		run.Counters[0]++;
		// Repeats the first quest, so the list grows from two entries to three.
		run.Quests.Add(run.Quests[0]);
		CharacterHero hero = new UnityEngine.GameObject("Hero").AddComponent<CharacterHero>();
		hero.Bind(run.Heroes[0]);
		// The second action is a FailByTarget hit on a hero bound to the first run hero. Only
		// after it do Ghost and the counted names turn met.
		Record(run, new HitResult(hero) { OutcomeMode = HitResult.eOutcomeModes.FailByTarget });
		Assert.All(counted, name => Assert.True(Met(name)));
		Assert.True(Met("Ghost"));
	}
}
