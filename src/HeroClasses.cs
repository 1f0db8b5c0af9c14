/// <summary>The hero classes with race, gender, nickname and speech lines (Data01, one record per class).</summary>
public static class HeroClasses {

	/// <summary>
	/// Load builds profile i from the i-th Data01 record, so this member order must match the
	/// record order; reordering or inserting a member moves every later class onto another record.
	/// COUNT sizes both tables.
	/// </summary>
	public enum eHeroesClasses {
		DwarfWarrior, Adventurer, Skyguardian, Wolfrider, Enchantress, Herbalist, Warrioress, Huntsman, Warmage, Rogue,
		Priest, Barbarian, Alchemist, Bard, Brewmaster, Assassin, Gadgeteer, Halfling, Paladin, Pirate,
		Plaguebringer, Shadowmancer, Witch, Aeromancer, Geomancer, Hammerphant, Undying, Psionic, Shapeshifter, Lich,
		COUNT
	}

	public enum eRaces { Human, Dwarf, Halfling, Skyborn, Xinix, Randoom, COUNT }

	public enum eHeroTexts { BattleDeath, COUNT }

	private static HeroProfile[]	m_Profiles;
	/// <summary>
	/// Indexed [class, text]; a row has one slot per eHeroTexts member.
	/// </summary>
	private static string[,]		m_Texts;

	/// <summary>
	/// The data holds no record count; exactly COUNT records are read. Each is a race, a gender, a
	/// nickname, then one line per eHeroTexts member in enum order.
	/// </summary>
	public static void Load( DataReader reader ) {
		m_Profiles = new HeroProfile[(int)eHeroesClasses.COUNT];
		m_Texts = new string[m_Profiles.Length, (int)eHeroTexts.COUNT];
		for ( int i = 0; i < m_Profiles.Length; ++i ) {
			// Arguments are evaluated left to right, so race is read before gender.
			m_Profiles[i] = new HeroProfile( (eHeroesClasses)i, reader.ReadEnum<eRaces>(), reader.ReadEnum<eGender>() );
			m_Profiles[i].Nickname = GameSettings.ReadString( reader );
			for ( int j = 0; j < (int)eHeroTexts.COUNT; ++j ) {
				m_Texts[i, j] = GameSettings.ReadString( reader );
			}
		}
	}

	/// <summary>
	/// Valid only after Load; before it the table is null.
	/// </summary>
	public static HeroProfile GetHeroClassData( eHeroesClasses inClass ) { return m_Profiles[(int)inClass]; }

	public static string GetHeroText( eHeroesClasses inClass, eHeroTexts inText ) { return m_Texts[(int)inClass, (int)inText]; }
}
