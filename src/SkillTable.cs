using System.Collections.Generic;

/// <summary>Cooldown in rounds of each skill class (Data16).</summary>
public static class SkillTable {

	private static Dictionary<ActiveItemCatalog.eItemActiveClasses, int>	m_Cooldowns;

	public static void Load( DataReader reader ) {
		m_Cooldowns = new Dictionary<ActiveItemCatalog.eItemActiveClasses, int>();
		int count = reader.ReadInt();
		for ( int i = 0; i < count; ++i ) {
			m_Cooldowns[reader.ReadEnum<ActiveItemCatalog.eItemActiveClasses>()] = reader.ReadInt();
		}
	}

	//0 for a class that has no cooldown
	public static int GetCooldown( ActiveItemCatalog.eItemActiveClasses inClass ) {
		int rounds;
		m_Cooldowns.TryGetValue( inClass, out rounds );
		return rounds;
	}
}
