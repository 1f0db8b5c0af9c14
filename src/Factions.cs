using System.Collections.Generic;

/// <summary>Enemy sides and the loot groups that drop tables name by id (Data07).</summary>
public static class Factions {

	public enum Side { None = 0, Beasts, Bandits, Undead, COUNT }

	private static List<ItemGroup>	m_Groups;

	public static void Load( DataReader reader ) {
		m_Groups = new List<ItemGroup>();
		int count = reader.ReadInt();
		for ( int i = 0; i < count; ++i ) {
			m_Groups.Add( new ItemGroup( reader ) );
		}
	}

	//group ids start at 1; 0 means no group
	public static ItemGroup GetGroup( int inId ) { return m_Groups[inId - 1]; }
}
