using System.Collections.Generic;

/// <summary>The loot of a dungeon chest.</summary>
public class EncounterData {
	public float multiplierExp;
	public float multiplierGold;
	public List<ItemEntry> items = new List<ItemEntry>();
}
