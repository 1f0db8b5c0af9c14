/// <summary>Overland events (Data09); nothing here reads their texts, so the loader only steps over the records.</summary>
public static class GameEvents {

	public enum eEvents { Shrine, COUNT }

	public static void LoadEvents( DataReader reader ) {
		for ( int i = reader.ReadInt(); i > 0; --i ) {
			reader.ReadEnum<eEvents>();
			reader.ReadString();
		}
	}
}
