/// <summary>Icon glyphs ('a' for the first effect after None) and duration text of the status effects.</summary>
public static class StatusEffectFormatter {
	private static string[] s_Icons;

	public static void Initialize() {
		s_Icons = new string[(int)eStatusEffects.COUNT];
		for (int i = 0; i < s_Icons.Length; i++) s_Icons[i] = i == 0 ? "" : ((char)('a' + i - 1)).ToString();
	}

	public static string TickIcon() { return "^"; }

	public static string Icon(eStatusEffects e) { return s_Icons[(int)e]; }

	public static string DurationToString(eStatusEffects e) {
		int ticks = StatusEffectLookup.GetInfo(e).Ticks;
		return ticks > 0 ? ticks.ToString() : "";
	}
}
