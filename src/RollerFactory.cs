using System.Collections.Generic;

/// <summary>The loot rollers, picked by an encounter's roller type (Data05).</summary>
public static class RollerFactory {

	private static List<ItemRoller>	m_Rollers;

	public static void Load( DataReader reader ) {
		m_Rollers = new List<ItemRoller>();
		int count = reader.ReadInt();
		for ( int i = 0; i < count; ++i ) {
			m_Rollers.Add( new ItemRoller( reader ) );
		}
	}

	public static ItemRoller CreateRoller( int inRollerType ) { return m_Rollers[inRollerType]; }
}
