// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	/// <summary>
	/// Record equality here is exact, unlike Unity's Vector3, which compares approximately.
	/// </summary>
	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}
}
