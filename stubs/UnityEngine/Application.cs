// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	/// <summary>Platform facts the host may set, the save folder, and the last scene request.</summary>
	public static class Application {
		public static bool isMobilePlatform, isEditor;
		public static RuntimePlatform platform;
		public static int RequestedLevel = -1;

		public static string persistentDataPath {
			get {
				string path = System.Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				return string.IsNullOrEmpty(path) ? "./userdata" : path;
			}
		}

		public static void LoadLevel(int index) => RequestedLevel = index;
	}
}
