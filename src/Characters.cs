using System;
using System.Collections.Generic;

/// <summary>Campaign and NPC records looked up by key (Data08).</summary>
public static class Characters {

	public enum NpcKind { Bandit, Witch, Golem, COUNT }

	public const string CampaignKeyPrefix = "Campaign";

	private static List<CharacterData>	m_Records;

	public static void Load( DataReader reader ) {
		m_Records = new List<CharacterData>();
		int count = reader.ReadInt();
		for ( int i = 0; i < count; ++i ) {
			string key = reader.ReadString();
			NpcKind npc;
			// An NPC is numbered by its kind, any other record by its place in the file.
			int number = Enum.TryParse( key, true, out npc ) ? (int)npc : i;
			m_Records.Add( new CharacterData( key, number + 1, reader ) );
		}
	}

	public static CharacterData GetCharacterData( string inKey ) {
		foreach ( CharacterData data in m_Records ) {
			if ( string.Equals( data.Key, inKey, StringComparison.OrdinalIgnoreCase ) ) {
				return data;
			}
		}
		throw new KeyNotFoundException( "No character record " + inKey );
	}

	public static CharacterData GetNPC( NpcKind inNpc ) { return GetCharacterData( inNpc.ToString() ); }
}
