// The start: does the engine's part and no more. It builds a scene's objects the way the scene file
// would, runs the stand-in's frame loop and carries out the steps given on the command line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

static class Program {
	const string Usage = "usage: dotnet run --project host -- <Scene> [wait:<seconds> | press:<Name>[:<n>] | print | use:<hero>:<item>:<target>] ...\n"
		+ "scenes: Splashscreen Credits Graveyard Progress Battle Treasure Pause Help QuestLog TileMap";

	static int Main(string[] args) {
		if (args.Length == 0 || !Scenes.Builders.ContainsKey(args[0])) {
			Console.WriteLine(Usage);
			return args.Length == 0 ? 0 : 2;
		}
		string platform = Environment.GetEnvironmentVariable("GAME_PLATFORM");
		Application.isMobilePlatform = platform == "mobile";
		Application.isEditor = platform == "editor";
		SceneInitializer.Initialize();
		if (new[] { "Battle", "Treasure", "QuestLog" }.Contains(args[0]) && !ElementCalculator.HasActiveSave()) {
			Console.WriteLine("progress.txt in " + Application.persistentDataPath + " holds no run: " + args[0] + " plays a stored run (see README)");
			return 1;
		}
		Scenes.Build(args[0]);
		foreach (string step in args.Skip(1)) {
			string[] p = step.Split(':');
			if (p[0] == "wait") {
				for (float t = 0; t < float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) && !SceneChanged(); t += 1f / 30)
					Engine.Frame(1f / 30);
			}
			else if (p[0] == "press") Press(p[1], p.Length > 2 ? int.Parse(p[2]) : 0);
			else if (p[0] == "print") Print();
			else if (p[0] == "use") Scenes.Use(int.Parse(p[1]), int.Parse(p[2]), int.Parse(p[3]));
			else { Console.WriteLine(Usage); return 2; }
			if (SceneChanged()) break;
		}
		Print();
		return 0;
	}

	static bool stopped;

	/// <summary>A requested scene is printed, then built when the host knows it; else the run stops.</summary>
	static bool SceneChanged() {
		if (stopped || Application.RequestedLevel < 0) return stopped;
		eScenes scene = (eScenes)Application.RequestedLevel;
		Console.WriteLine("scene: " + scene);
		string name = Scenes.Builders.Keys.FirstOrDefault(k => scene.ToString() == "eScene" + k || scene == eScenes.eSceneRoomTreasure && k == "Treasure");
		if (name == null) return stopped = true;
		Engine.Reset();
		Scenes.Build(name);
		return false;
	}

	/// <summary>A method of a screen or popup, else the button on or under the n-th visible object of that name.</summary>
	static void Press(string name, int n) {
		foreach (GameObject go in Engine.Objects.ToList()) {
			if (!go.activeInHierarchy) continue;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
				if (mb.GetType().Assembly == typeof(ScreenBase).Assembly && mb.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null) {
					go.SendMessage(name);
					return;
				}
			}
		}
		GameObject target = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).ElementAtOrDefault(n);
		tk2dButton button = target ? target.GetComponentInChildren<tk2dButton>() : null;
		if (button) button.Press();
		else Console.WriteLine("no button: " + name);
	}

	static void Print() {
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy)) {
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			if (text && !string.IsNullOrEmpty(text.ShownText) && text.ShownColor.a > 0) Console.WriteLine(go.name + ": " + text.ShownText.Replace("\n", " / ") + Look(text, text.ShownColor));
			tk2dSprite sprite = go.GetComponent<tk2dSprite>();
			if (sprite && !string.IsNullOrEmpty(sprite.CurrentSprite) && sprite.color.a > 0) Console.WriteLine(go.name + ": " + sprite.CurrentSprite + Look(sprite, sprite.color));
		}
	}

	/// <summary>Where a shown object stands and its tint, when not at the origin or white.</summary>
	static string Look(Component c, Color color) {
		Vector3 p = c.transform.position;
		return (p.x != 0 || p.y != 0 ? $" @{p.x:0.#},{p.y:0.#}" : "") + (color != Color.white ? $" rgba {color.r:0.##} {color.g:0.##} {color.b:0.##} {color.a:0.##}" : "");
	}
}
