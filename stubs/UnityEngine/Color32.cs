// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public record struct Color32(byte r, byte g, byte b, byte a) {
		static byte ToByte(float f) => (byte)System.MathF.Round(Mathf.Clamp01(f) * 255f);
		public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
	}
}
