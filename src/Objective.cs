/// <summary>One quest of the run: its dungeon and the NPC it is about.</summary>
public class Objective {
	public NameFormatter.eDungeons QuestId;
	public Characters.NpcKind Npc;

	public Objective(DataReader r) {
		QuestId = r.ReadEnum<NameFormatter.eDungeons>();
		Npc = r.ReadEnum<Characters.NpcKind>();
	}

	public void Save(BattleWriter w) {
		w.Write(QuestId);
		w.Write(Npc);
	}

	public CharacterData GetInfo() {
		return Characters.GetNPC(Npc);
	}
}
