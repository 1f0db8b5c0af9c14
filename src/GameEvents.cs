using System.Collections.Generic;

/// <summary>Overland events and their texts (Data09).</summary>
public static class GameEvents {

	public enum eEvents { Shrine, COUNT }

	private static Dictionary<eEvents, string>	m_Texts;

	public static void LoadEvents( DataReader reader ) {
		m_Texts = new Dictionary<eEvents, string>();
		int count = reader.ReadInt();
		for ( int i = 0; i < count; ++i ) {
			m_Texts[reader.ReadEnum<eEvents>()] = GameSettings.ReadString( reader );
		}
	}
}
