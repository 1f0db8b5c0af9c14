/// <summary>Dungeon names and quest titles (Data02, one record per dungeon).</summary>
public static class NameFormatter {

	/// <summary>
	/// COUNT sizes the tables and is not a dungeon.
	/// </summary>
	public enum eDungeons { Cave, Forest, Crypt, COUNT }

	private static string[]	m_Names;
	private static string[]	m_Titles;

	/// <summary>
	/// Reads COUNT records in enum order, each a name then a title; the getters need this to have
	/// run.
	/// </summary>
	public static void Load( DataReader reader ) {
		m_Names = new string[(int)eDungeons.COUNT];
		m_Titles = new string[m_Names.Length];
		for ( int i = 0; i < m_Names.Length; ++i ) {
			m_Names[i] = GameSettings.ReadString( reader );
			m_Titles[i] = GameSettings.ReadString( reader );
		}
	}

	public static string GetDungeonName( eDungeons inDungeon ) { return m_Names[(int)inDungeon]; }

	/// <summary>
	/// Numbering starts from one: Forest gives "2. " followed by its name.
	/// </summary>
	public static string GetTextFormattedNumbersWithName( eDungeons inDungeon ) { return ( (int)inDungeon + 1 ) + ". " + GetDungeonName( inDungeon ); }

	public static string GetTitle( eDungeons inQuest ) { return m_Titles[(int)inQuest]; }
}
