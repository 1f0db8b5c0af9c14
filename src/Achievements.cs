/*
 * Keeps the persistent achievement state: one AchievementData per database entry in database
 * order, NPC levels, boss kills per campaign and per hero class, and a devil-challenge flag per
 * hero class. Load and Save must walk the same sections in the same order: achievements, NPC
 * levels, campaigns, heroes, devil-challenge flags. Game code reports events through RecordKills,
 * RecordFailByTarget, UpdateGraves and the BeginUpdate/EndUpdate pair. Each of these runs Check on
 * the unmet achievements of one type and sets s_Changed when any is met.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>Achievement tracker: one AchievementData per database entry, NPC levels, campaign and hero progress.</summary>
public static class Achievements {
	static List<AchievementData> s_Achievements;
	static List<NpcData> s_Npcs;
	static CampaignProgress[] s_Campaigns;
	static CampaignProgress[] s_Heroes;
	static bool[] s_DevilChallenge;
	/// <summary>
	/// Nesting depth of BeginUpdate calls. Only the EndUpdate that brings it back to zero runs the
	/// run-state checks.
	/// </summary>
	static int s_UpdateDepth;
	/// <summary>An achievement was met since the last save.</summary>
	static bool s_Changed;

	/// <summary>Builds the state from a save written by Save, or fresh when the reader is null (GameSettings.Initialize, after the database loaded).</summary>
	public static void Load(DataReader r) {
		// Saved entries are keyed by id, so the list below can follow the database's current
		// order.
		Dictionary<int, AchievementData> saved = new Dictionary<int, AchievementData>();
		// A null reader gives a count of zero, so nothing is read and every entry is created
		// fresh.
		for (int i = r == null ? 0 : r.ReadInt(); i > 0; i--) {
			int id = r.ReadInt();
			if (AchievementDatabase.Exists(id)) {
				saved[id] = Create(id, r);
			} else {
				// An id the database no longer holds has its state read as one bool and dropped,
				// which keeps the reader aligned with the next entry.
				r.ReadBool();
			}
		}
		s_Achievements = new List<AchievementData>();
		for (int i = 0; i < AchievementDatabase.GetCount(); i++) {
			int id = AchievementDatabase.GetId(i);
			// Example: with database ids 4 and 7 and a save holding only 7, the list becomes
			// [fresh 4, saved 7].
			s_Achievements.Add(saved.ContainsKey(id) ? saved[id] : Create(id, null));
		}
		s_Npcs = new List<NpcData>();
		for (int i = 0; i < (int)Characters.NpcKind.COUNT; i++) {
			s_Npcs.Add(new NpcData((Characters.NpcKind)i, r == null ? NpcData.MinLevel : r.ReadInt()));
		}
		s_Campaigns = LoadProgress(r, (int)SaveData.eCampaigns.COUNT);
		s_Heroes = LoadProgress(r, (int)HeroClasses.eHeroesClasses.COUNT);
		s_DevilChallenge = new bool[(int)HeroClasses.eHeroesClasses.COUNT];
		// Without a reader every flag keeps its default false.
		for (int i = 0; i < s_DevilChallenge.Length && r != null; i++) {
			s_DevilChallenge[i] = r.ReadBool();
		}
	}

	public static void Save(BattleWriter w) {
		// Cleared first, because the state written here includes every achievement met so far.
		s_Changed = false;
		w.Write(s_Achievements.Count);
		foreach (AchievementData a in s_Achievements) {
			a.WriteState(w);
		}
		foreach (NpcData npc in s_Npcs) {
			w.Write(npc.GetNPCLevel());
		}
		foreach (CampaignProgress p in s_Campaigns) {
			p.Save(w);
		}
		foreach (CampaignProgress p in s_Heroes) {
			p.Save(w);
		}
		foreach (bool defeated in s_DevilChallenge) {
			w.Write(defeated);
		}
	}

	static CampaignProgress[] LoadProgress(DataReader r, int count) {
		CampaignProgress[] list = new CampaignProgress[count];
		for (int i = 0; i < count; i++) {
			list[i] = new CampaignProgress(r);
		}
		return list;
	}

	/// <summary>
	/// The database entry's type picks the requirement class. Types not listed fall back to
	/// LevelRequirement.
	/// </summary>
	static AchievementData Create(int id, DataReader r) {
		switch (AchievementDatabase.FindById(id).AchievementType) {
		case AchievementDatabase.eAchievementTypes.KillEnemy: return new ClassRequirement(id, r);
		case AchievementDatabase.eAchievementTypes.NPCHappy: return new NpcRequirement(id, r);
		case AchievementDatabase.eAchievementTypes.DungeonsCountSession: return new ProgressStepRequirement(id, r);
		case AchievementDatabase.eAchievementTypes.DrinkCountSession: return new SlotValueRequirement(id, r);
		case AchievementDatabase.eAchievementTypes.OverlandEventOption: return new EventOccurrenceRequirement(id, r);
		case AchievementDatabase.eAchievementTypes.ConcealedEvaded: return new PermissivePolicy(id, r);
		case AchievementDatabase.eAchievementTypes.Party: return new RaceRequirement(id, r);
		default: return new LevelRequirement(id, r);
		}
	}

	/// <summary>Runs the check on every unmet achievement of the type and marks those it passes.</summary>
	static void Check(AchievementDatabase.eAchievementTypes type, System.Func<AchievementData, bool> check) {
		foreach (AchievementData a in s_Achievements) {
			// Met achievements are skipped, so each is marked at most once. The type is looked up
			// from the entry's stored number.
			if (!a.IsAchievementUnlocked() && AchievementDatabase.FindById(a.GetStoredNumber()).AchievementType == type && check(a)) {
				a.MarkMet();
				s_Changed = true;
			}
		}
	}

	public static void BeginUpdate() {
		s_UpdateDepth++;
	}

	/// <summary>Closes an update; the outermost one checks the run's state.</summary>
	public static void EndUpdate() {
		// Nested updates and a missing active save both return without checking. The depth is
		// still decremented.
		if (--s_UpdateDepth > 0 || !ElementCalculator.HasActiveSave()) {
			return;
		}
		SaveData run = ElementCalculator.PlayerInventory;
		Check(AchievementDatabase.eAchievementTypes.NPCHappy, a => a.CheckSatisfied(a, null));
		Check(AchievementDatabase.eAchievementTypes.DungeonsCountSession, a => a.CheckSatisfied(a, null));
		Check(AchievementDatabase.eAchievementTypes.Party, a => a.CheckSatisfied(a, null));
		Check(AchievementDatabase.eAchievementTypes.DrinkCountSession, a => a.CheckSlotValue(a, null));
		// The session counts come from the active run: potions summed over its heroes, revives,
		// and total defeats.
		Check(AchievementDatabase.eAchievementTypes.PotionsUsedCountSession, a => a.CheckLevel(a, run.Heroes.Sum(h => h.PotionsUsed)));
		Check(AchievementDatabase.eAchievementTypes.RevivesCountSession, a => a.CheckLevel(a, run.Revives));
		Check(AchievementDatabase.eAchievementTypes.DeathsCountSession, a => a.CheckLevel(a, run.GetTotalDefeats()));
	}

	public static void RecordKills(List<Factions.Side> sides) {
		Check(AchievementDatabase.eAchievementTypes.KillEnemy, a => a.CheckClasses(a, sides));
	}

	public static void RecordFailByTarget() {
		Check(AchievementDatabase.eAchievementTypes.ConcealedEvaded, a => a.CheckHeroAvailable(a, null));
	}

	public static void UpdateGraves(int graves) {
		BeginUpdate();
		// This check runs even inside an outer update. The Begin/End pair around it adds the
		// session checks only when no outer update is open.
		Check(AchievementDatabase.eAchievementTypes.DefeatCountPersistent, a => a.CheckLevel(a, graves));
		EndUpdate();
		// Saves for a change made by this call or by any earlier unsaved check.
		if (s_Changed) {
			GameSettings.Save();
		}
	}

	/// <summary>The encounter's boss fell: counts it for the run's campaign and for each hero class in the party.</summary>
	public static void RecordBossKill(Characters.NpcKind boss) {
		SaveData run = ElementCalculator.PlayerInventory;
		// A campaign value at or past COUNT has no progress slot and is not counted.
		if (run.Campaign < SaveData.eCampaigns.COUNT) {
			GetCampaignProgress(run.Campaign).AddKill(boss);
		}
		// Counted once per hero, so two heroes of the same class add two kills to that class.
		foreach (HeroStats h in run.Heroes) {
			GetHeroProgress(h.HeroClass).AddKill(boss);
		}
	}

	public static List<NpcData>.Enumerator GetNPCEnumerator() {
		return s_Npcs.GetEnumerator();
	}

	public static int GetNumNPCs() {
		return s_Npcs.Count;
	}

	public static CampaignProgress GetCampaignProgress(SaveData.eCampaigns campaign) {
		return s_Campaigns[(int)campaign];
	}

	/// <summary>The first campaign is always open, each next one once the previous is finished.</summary>
	public static bool IsCampaignUnlocked(SaveData.eCampaigns campaign) {
		// Enum arithmetic: Campaign2 is open once Campaign1's killed bosses reach its boss count.
		return campaign == SaveData.eCampaigns.Campaign1 || IsCampaignFinished(campaign - 1);
	}

	public static bool IsCampaignFinished(SaveData.eCampaigns campaign) {
		CampaignProgress p = GetCampaignProgress(campaign);
		return p.GetNumberOfBossesKilled() >= p.GetNumberOfBosses();
	}

	public static int GetNumHeroes() {
		return (int)HeroClasses.eHeroesClasses.COUNT;
	}

	public static CampaignProgress GetHeroProgress(HeroClasses.eHeroesClasses hero) {
		return s_Heroes[(int)hero];
	}

	/// <summary>True when no achievement unlocks the hero, or one that does is met.</summary>
	public static bool IsHeroUnlocked(HeroClasses.eHeroesClasses hero) {
		// Example: if two achievements unlock a hero and one is met, the met one returns true. If
		// both are unmet, the result is false. If none unlocks it, the result is true.
		bool unlocked = true;
		foreach (AchievementData a in s_Achievements) {
			if (a.IsUnlockingHero() && a.GetUnlockedHero() == hero) {
				if (a.IsAchievementUnlocked()) {
					return true;
				}
				unlocked = false;
			}
		}
		return unlocked;
	}

	public static bool HasHeroBeenDefeatedByDevilChallenge(HeroClasses.eHeroesClasses hero) {
		return s_DevilChallenge[(int)hero];
	}

	public static int GetNumAchievements() {
		return s_Achievements.Count;
	}

	/// <summary>By position in the database's load order.</summary>
	public static AchievementData GetAchievement(int index) {
		return s_Achievements[index];
	}
}
