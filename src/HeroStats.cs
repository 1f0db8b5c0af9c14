/*
 * Holds one hero of the run and stores it in three separate passes. WriteCampaign and the
 * DataReader constructor carry only the class, SaveGame and LoadGame carry health, experience and
 * the equipped slots, and WriteTallies and ReadTallies carry the counters. Each writer must be
 * read back by its partner in the same position of the file.
 */
using System.Collections.Generic;

/// <summary>One hero of the run: class, figures, equipped items and statistics.</summary>
public class HeroStats {
	public HeroClasses.eHeroesClasses HeroClass;
	public int Health;
	public int Experience;
	/// <summary>
	/// LoadGame replaces both slot arrays with arrays of the stored length.
	/// </summary>
	public ActiveItem[] EquippedActives = new ActiveItem[2];
	public PassiveItem[] EquippedPassives = new PassiveItem[(int)eItemPassiveTypes.COUNT];
	public int Kills;
	public int Defeats;
	public int DamageDealt;
	public int DamageTaken;
	public int HealingDone;
	public int PotionsUsed;
	public int LastDefeatTurn;
	public Characters.NpcKind LastDefeatEncounter;
	public Factions.Side LastDefeatSide;
	public eStatusEffects LastDefeatCause;

	public HeroStats(HeroClasses.eHeroesClasses heroClass) {
		HeroClass = heroClass;
	}

	public HeroStats(DataReader r) : this(r.ReadEnum<HeroClasses.eHeroesClasses>()) {
	}

	public void WriteCampaign(BattleWriter w) {
		w.Write(HeroClass);
	}

	public void SaveGame(BattleWriter w) {
		w.Write(Health);
		w.Write(Experience);
		SaveSlots(w, EquippedActives);
		SaveSlots(w, EquippedPassives);
	}

	public void LoadGame(DataReader r) {
		Health = r.ReadInt();
		Experience = r.ReadInt();
		EquippedActives = LoadSlots<ActiveItem>(r);
		EquippedPassives = LoadSlots<PassiveItem>(r);
	}

	/// <summary>
	/// Writes the slot count, then a has-value flag for each slot and, for a filled slot, the item.
	/// Empty slots keep their place, so LoadSlots restores the same indexes.
	/// </summary>
	static void SaveSlots(BattleWriter w, InventoryItem[] slots) {
		w.Write(slots.Length);
		foreach (InventoryItem item in slots) {
			if (w.WriteHasValue(item)) {
				item.Save(w);
			}
		}
	}

	static T[] LoadSlots<T>(DataReader r) where T : InventoryItem {
		T[] slots = new T[r.ReadInt()];
		for (int i = 0; i < slots.Length; i++) {
			if (r.ReadHasValue()) {
				// InventoryItem.Load picks the subclass from the stored item type; the cast
				// expects it to match the slot array's type.
				slots[i] = (T)InventoryItem.Load(r);
			}
		}
		return slots;
	}

	public void WriteTallies(BattleWriter w) {
		// Ten values in a fixed order, with enums stored as their ints. ReadTallies reads them
		// back by index, so both lists must keep the same order.
		w.WriteIntList(new List<int> { Kills, Defeats, DamageDealt, DamageTaken, HealingDone, PotionsUsed, LastDefeatTurn, (int)LastDefeatEncounter, (int)LastDefeatSide, (int)LastDefeatCause });
	}

	public void ReadTallies(DataReader r) {
		List<int> t = r.ReadIntList();
		Kills = t[0];
		Defeats = t[1];
		DamageDealt = t[2];
		DamageTaken = t[3];
		HealingDone = t[4];
		PotionsUsed = t[5];
		LastDefeatTurn = t[6];
		LastDefeatEncounter = (Characters.NpcKind)t[7];
		LastDefeatSide = (Factions.Side)t[8];
		LastDefeatCause = (eStatusEffects)t[9];
	}

	public HeroProfile GetHeroData() {
		return HeroClasses.GetHeroClassData(HeroClass);
	}

	/// <summary>The highest level whose experience the hero has; 1 until GameBalance built its table.</summary>
	public int GetLevel() {
		int[] table = GameBalance.ExperienceTable;
		int level = 1;
		// table[n] is the experience needed for level n. Example: with table[2] = 100 and table[3]
		// = 250, Experience 120 passes the first check, fails the second and gives level 2. No
		// experience goes past MaxLevel.
		while (table != null && level < GameBalance.MaxLevel && Experience >= table[level + 1]) {
			level++;
		}
		return level;
	}
}
