/*
 * Stateless helpers, apart from pPause, the shared pause flag that popups set. LoadScene records
 * the scene in ScreenBase.CurrentScene before loading, so the new screen's Start can fetch that
 * scene's save reader.
 */
using System;
using UnityEngine;

/// <summary>Number, enum, text and scene helpers shared by the screens and tables.</summary>
public static class MathUtil {
	public const string Highlight = "\"";
	private const int GlyphWidth = 6;
	public static readonly Color DefaultColor = Color.white;
	public static readonly Color Transparent = new Color(0f, 0f, 0f, 0f);
	public static bool pPause;

	/// <summary>
	/// Math.Round rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
	/// </summary>
	public static int RoundToInt(float v) { return (int)Math.Round(v); }

	/// <summary>
	/// Truncates toward zero: -1.7 gives -1.
	/// </summary>
	public static int CastToInt(float v) { return (int)v; }

	public static int CastToRange(int v, int min, int max) { return v < min ? min : v > max ? max : v; }

	public static int ClampNonNegative(int v) { return v < 0 ? 0 : v; }

	public static void ClampNonNegative(ref int v) { v = ClampNonNegative(v); }

	public static float Lerp(float a, float b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t)); }

	public static float Ease(float t) {
		t = Mathf.Clamp01(t);
		// Smoothstep with zero slope at both ends: 0.25 gives 0.15625.
		return t * t * (3f - 2f * t);
	}

	public static float SmoothLerp(float a, float b, float t) { return Lerp(a, b, Ease(t)); }

	public static Vector2 SmoothLerp(Vector2 a, Vector2 b, float t) { return Lerp(a, b, Ease(t)); }

	/// <summary>
	/// Case-insensitive after trimming; an unknown name throws.
	/// </summary>
	public static T ParseEnum<T>(string s) where T : struct { return (T)Enum.Parse(typeof(T), s.Trim(), true); }

	public static string FormatNumber(int v) { return v.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture); }

	public static string GetTimeFormatted(float seconds) {
		TimeSpan t = TimeSpan.FromSeconds(Math.Max(0f, seconds));
		// Hours don't wrap at 24: 3725 seconds gives "1:02:05", and a negative input shows
		// "0:00:00".
		return (int)t.TotalHours + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
	}

	/// <summary>Shows text cut to maxWidth pixels (GlyphWidth per character), ending in ".." when cut.</summary>
	public static void SetTextClamped(tk2dTextMesh mesh, string text, int maxWidth) {
		string end = text.EndsWith(Highlight) ? Highlight : "";
		string shown = text;
		// Drops one more character each pass until the text fits or none remain. "Sword" at width
		// 24 goes "Swor.." (36), "Swo.." (30), "Sw.." (24). A trailing Highlight stays after the
		// dots.
		for (int n = text.Length - end.Length; shown.Length * GlyphWidth > maxWidth && n > 0; ) shown = text.Substring(0, --n) + ".." + end;
		mesh.SetText(shown);
	}

	public static void LoadScene(eScenes scene) {
		ScreenBase.CurrentScene = scene;
		Application.LoadLevel((int)scene);
	}
}
