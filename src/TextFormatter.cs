using System.Text.RegularExpressions;

/// <summary>Picks the gendered alternative of each "{male|female}" in a text.</summary>
public static class TextFormatter {
	private static readonly Regex s_Choice = new Regex(@"\{([^{}|]*)\|([^{}|]*)\}");

	public static string Format(string text, eGender gender) {
		return s_Choice.Replace(text, m => m.Groups[gender == eGender.Female ? 2 : 1].Value);
	}
}
