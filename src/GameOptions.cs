/// <summary>The player's options: language, music and sound effects.</summary>
public static class GameOptions {
	/// <summary>Order of the localized lines in the data.</summary>
	public enum eLanguages { English, German, COUNT }

	public static eLanguages DefaultLanguage = eLanguages.English;
	public static bool MusicEnabled = true;
	public static bool SfxEnabled = true;
}
