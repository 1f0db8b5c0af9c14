/// <summary>The enemy a battle slot spawns: the encounter's boss or one of its followers; None leaves the slot empty.</summary>
public enum SpawnID { None, Minion, Boss }
