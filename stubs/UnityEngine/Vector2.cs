// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public record struct Vector2(float x, float y) {
		public static Vector2 zero => new Vector2(0f, 0f);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	}
}
