using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests {
	static BattleLogic s_Screen;

	/// <summary>The Battle scene as its file would hold it: every public field an object of its own, the GUI pointing back at the screen.</summary>
	static BattleLogic Scene() {
		Engine.Reset();
		ScreenBase.CurrentScene = eScenes.eSceneBattle;
		s_Screen = null;
		Stage((ScreenBase)Make(typeof(BattleLogic), "Battle", null, 0));
		return s_Screen;
	}

	/// <summary>What a fight's stage holds besides the screen: a camera and the party with poses, behaviours and shadows; then the first frame.</summary>
	internal static void Stage(ScreenBase screen) {
		new GameObject("Camera").AddComponent<tk2dCamera>();
		ScreenBase.Heroes = new CharacterHero[3];
		for (int i = 0; i < 3; i++) {
			CharacterHero h = ScreenBase.Heroes[i] = (CharacterHero)Make(typeof(CharacterHero), "Hero", null, 1);
			h.gameObject.AddComponent<Animation2D>();
			h.gameObject.AddComponent<BehaviorMove>();
			h.gameObject.AddComponent<BehaviorAnimation>();
			Fill(h.gameObject.AddComponent<BehaviorDamage>(), 2);
			Shadow.CreateForSprite(screen.v_PrefabManager.v_Prefab_Shadow, h);
		}
		Engine.Frame(1f / 30);
	}

	/// <summary>A scene object for a field: a child with a sprite and the component (a PixelEffect for a GameObject), its fields filled three levels down, three per array.</summary>
	internal static object Make(Type t, string name, Transform parent, int depth) {
		if (t == typeof(Material)) return new Material();
		if (t.IsInstanceOfType(s_Screen)) return s_Screen;
		if (t.IsArray && depth < 4) {
			Array a = Array.CreateInstance(t.GetElementType(), 3);
			for (int i = 0; i < 3; i++) a.SetValue(Make(t.GetElementType(), name, parent, depth), i);
			return a;
		}
		if (depth > 3 || t != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)) return null;
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<tk2dSprite>();
		if (t == typeof(GameObject)) return go.AddComponent<PixelEffect>().gameObject;
		Component c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
		s_Screen = s_Screen ?? c as BattleLogic;
		if (c is MonoBehaviour) Fill(c, depth);
		return c;
	}

	internal static void Fill(Component c, int depth) {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (!f.IsInitOnly && f.GetValue(c) == null) f.SetValue(c, Make(f.FieldType, f.Name, c.transform, depth + 1));
	}

	/// <summary>Runs frames, the party striking the front enemy with its first item whenever the command menu is up, until done says so.</summary>
	static void Fight(BattleLogic battle, Func<bool> done) {
		for (int n = 0; n < 9000 && !done(); n++) {
			if (battle.CurrentState() == BattleGUI.BattleState.COMMAND) {
				CharacterHero h = ScreenBase.GetLivingHeroes()[0];
				battle.v_BattleGUI.Command(h.Index, 0, Array.IndexOf(battle.Enemies, battle.GetFirstLivingEnemy()));
			}
			Engine.Frame(1f / 30);
		}
		Assert.True(done());
	}

	/// <summary>A run in a battle against one enemy.</summary>
	static void NewBattle() {
		SaveData run = World.NewRun();
		run.ActiveBattle = ElementCalculator.CreateEncounter(Characters.NpcKind.Bandit);
		run.ActiveBattle.Drops.Enemies = new[] { SpawnID.Minion, SpawnID.None, SpawnID.None };
	}

	static string Health(BattleLogic b) {
		string s = "";
		foreach (CharacterHero h in ScreenBase.Heroes) s += h.GetHealth() + " ";
		foreach (CharacterEnemy e in b.Enemies) s += e ? e.GetHealth() + " " : "- ";
		return s;
	}

	[Fact]
	public void ThePartyBeatsAnEnemyTurnByTurnAndAQuitMidActionResumesAndFinishesIt() {
		World.Start();
		NewBattle();
		BattleLogic battle = Scene();
		Fight(battle, () => battle.CurrentState() == BattleGUI.BattleState.ACTION);
		string before = Health(battle);
		Engine.Run(1f);
		string after = Health(battle);
		Assert.NotEqual(before, after);

		GameSettings.Initialize();
		battle = Scene();
		Assert.Equal(BattleGUI.BattleState.NONE, battle.CurrentState());
		Assert.Equal(before, Health(battle));
		Engine.Run(ScreenBase.ResumeDelay + 1f);
		Assert.Equal(after, Health(battle));

		Fight(battle, () => battle.CurrentState() == BattleGUI.BattleState.VICTORY);
		Assert.Null(battle.Enemies[0]);
		Assert.Contains(ScreenBase.Heroes, h => h.GetHealth() < h.GetMaxHealth());
		Assert.Equal(1, ElementCalculator.PlayerInventory.Heroes[0].Kills + ElementCalculator.PlayerInventory.Heroes[1].Kills + ElementCalculator.PlayerInventory.Heroes[2].Kills);
	}

	[Fact]
	public void AVictorySavedAsTheLastEnemyFallsResumesAndLeavesTheRoom() {
		World.Start();
		NewBattle();
		BattleLogic battle = Scene();
		Fight(battle, () => battle.CurrentState() == BattleGUI.BattleState.VICTORY);

		GameSettings.Initialize();
		Scene();
		Engine.Run(ScreenBase.ResumeDelay + 0.5f);
		Assert.Equal((int)eScenes.eSceneOverland, Application.RequestedLevel);
		Assert.Single(ElementCalculator.PlayerInventory.Battles);
	}
}
