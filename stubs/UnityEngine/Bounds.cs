// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public struct Bounds {
		public Vector3 size;
	}
}
