using UnityEngine;

/// <summary>Start-up of the process, run once whatever scene opens first.</summary>
public static class SceneInitializer {
	private static bool s_Initialized;

	/// <summary>
	/// The options (first, as localized tables read the language), the tables (with them
	/// GameSettings.Initialize: progress and the stored run), the derived balance figures with the
	/// experience table that hero levels read, interface texts and the persistent audio.
	/// </summary>
	public static void Initialize() {
		if (s_Initialized)
			return;
		s_Initialized = true;
		GameSettings.Init();
		DataLoader.LoadAll();
		GameBalance.UpdateDerivedStats();
		using (DataReader r = new DataReader(((TextAsset)Resources.Load("Data/Texts")).bytes)) {
			ScreenBase.Texts = new string[(int)GameOptions.eLanguages.COUNT * (int)ET.COUNT];
			for (int i = 0; i < ScreenBase.Texts.Length; i++)
				ScreenBase.Texts[i] = GameSettings.ReadString(r);
		}
		ScreenBase.Audio = new GameObject("AudioControl").AddComponent<AudioControl>();
		GameSettings.Apply();
	}

	public static void SetFullscreen(bool on) {
		tk2dCamera.pOptionsResolutionFullscreen = on;
		if (tk2dCamera.inst)
			tk2dCamera.inst.UpdateCameraMatrix();
	}
}
