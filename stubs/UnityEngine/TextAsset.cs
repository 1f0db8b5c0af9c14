// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public class TextAsset : Object {
		public byte[] bytes;
	}
}
