// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public static class Cursor {
		/// <summary>The engine draws the cursor.</summary>
		public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) { }
	}
}
