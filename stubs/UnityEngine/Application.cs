// Stand-in for the Unity engine, written from the game's calls.
using System;
using System.IO;

namespace UnityEngine {
	/// <summary>Platform facts the host may set, the save folder, and the last scene request.</summary>
	public static class Application {
		public static bool isMobilePlatform, isEditor;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int RequestedLevel = -1;

		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = "./userdata";
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(int index) => RequestedLevel = index;
	}
}
