// Stand-in for the Unity engine, written from the game's calls.
using System;
using System.IO;

namespace UnityEngine {
	/// <summary>Loads Resources/&lt;path&gt;.txt as a TextAsset, found upward from the program folder, else from the folder the command started in.</summary>
	public static class Resources {
		public static Object Load(string path) {
			foreach (string start in new[] { AppContext.BaseDirectory, Environment.GetEnvironmentVariable("PWD") ?? "." })
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
					string file = Path.Combine(dir.FullName, "Resources", path + ".txt");
					if (File.Exists(file))
						return new TextAsset { bytes = File.ReadAllBytes(file) };
				}
			return null;
		}

		/// <summary>Nothing is kept loaded, so nothing is freed.</summary>
		public static void UnloadUnusedAssets() { }
	}
}
