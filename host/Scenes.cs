// The scene builders of the start: each makes the objects a scene file would hold, fills every public
// field of the screen (and of what it makes) with a child object carrying that component, and sets the
// few values a scene file would hold.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Scenes {
	public static readonly Dictionary<string, System.Action> Builders = new Dictionary<string, System.Action> {
		{ "Splashscreen", () => Screen<Splashscreen>(eScenes.eSceneSplashscreen) },
		{ "Credits", () => Screen<Credits>(eScenes.eSceneCredits) },
		{ "Graveyard", () => Screen<Graveyard>(eScenes.eSceneGraveyard) },
		{ "Progress", () => Screen<ScreenProgress>(eScenes.eSceneProgress) },
		{ "Battle", () => Screen<BattleLogic>(eScenes.eSceneBattle) },
		{ "Treasure", () => Screen<RoomTreasure>(eScenes.eSceneRoomTreasure) },
		{ "Pause", () => Open(Screen<PopupPause>(eScenes.eSceneTitleMenu)) },
		{ "Help", () => Open(Screen<PopupHelp>(eScenes.eSceneTitleMenu)) },
		{ "QuestLog", () => Open(Screen<PopupQuestLog>(eScenes.eSceneBattle)) },
		{ "TileMap", TileMap },
	};

	/// <summary>Array fields whose length the scene fixes; the rest hold three.</summary>
	static readonly Dictionary<string, int> Sizes = new Dictionary<string, int> {
		{ "v_Gauges", 3 }, { "v_Campaigns", 3 }, { "v_Tabs", 2 }, { "v_TextsDungeonsColumns", 3 }, { "v_TextsNPCsColumns", 3 },
	};
	const int ContainerSlots = 8;

	public static void Build(string name) {
		Builders[name]();
	}

	static T Screen<T>(eScenes scene) where T : Component {
		ScreenBase.CurrentScene = scene;
		ScreenBase.Heroes = new CharacterHero[3];
		for (int i = 0; i < 3; i++)
			ScreenBase.Heroes[i] = (CharacterHero)Make(typeof(CharacterHero), "Hero_" + i, null, 0);
		return (T)Make(typeof(T), typeof(T).Name, null, 0);
	}

	/// <summary>A popup opens over an empty scene once the engine has woken it.</summary>
	static void Open(Popup p) {
		Engine.Frame(1f / 30);
		p.Refresh();
	}

	static object Make(Type t, string name, Transform parent, int depth) {
		if (t.IsArray && (typeof(Component).IsAssignableFrom(t.GetElementType()) || t.GetElementType() == typeof(GameObject))) {
			int n;
			if (!Sizes.TryGetValue(name, out n)) n = 3;
			Array a = Array.CreateInstance(t.GetElementType(), n);
			for (int i = 0; i < n; i++) a.SetValue(Make(t.GetElementType(), name + "_" + i, parent, depth), i);
			return a;
		}
		if (t == typeof(Material)) return new Material();
		if (t == typeof(Texture2D)) return new Texture2D(32, 32, TextureFormat.ARGB32, false);
		if (t != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)) return null;
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent;
		if (t == typeof(GameObject) && !name.StartsWith("v_Prefab")) return go;
		if (t == typeof(GameObject)) {
			go.AddComponent<tk2dSprite>();
			t = typeof(Container);
		}
		if (t == typeof(PopupQuestLog)) Fill(go.AddComponent<TabView>(), depth + 1);
		Component c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
		if (c is Container)
			for (int i = 0; i < ContainerSlots; i++) {
				GameObject slot = new GameObject(name + "_" + i);
				slot.transform.parent = go.transform;
				slot.AddComponent<tk2dTextMesh>();
				slot.AddComponent<tk2dSprite>();
				slot.AddComponent<tk2dButton>();
				Fill(slot.AddComponent<Checkbox>(), depth + 1);
			}
		if (depth < 3) Fill(c, depth + 1);
		return t == typeof(Container) && name.StartsWith("v_Prefab") ? (object)go : c;
	}

	static void Fill(Component c, int depth) {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.IsInitOnly || f.GetValue(c) != null) continue;
			object v = Make(f.FieldType, f.Name, c.transform, depth);
			if (v != null) f.SetValue(c, v);
		}
	}

	public static void Use(int hero, int item, int target) {
		throw new NotImplementedException();
	}

	static void TileMap() {
		throw new NotImplementedException();
	}
}
