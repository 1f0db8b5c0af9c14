// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public static class Cursor {
		public static Texture2D texture { get; private set; }
		public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) => texture = tex;
	}
}
