// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public enum FilterMode { Point }
}
