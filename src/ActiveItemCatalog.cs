/*
 * Maps each active item class to its type by the prefix of its name, and to an element read from
 * data, one record per class in enum order.
 */
using System.Collections.Generic;

/// <summary>The active item classes, named Type_Kind, with each class's element (Data10, one record per class).</summary>
public static class ActiveItemCatalog {

	public enum eItemActiveClasses {
		Weapon_Sword, Weapon_Bow,
		Spell_MagicMissile, Spell_Fireball, Spell_Thunderbolt, Spell_Rockfall, Spell_Icebolt,
		Prayer_Heal, Prayer_Bless,
		Unique_Fist, Unique_BreakStunned,
		COUNT
	}

	private static eElements[]	m_Elements;

	public static void Load( DataReader reader ) {
		m_Elements = new eElements[(int)eItemActiveClasses.COUNT];
		for ( int i = 0; i < m_Elements.Length; ++i ) {
			m_Elements[i] = reader.ReadEnum<eElements>();
		}
	}

	public static eItemActiveTypes GetActiveType( eItemActiveClasses inClass ) {
		// Example: Spell_Fireball splits to Spell, which is parsed as eItemActiveTypes.Spell.
		return MathUtil.ParseEnum<eItemActiveTypes>( inClass.ToString().Split( '_' )[0] );
	}

	/// <summary>
	/// Needs Load first, since m_Elements is null before it.
	/// </summary>
	public static eElements GetElement( eItemActiveClasses inClass ) { return m_Elements[(int)inClass]; }

	public static List<eItemActiveClasses> GetClassesOfType( eItemActiveTypes inType ) {
		List<eItemActiveClasses> list = new List<eItemActiveClasses>();
		for ( int i = 0; i < (int)eItemActiveClasses.COUNT; ++i ) {
			// Classes come back in enum order.
			if ( GetActiveType( (eItemActiveClasses)i ) == inType ) {
				list.Add( (eItemActiveClasses)i );
			}
		}
		return list;
	}
}
