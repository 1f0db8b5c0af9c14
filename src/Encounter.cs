/// <summary>One battle of the run, fought against an NPC: the boss with its followers, its loot roller and drop groups.</summary>
public class Encounter {
	public Characters.NpcKind Kind;
	/// <summary>RollerFactory record: one per NPC kind.</summary>
	public int RollerType;
	/// <summary>Won once no enemy is conscious.</summary>
	public bool FreeEscape;
	public DropTable Drops = new DropTable();

	/// <summary>The boss between two followers; loot from the NPC's item group (Factions group kind + 1).</summary>
	public Encounter(Characters.NpcKind kind) {
		Kind = kind;
		RollerType = (int)kind;
		Drops.Enemies = new SpawnID[] { SpawnID.Minion, SpawnID.Boss, SpawnID.Minion };
		Drops.groups.Add((int)kind + 1);
	}

	/// <summary>Everything but the kind follows from it.</summary>
	public Encounter(DataReader r) : this(r.ReadEnum<Characters.NpcKind>()) {
	}

	public void Save(BattleWriter w) {
		w.Write(Kind);
	}
}
