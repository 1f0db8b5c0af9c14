// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}
	}
}
