/// <summary>Icon glyphs and duration text of the status effects.</summary>
public static class StatusEffectFormatter {
	private const char FirstIcon = 'a';
	private const string Tick = "^";
	private static string[] s_Icons;

	public static void Initialize() {
		s_Icons = new string[(int)eStatusEffects.COUNT];
		for (int i = 1; i < s_Icons.Length; i++) s_Icons[i] = ((char)(FirstIcon + i - 1)).ToString();
		s_Icons[0] = "";
	}

	public static string TickIcon() { return Tick; }

	public static string Icon(eStatusEffects e) { return s_Icons[(int)e]; }

	public static string DurationToString(eStatusEffects e) {
		int ticks = StatusEffectLookup.GetInfo(e).Ticks;
		return ticks > 0 ? ticks.ToString() : "";
	}
}
