using System.Collections.Generic;

/// <summary>What a battle holds: the enemies of its three slots and the item groups of its loot.</summary>
public class DropTable {
	public SpawnID[] Enemies = new SpawnID[3];
	/// <summary>Ids for Factions.GetGroup; 0 is none.</summary>
	public List<int> groups = new List<int>();
}
