// Stand-in for the Unity engine, written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	/// <summary>Loads Resources/&lt;path&gt;.txt, found from the program folder (then the working folder, then the one the command started in) upward, as a TextAsset.</summary>
	public static class Resources {
		static Dictionary<string, TextAsset> s_Loaded = new Dictionary<string, TextAsset>();

		public static Object Load(string path) {
			if (s_Loaded.TryGetValue(path, out TextAsset asset))
				return asset;
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), Environment.GetEnvironmentVariable("PWD") ?? "." })
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
					string file = Path.Combine(dir.FullName, "Resources", path + ".txt");
					if (File.Exists(file))
						return s_Loaded[path] = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
				}
			return null;
		}

		public static void UnloadUnusedAssets() => s_Loaded.Clear();
	}
}
