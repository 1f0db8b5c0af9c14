/*
 * Built either from a finished SaveData, copying its quests, heroes and totals, or from a stored
 * report. Save writes the same layout the DataReader constructor reads, so the two must change
 * together.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>Summary of a run for the graveyard and the quest log.</summary>
public class QuestReport {
	/// <summary>Indexes of Stats.</summary>
	public enum eStats { GoldLooted, ItemsLooted, UniquesLooted, BattleCount, TurnsTotal, TurnsMinimum, TurnsMaximum, FavoriteItem, FavoriteItemCount, FavoriteSkill, FavoriteSkillCount, StatusInflicted, StatusSuffered, Revives, PotionsUsed, Drinks, TreasuresSucceeded, TreasuresFailed, TreasuresDestroyed, COUNT }

	public SaveData.Tier v_Result;
	public float m_TotalElapsedSeconds;
	public SaveData.eCampaigns Campaign;
	public List<NameFormatter.eDungeons> m_DungeonsSeen = new List<NameFormatter.eDungeons>();
	public List<Characters.NpcKind> m_NPCsKilled = new List<Characters.NpcKind>();
	public List<DeadHeroData> Heroes = new List<DeadHeroData>();
	/// <summary>Run totals by eStats; FavoriteItem and FavoriteSkill hold an ActiveItemCatalog class, COUNT when none.</summary>
	public List<int> Stats = new List<int>();

	public QuestReport(SaveData.Tier result, SaveData save) {
		v_Result = result;
		Campaign = save.Campaign;
		// Without a session the elapsed time stays 0.
		if (save.GetSession() != null)
			m_TotalElapsedSeconds = save.GetSession().TotalSeconds;
		foreach (Objective quest in save.Quests) {
			m_DungeonsSeen.Add(quest.QuestId);
			m_NPCsKilled.Add(quest.Npc);
		}
		// Dungeon, SkillsUsed, TurnsTotal and Revives are not set on the heroes built here.
		foreach (HeroStats h in save.Heroes) {
			DeadHeroData d = new DeadHeroData();
			d.HeroClass = h.HeroClass;
			d.Level = h.GetLevel();
			d.DeathCount = h.Defeats;
			d.DamageDealt = h.DamageDealt;
			d.DamageReceived = h.DamageTaken;
			d.DefeatSide = h.LastDefeatSide;
			d.StatusEffect = h.LastDefeatCause;
			d.HealDealt = h.HealingDone;
			d.Kills = h.Kills;
			Heroes.Add(d);
		}
		List<int> turns = save.TurnHistory;
		// Stats is built in eStats order. These seven fill GoldLooted to TurnsMaximum. The two
		// AddFavorite calls add FavoriteItem, its count, FavoriteSkill and its count. The last
		// eight run to TreasuresDestroyed, 19 in all. DefaultIfEmpty makes the minimum and maximum
		// 0 when no turn was recorded.
		Stats.AddRange(new int[] { save.GetBonusScore(), save.NormalCount + save.UniqueCount, save.UniqueCount, turns.Count, turns.Sum(), turns.DefaultIfEmpty().Min(), turns.DefaultIfEmpty().Max() });
		AddFavorite(save.ItemTallies, false);
		AddFavorite(save.ItemTallies, true);
		Stats.AddRange(new int[] { save.StatusTallies.Counts.Sum(), save.EnemyStatusTallies.Counts.Sum(), save.Revives, save.Heroes.Sum(h => h.PotionsUsed), save.GetTotalCounters(), save.TreasuresSucceeded, save.TreasuresFailed, save.TreasuresDestroyed });
	}

	public QuestReport(DataReader r) {
		v_Result = r.ReadEnum<SaveData.Tier>();
		m_TotalElapsedSeconds = r.ReadSingle();
		Campaign = r.ReadEnum<SaveData.eCampaigns>();
		foreach (int d in r.ReadIntList()) m_DungeonsSeen.Add((NameFormatter.eDungeons)d);
		foreach (int n in r.ReadIntList()) m_NPCsKilled.Add((Characters.NpcKind)n);
		// Each hero is a list of 13 ints in the order Save writes them.
		for (int i = r.ReadInt(); i > 0; i--) {
			List<int> v = r.ReadIntList();
			DeadHeroData d = new DeadHeroData();
			d.HeroClass = (HeroClasses.eHeroesClasses)v[0];
			d.Level = v[1];
			d.DeathCount = v[2];
			d.DamageDealt = v[3];
			d.DamageReceived = v[4];
			d.Dungeon = (NameFormatter.eDungeons)v[5];
			d.DefeatSide = (Factions.Side)v[6];
			d.StatusEffect = (eStatusEffects)v[7];
			d.HealDealt = v[8];
			d.Kills = v[9];
			d.SkillsUsed = v[10];
			d.TurnsTotal = v[11];
			d.Revives = v[12];
			Heroes.Add(d);
		}
		Stats = r.ReadIntList();
	}

	public void Save(BattleWriter w) {
		w.Write(v_Result);
		w.Write(m_TotalElapsedSeconds);
		w.Write(Campaign);
		w.WriteIntList(m_DungeonsSeen.ConvertAll(d => (int)d));
		w.WriteIntList(m_NPCsKilled.ConvertAll(n => (int)n));
		w.Write(Heroes.Count);
		foreach (DeadHeroData d in Heroes)
			w.WriteIntList(new List<int> { (int)d.HeroClass, d.Level, d.DeathCount, d.DamageDealt, d.DamageReceived, (int)d.Dungeon, (int)d.DefeatSide, (int)d.StatusEffect, d.HealDealt, d.Kills, d.SkillsUsed, d.TurnsTotal, d.Revives });
		w.WriteIntList(Stats);
	}

	/// <summary>Adds the most used item class (skills or the rest) and its use count.</summary>
	void AddFavorite(TallyBook tallies, bool skills) {
		// Counting starts at 0 with a strict comparison, so an unused class is never chosen and a
		// tie keeps the lower index. Counts {0, 3, 3} among matching classes give index 1 with 3.
		// With nothing used, COUNT and 0 are added.
		int best = (int)ActiveItemCatalog.eItemActiveClasses.COUNT, count = 0;
		for (int i = 0; i < tallies.Counts.Count; i++) {
			// Each tally index is read as an item class; only classes whose active type matches
			// the skills flag compete.
			bool skill = ActiveItemCatalog.GetActiveType((ActiveItemCatalog.eItemActiveClasses)i) == eItemActiveTypes.Skill;
			if (skill == skills && tallies.Counts[i] > count) {
				best = i;
				count = tallies.Counts[i];
			}
		}
		Stats.Add(best);
		Stats.Add(count);
	}
}
