using System.Collections.Generic;
using UnityEngine;
using Extensions;

/// <summary>
/// Base of every game screen: frame hooks, the party, interface texts, blinking and scene changes.
/// </summary>
public abstract class ScreenBase : MonoBehaviour {
	public PrefabManager v_PrefabManager;

	public static CharacterHero[] Heroes;
	public static AudioControl Audio;
	public static ScreenBase Current;
	public static eScenes CurrentScene;
	public static float ResumeDelay = 1.5f;
	/// <summary>Texts.txt: for every ET key its English line, then its German line.</summary>
	public static string[] Texts;

	private static readonly Timer s_BlinkTimer = new Timer(Timer.eTimerModes.Toggle, 0.25f, true);

	protected DataReader saveReader;
	private eScenes m_NextScene;
	private float m_SwitchTime = -1f;

	private void Awake() {
		SceneInitializer.Initialize();
		Current = this;
	}

	private void Start() {
		saveReader = GameSettings.TakeScreenReader(CurrentScene);
		InitializeScreen();
		OnEnterScreen();
	}

	private void Update() {
		UpdateScreen();
		if (m_SwitchTime >= 0f && Time.time >= m_SwitchTime) {
			m_SwitchTime = -1f;
			MathUtil.LoadScene(m_NextScene);
		}
	}

	protected virtual void InitializeScreen() {}
	protected virtual void OnEnterScreen() {}
	protected virtual void OnHide() {}
	protected virtual void UpdateScreen() {}

	/// <summary>The block a save stores for this screen, read back as saveReader on resume.</summary>
	public virtual void WriteState(BattleWriter w) {}

	/// <summary>Binds the scene's heroes to the party of the running game.</summary>
	protected void PrepareScreen() {
		for (int i = 0; i < Heroes.Length; i++)
			Heroes[i].Bind(ElementCalculator.PlayerInventory.Heroes[i]);
	}

	public static List<CharacterHero> GetLivingHeroes() {
		List<CharacterHero> l = new List<CharacterHero>();
		foreach (CharacterHero h in Heroes)
			if (h != null && h.IsAlive())
				l.Add(h);
		return l;
	}

	/// <summary>Leaves the screen: the overlay fades to the colour after the delay, then the scene loads.</summary>
	protected void SwitchScene(eScenes scene, bool flag, Fading.eFadingColors color, float delay = 0f) {
		OnHide();
		Fading.FadeOut(color, delay);
		m_NextScene = scene;
		m_SwitchTime = Time.time + delay + Fading.Duration;
	}

	public static string GetText(ET key) {
		SceneInitializer.Initialize();
		return Texts[(int)GameOptions.eLanguages.COUNT * (int)key + (int)GameOptions.DefaultLanguage];
	}

	public static string GetLanguageSuffix() {
		return GameOptions.DefaultLanguage == GameOptions.eLanguages.German ? "GER" : "ENG";
	}

	public static void RefreshLayout() {
		ShadowTextMesh.RefreshAll();
	}

	public static void SetCheckbox(tk2dSprite box, bool on) {
		box.SetSprite(on ? "GUI_Checkbox_On" : "GUI_Checkbox_Off");
	}

	public static void UpdateBlinkTimers() {
		s_BlinkTimer.Start();
	}

	/// <summary>A chosen option blinks (visible in the first half of each phase); the others stay shown.</summary>
	public static void Blink(tk2dSprite s, bool on) {
		s.SetVisible(!on || !s_BlinkTimer.IsToggled());
	}
}
