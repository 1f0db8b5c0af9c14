using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>Keeps the options, the progress and the running game in two text files under the data path, and reads data texts.</summary>
public static class GameSettings {
	const string SettingsFile = "settings.txt";
	const string ProgressFile = "progress.txt";
	static List<QuestReport> s_Graveyard = new List<QuestReport>();
	static string s_ScreenBlock;
	static bool s_BlockTaken;
	static eScenes s_SavedScene;

	public static string ReadString(DataReader r) {
		return r.ReadString().Replace("\\n", "\n");
	}

	public static List<string> ReadStringList(DataReader r) {
		List<string> list = new List<string>();
		for (int i = r.ReadInt(); i > 0; i--) {
			list.Add(ReadString(r));
		}
		return list;
	}

	/// <summary>Reads one line per language and keeps the one of the active language.</summary>
	public static string ReadLocalizedString(DataReader r) {
		string text = null;
		for (int i = 0; i < (int)GameOptions.eLanguages.COUNT; i++) {
			string line = ReadString(r);
			if (i == (int)GameOptions.DefaultLanguage) {
				text = line;
			}
		}
		return text;
	}

	/// <summary>Reads the stored options; the defaults stay when there are none.</summary>
	public static void Init() {
		using (DataReader r = Open(SettingsFile)) {
			if (r == null) {
				return;
			}
			GameOptions.DefaultLanguage = r.ReadEnum<GameOptions.eLanguages>();
			GameOptions.MusicEnabled = r.ReadBool();
			GameOptions.SfxEnabled = r.ReadBool();
			tk2dCamera.pOptionsResolutionFullscreen = r.ReadBool();
		}
	}

	public static bool HasSavedData() {
		return File.Exists(PathOf(SettingsFile));
	}

	/// <summary>Reads the progress: achievements, graveyard and the stored run with its screen block.</summary>
	public static void Initialize() {
		s_Graveyard = new List<QuestReport>();
		s_ScreenBlock = null;
		s_BlockTaken = false;
		ElementCalculator.PlayerInventory = null;
		using (DataReader r = Open(ProgressFile)) {
			Achievements.Load(r);
			if (r == null) {
				return;
			}
			for (int i = r.ReadInt(); i > 0; i--) {
				s_Graveyard.Add(new QuestReport(r));
			}
			if (!r.ReadHasValue()) {
				return;
			}
			s_SavedScene = r.ReadEnum<eScenes>();
			SaveData run = new SaveData();
			run.ReadCampaign(r);
			run.LoadGame(r);
			run.ReadTallies(r);
			if (run.GetSession() == null) {
				run.SetSession(new SessionInfo());
			}
			string[] lines = new string[r.ReadInt()];
			for (int i = 0; i < lines.Length; i++) {
				lines[i] = r.ReadString();
			}
			if (lines.Length > 0) {
				s_ScreenBlock = string.Join("\n", lines) + "\n";
			}
			ElementCalculator.PlayerInventory = run;
		}
	}

	/// <summary>The stored screen block, once, for a screen of the saved scene; else null.</summary>
	public static DataReader TakeScreenReader(eScenes scene) {
		if (scene != s_SavedScene || s_ScreenBlock == null || s_BlockTaken) {
			return null;
		}
		DataReader r = new DataReader(Encoding.UTF8.GetBytes(s_ScreenBlock));
		s_BlockTaken = true;
		return r;
	}

	/// <summary>Stores options, achievements, graveyard and, while a run is on, the run with its scene and screen block: the battle's or treasure room's own when one saves, none when the run moves on, else those stored before.</summary>
	public static void Save(bool withScreen = true) {
		SaveData run = ElementCalculator.PlayerInventory;
		if (run != null && (!withScreen || ScreenBase.CurrentScene == eScenes.eSceneBattle || ScreenBase.CurrentScene == eScenes.eSceneRoomTreasure)) {
			BattleWriter screen = new BattleWriter();
			if (withScreen && ScreenBase.Current) {
				ScreenBase.Current.WriteState(screen);
			}
			s_SavedScene = ScreenBase.CurrentScene;
			s_ScreenBlock = screen.GetText();
			s_BlockTaken = true;
		}
		BattleWriter w = new BattleWriter();
		w.Write(GameOptions.DefaultLanguage);
		w.Write(GameOptions.MusicEnabled);
		w.Write(GameOptions.SfxEnabled);
		w.Write(tk2dCamera.pOptionsResolutionFullscreen);
		Store(SettingsFile, w);

		w = new BattleWriter();
		Achievements.Save(w);
		w.Write(s_Graveyard.Count);
		foreach (QuestReport report in s_Graveyard) {
			report.Save(w);
		}
		if (w.WriteHasValue(run)) {
			w.Write(s_SavedScene);
			run.WriteCampaign(w);
			run.SaveGame(w);
			run.WriteTallies(w);
			string[] lines = (s_ScreenBlock ?? "").Split('\n');
			w.Write(lines.Length - 1);
			for (int i = 0; i < lines.Length - 1; i++) {
				w.Write(lines[i]);
			}
		}
		Store(ProgressFile, w);
	}

	/// <summary>Pushes the options to the engine.</summary>
	public static void Apply() {
		if (ScreenBase.Audio) {
			ScreenBase.Audio.UpdateVolumes();
		}
		if (tk2dCamera.inst) {
			tk2dCamera.inst.UpdateCameraMatrix();
		}
	}

	/// <summary>The finished runs, oldest first.</summary>
	public static void GetGraveyard(ref List<QuestReport> list) {
		list = s_Graveyard;
	}

	/// <summary>A finished run lives on only in its QuestReport (ApplyTier ended it); this stores the graveyard as shown.</summary>
	public static void ResetRunStatistics() {
		Save();
	}

	/// <summary>A new battle has its turn-history entry; saving now lets a quit before the first action resume into it.</summary>
	public static void OnBattleStarted() {
		Save();
	}

	static string PathOf(string file) {
		return Path.Combine(Application.persistentDataPath, file);
	}

	static DataReader Open(string file) {
		return File.Exists(PathOf(file)) ? new DataReader(File.ReadAllBytes(PathOf(file))) : null;
	}

	static void Store(string file, BattleWriter w) {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PathOf(file), w.GetText());
	}
}
