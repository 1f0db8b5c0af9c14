/*
 * Reads one record as a display name and title, then a count and that many variants, each only a
 * name and title with no key or variants of its own.
 */
using System.Collections.Generic;

/// <summary>One campaign or NPC record of Data08 with its variants (numbered from 1).</summary>
public class CharacterData {

	public string	Key;
	public string	DisplayName;
	public string	Title;
	public string	NameWithNumbers;
	private List<CharacterData>	m_Variants = new List<CharacterData>();

	private CharacterData( DataReader reader ) {
		DisplayName = GameSettings.ReadString( reader );
		Title = GameSettings.ReadString( reader );
	}

	public CharacterData( string inKey, int inNumber, DataReader reader ) : this( reader ) {
		Key = inKey;
		NameWithNumbers = inNumber + ". " + DisplayName;
		int count = reader.ReadInt();
		for ( int i = 0; i < count; ++i ) {
			m_Variants.Add( new CharacterData( reader ) );
		}
	}

	/// <summary>
	/// Variants count from 1: n = 1 gives the first.
	/// </summary>
	public CharacterData GetVariant( int n ) { return m_Variants[n - 1]; }
}
