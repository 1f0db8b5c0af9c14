// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public static class Mathf {
		public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Floor(float f) => System.MathF.Floor(f);
	}
}
