/*
 * Builds text with one value per line, each ended by a newline, so DataReader gets the values back
 * by calling the matching Read methods in the same order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>Writes values one per line in the format DataReader reads.</summary>
public class BattleWriter {
	private StringBuilder m_Text = new StringBuilder();

	/// <summary>
	/// Line breaks inside a string become spaces and null becomes an empty line, so every value
	/// takes exactly one line.
	/// </summary>
	public void Write(string value) { m_Text.Append((value ?? "").Replace("\r", " ").Replace("\n", " ")).Append('\n'); }

	public void Write(int value) { Write(value.ToString(CultureInfo.InvariantCulture)); }

	public void Write(float value) { Write(value.ToString("R", CultureInfo.InvariantCulture)); }

	public void Write(bool value) { Write(value ? "1" : "0"); }

	public void Write(Enum value) { Write(Convert.ToInt32(value)); }

	public bool WriteHasValue(object value) {
		Write(value != null);
		return value != null;
	}

	public void WriteIntList(List<int> list) {
		Write(list.Count);
		foreach (int v in list) Write(v);
	}

	public string GetText() { return m_Text.ToString(); }
}
