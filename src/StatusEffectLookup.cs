/// <summary>Duration, name and help text of each status effect (Data17, one record per effect from Barreled to Witty).</summary>
public static class StatusEffectLookup {

	private static StatusEffectInfo[]	m_Infos;

	public static void Load( DataReader reader ) {
		m_Infos = new StatusEffectInfo[(int)eStatusEffects.COUNT - 1];
		for ( int i = 0; i < m_Infos.Length; ++i ) {
			m_Infos[i] = new StatusEffectInfo( reader );
		}
	}

	//None has no record
	public static StatusEffectInfo GetInfo( eStatusEffects inEffect ) { return m_Infos[(int)inEffect - 1]; }

	public static string StatusEffectToString( eStatusEffects inEffect ) { return GetInfo( inEffect ).DisplayName; }
}
