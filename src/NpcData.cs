/// <summary>How happy one NPC is, from MinLevel to MaxLevel.</summary>
public class NpcData {
	public const int MinLevel = 1;
	public const int MaxLevel = 5;
	Characters.NpcKind m_Id;
	int m_Level;

	public NpcData(Characters.NpcKind id, int level) {
		m_Id = id;
		m_Level = level;
	}

	public Characters.NpcKind GetNPCID() {
		return m_Id;
	}

	public int GetNPCLevel() {
		return m_Level;
	}
}
