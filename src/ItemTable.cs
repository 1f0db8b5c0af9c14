/// <summary>Level names of every active item class (Data04, one record per class).</summary>
public static class ItemTable {

	private static ItemData[]	m_Items;

	public static void Load( DataReader reader ) {
		m_Items = new ItemData[(int)ActiveItemCatalog.eItemActiveClasses.COUNT];
		for ( int i = 0; i < m_Items.Length; ++i ) {
			m_Items[i] = new ItemData { Levels = GameSettings.ReadStringList( reader ) };
		}
	}

	public static ItemData GetData( ActiveItemCatalog.eItemActiveClasses inClass ) { return m_Items[(int)inClass]; }
}
