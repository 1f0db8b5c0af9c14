/// <summary>Weighted quality tables for loot, shop, reward and owned items (Data12-15).</summary>
public static class ItemModifiers {

	/// <summary>
	/// Four sets, 0 to 3. In each, the two arrays are parallel: quality i has weight i. A set stays
	/// null until its Load method runs.
	/// </summary>
	private static Quality[][]	m_Qualities = new Quality[4][];
	private static int[][]		m_Weights = new int[4][];

	public static void LoadFirstSet( DataReader reader ) { LoadSet( 0, reader ); }
	public static void LoadSecondSet( DataReader reader ) { LoadSet( 1, reader ); }
	public static void LoadThirdSet( DataReader reader ) { LoadSet( 2, reader ); }
	public static void LoadFourthSet( DataReader reader ) { LoadSet( 3, reader ); }

	/// <summary>
	/// The count comes first, then the quality and weight pairs; loading a set again replaces both
	/// arrays.
	/// </summary>
	private static void LoadSet( int inSet, DataReader reader ) {
		int count = reader.ReadInt();
		m_Qualities[inSet] = new Quality[count];
		m_Weights[inSet] = new int[count];
		for ( int i = 0; i < count; ++i ) {
			m_Qualities[inSet][i] = reader.ReadEnum<Quality>();
			m_Weights[inSet][i] = reader.ReadInt();
		}
	}

	//sets 0-2 follow ItemGenerator.ItemSource, set 3 is for owned items
	private static Quality RollQuality( ItemGenerator.ItemSource inSource, bool inOwned ) {
		// Owned items always use set 3 whatever their source. Otherwise the ItemSource value picks
		// the set, so it must stay within 0 to 2.
		int set = inOwned ? 3 : (int)inSource;
		return m_Qualities[set][RandomSource.WeightedIndex( m_Weights[set] )];
	}

	public static void ApplyActiveModifiers( ActiveItem item, ItemGenerator.ItemSource source, bool owned ) {
		item.SetQuality( RollQuality( source, owned ) );
	}

	/// <summary>
	/// Passives also get the element passed in; actives only get a quality.
	/// </summary>
	public static void ApplyPassiveModifiers( PassiveItem item, eElements element, ItemGenerator.ItemSource source, bool owned ) {
		item.SetQuality( RollQuality( source, owned ) );
		item.SetElement( element );
	}
}
