/*
 * Turns UTF-8 bytes into lines, dropping a byte order mark and carriage returns; each Read call
 * consumes the next line and throws FormatException when data runs out or the line does not parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>Reads the one-value-per-line text of data tables and saves.</summary>
public class DataReader : IDisposable {
	private string[] m_Lines;
	private int m_Pos;

	public DataReader(byte[] bytes) {
		string text = new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF').Replace("\r", "");
		// Drops one final newline so text ending in one, as BattleWriter writes it, yields no
		// extra empty line: 5, newline, 7, newline reads as two lines.
		if (text.EndsWith("\n")) text = text.Substring(0, text.Length - 1);
		m_Lines = text.Length == 0 ? new string[0] : text.Split('\n');
	}

	public void Dispose() { m_Lines = null; }

	public string ReadString() {
		if (m_Pos >= m_Lines.Length) throw new FormatException("Data ends before line " + (m_Pos + 1));
		return m_Lines[m_Pos++];
	}

	/// <summary>
	/// Runs after ReadString has advanced, so m_Pos is the 1-based number of the bad line and m_Pos
	/// - 1 its index; that line stays consumed.
	/// </summary>
	private Exception Bad(string kind) { return new FormatException("Line " + m_Pos + ": \"" + m_Lines[m_Pos - 1] + "\" is no " + kind); }

	public int ReadInt() {
		int v;
		if (!int.TryParse(ReadString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) throw Bad("int");
		return v;
	}

	public void ReadInt(ref int value) { value = ReadInt(); }

	public float ReadSingle() {
		float v;
		if (!float.TryParse(ReadString().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) throw Bad("float");
		return v;
	}

	public bool ReadBool() {
		string s = ReadString().Trim().ToLowerInvariant();
		if (s == "1" || s == "true") return true;
		if (s == "0" || s == "false") return false;
		throw Bad("bool");
	}

	public bool ReadHasValue() { return ReadBool(); }

	public T ReadEnum<T>() where T : struct {
		string s = ReadString().Trim();
		int n;
		T v;
		// A number is accepted for any integer, named member or not; otherwise member names match
		// case-insensitively.
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return (T)Enum.ToObject(typeof(T), n);
		if (Enum.TryParse<T>(s, true, out v)) return v;
		throw Bad(typeof(T).Name);
	}

	public List<int> ReadIntList() {
		int count = ReadInt();
		List<int> list = new List<int>(count);
		for (int i = 0; i < count; i++) list.Add(ReadInt());
		return list;
	}

	public bool HasExtraText {
		get {
			int n;
			// Peeks without consuming: true only when a next line exists and is not an integer.
			return m_Pos < m_Lines.Length && !int.TryParse(m_Lines[m_Pos].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
		}
	}
}
