// The scene builders of the start: each makes the objects a scene file would hold, fills every public
// field of the screen (and of what it makes) with a child object carrying that component, and sets the
// few values a scene file would hold.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using tk2dRuntime.TileMap;

/// <summary>
/// Every builder starts with Screen&lt;T&gt;, which replaces the shared ScreenBase state, so the
/// builders cannot be combined and only one scene stands at a time; Make and Fill then recurse
/// through public fields to give the screen its child objects.
/// </summary>
static class Scenes {
	/// <summary>
	/// The keys are the names Program accepts on the command line, and SceneChanged matches a
	/// requested eScenes value to the key whose "eScene" + key equals its name, with
	/// eSceneRoomTreasure going to "Treasure".
	/// </summary>
	public static readonly Dictionary<string, System.Action> Builders = new Dictionary<string, System.Action> {
		{ "Splashscreen", () => {
			Splashscreen s = Screen<Splashscreen>(eScenes.eSceneSplashscreen);
			s.v_Fading.SetSprite("Splash_Black");
			s.v_OptionsLanguage.Sprite(1).SetSprite("Splash_English");
			s.v_OptionsLanguage.Sprite(2).SetSprite("Splash_German");
			s.v_OptionsResolutionENG.Sprite(1).SetSprite("Splash_FillScreen_English");
			s.v_OptionsResolutionENG.Sprite(2).SetSprite("Splash_PixelPerfect_English");
			s.v_OptionsResolutionGER.Sprite(1).SetSprite("Splash_FillScreen_German");
			s.v_OptionsResolutionGER.Sprite(2).SetSprite("Splash_PixelPerfect_German");
		} },
		{ "Credits", () => {
			Credits c = Screen<Credits>(eScenes.eSceneCredits);
			// Parenting the credits text under the scrolling transform lets it move along with it.
			c.v_TextMesh_Credits.transform.parent = c.v_Scrolling;
			// The loop index is cast to a hero class, so the three hero sprites show the Idle1
			// pose of the first three class values.
			for (int i = 0; i < 3; i++) c.v_Heroes[i].gameObject.AddComponent<tk2dSprite>().SetSprite(CharacterHero.GetAnimationNameCached((HeroClasses.eHeroesClasses)i, Character.eAnimationFrames.Idle1));
		} },
		{ "Graveyard", () => Screen<Graveyard>(eScenes.eSceneGraveyard) },
		{ "Progress", () => {
			ScreenProgress p = Screen<ScreenProgress>(eScenes.eSceneProgress);
			// The prefab field is a GameObject named v_Prefab…, so Make gave it a sprite and a
			// Container with eight slot children; child 0 is the first slot.
			p.v_PrefabHeroProgressDisplay.transform.GetChild(0).gameObject.AddComponent<Animation2D>();
			// The three groups go to pages 0, 1 and 2; v_Gauges and v_Campaigns have three entries
			// because of Sizes.
			Pages(p.v_TabView, new Component[] { p.v_Gauges[0], p.v_Campaigns[0], p.v_Campaigns[1], p.v_Campaigns[2], p.v_ContainerNPCs },
				new Component[] { p.v_Gauges[1], p.v_ContainerHeroes, p.v_TextMesh_HeroesTitle },
				new Component[] { p.v_Gauges[2], p.v_ContainerAchievements, p.v_TextMesh_AchievementsDescription, p.v_TextMesh_AchievementsState, p.v_MarkerAchievements });
		} },
		{ "Battle", Battle },
		{ "Treasure", Treasure },
		{ "Pause", () => {
			PopupPause p = Screen<PopupPause>(eScenes.eSceneTitleMenu);
			// v_Tabs is filled with two bare GameObjects (Sizes gives 2, and the name has no
			// v_Prefab prefix), so each one gets its text mesh here.
			p.v_Tabs[0].AddComponent<tk2dTextMesh>().SetText(ScreenBase.GetText(ET.GUI_GL_T_TitlePause));
			p.v_Tabs[1].AddComponent<tk2dTextMesh>().SetText(ScreenBase.GetText(ET.GUI_GL_T_TitleOptions));
			// Putting the checkboxes under the options tab makes them show and hide with that tab.
			foreach (Component c in new Component[] { p.v_CheckboxMusic, p.v_CheckboxSFX, p.v_CheckboxEnglish, p.v_CheckboxGerman, p.v_CheckboxResolution1, p.v_CheckboxResolution2 })
				c.transform.parent = p.v_Tabs[1].transform;
			// Adding the buttons lets Press find a tk2dButton on or under these checkboxes.
			p.v_CheckboxResolution1.gameObject.AddComponent<tk2dButton>();
			p.v_CheckboxResolution2.gameObject.AddComponent<tk2dButton>();
			p.v_CheckboxEnglish.Text(2).SetText("English");
			p.v_CheckboxGerman.Text(2).SetText("Deutsch");
			Open(p);
		} },
		{ "Help", () => Open(Screen<PopupHelp>(eScenes.eSceneTitleMenu)) },
		{ "QuestLog", () => {
			PopupQuestLog q = Screen<PopupQuestLog>(eScenes.eSceneBattle);
			q.v_MarkerCurrent.SetSprite("QuestLog_Marker");
			// Takes the container's second child as the row that holds the text rows.
			Transform row = q.v_Container_QuestLog.transform.GetChild(1);
			row.gameObject.AddComponent<Container>();
			for (int i = 0; i < 3; i++) {
				// Depth 3 makes Make skip Fill, so these text meshes stay empty.
				Make(typeof(tk2dTextMesh), "Row_" + i, row, 3);
				// At depth 3 the objects made for the display's fields are created but not filled
				// themselves.
				Fill(q.v_Container_Heroes.transform.GetChild(i).gameObject.AddComponent<HeroStatisticsDisplay>(), 3);
			}
			// The TabView exists because Make adds one, already filled, before it adds a
			// PopupQuestLog.
			Pages(q.GetComponent<TabView>(), new Component[] { q.v_Container_QuestLog, q.v_MarkerCurrent }, new Component[] { q.v_Container_Heroes }, new Component[] { q.v_Container_Statistics });
			Open(q);
		} },
		{ "TileMap", TileMap },
	};

	/// <summary>Array fields whose length the scene fixes; the rest hold three.</summary>
	static readonly Dictionary<string, int> Sizes = new Dictionary<string, int> {
		{ "v_Gauges", 3 }, { "v_Campaigns", 3 }, { "v_Tabs", 2 }, { "v_TextsDungeonsColumns", 5 }, { "v_TextsNPCsColumns", 5 }, { "v_Textmeshs_Potions", 2 }, { "v_TextImages", 2 },
	};
	/// <summary>
	/// Every Container that Make creates gets this many slot children, each with a text mesh, a
	/// sprite, a button and a filled Checkbox.
	/// </summary>
	const int ContainerSlots = 8;

	/// <summary>Builds the scene; the engine's first frame wakes and starts it.</summary>
	public static void Build(string name) {
		Builders[name]();
		// A single frame of 1/30 s lets the new objects wake and start before any command-line
		// step runs.
		Engine.Frame(1f / 30);
	}

	static T Screen<T>(eScenes scene) where T : Component {
		// Each build makes a new camera, a new fading object and three new heroes, and replaces
		// ScreenBase.Heroes.
		ScreenBase.CurrentScene = scene;
		new GameObject("Camera").AddComponent<tk2dCamera>();
		GameObject fade = new GameObject("Fading");
		fade.AddComponent<tk2dSprite>().SetSprite("GUI_Fading");
		// Alpha 0 keeps the fade sprite out of Print, which skips any sprite with zero alpha.
		fade.GetComponent<tk2dSprite>().SetAlpha(0f);
		fade.AddComponent<Fading>();
		ScreenBase.Heroes = new CharacterHero[3];
		for (int i = 0; i < 3; i++)
			ScreenBase.Heroes[i] = (CharacterHero)Make(typeof(CharacterHero), "Hero_" + i, null, 0);
		// The screen is made at depth 0, so its own fields are filled at depth 1.
		return (T)Make(typeof(T), typeof(T).Name, null, 0);
	}

	/// <summary>Each tab's parts stand under its page.</summary>
	static void Pages(TabView tabs, params Component[][] pages) {
		// Group i goes under tabs.v_Pages[i], so there may be no more groups than pages; an
		// unsized v_Pages holds three.
		for (int i = 0; i < pages.Length; i++)
			foreach (Component c in pages[i]) c.transform.parent = tabs.v_Pages[i].transform;
	}

	/// <summary>A popup opens over an empty scene once the engine has woken it.</summary>
	static void Open(Popup p) {
		// The frame comes before Refresh so the popup has woken and started first.
		Engine.Frame(1f / 30);
		p.Refresh();
	}

	/// <summary>
	/// Gives the object to put in a field of type t, or null for any type it cannot build. For
	/// example, a Transform[] field named v_X that is not in Sizes gets three objects, v_X_0 to
	/// v_X_2, under parent.
	/// </summary>
	static object Make(Type t, string name, Transform parent, int depth) {
		if (t.IsArray && (typeof(Component).IsAssignableFrom(t.GetElementType()) || t.GetElementType() == typeof(GameObject))) {
			int n;
			// Array names not listed in Sizes get three elements.
			if (!Sizes.TryGetValue(name, out n)) n = 3;
			Array a = Array.CreateInstance(t.GetElementType(), n);
			for (int i = 0; i < n; i++) a.SetValue(Make(t.GetElementType(), name + "_" + i, parent, depth), i);
			return a;
		}
		if (t == typeof(Material)) return new Material();
		if (t == typeof(Texture2D)) return new Texture2D(32, 32, TextureFormat.ARGB32, false);
		// Abstract components and types that are not components (strings, for example) give null,
		// so Fill leaves those fields unset.
		if (t != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)) return null;
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent;
		// A plain GameObject field gets a bare object; only names starting with v_Prefab go on to
		// become a sprite with a Container.
		if (t == typeof(GameObject) && !name.StartsWith("v_Prefab")) return go;
		if (t == typeof(Transform)) return go.transform;
		if (t == typeof(GameObject)) {
			go.AddComponent<tk2dSprite>();
			t = typeof(Container);
		}
		// The TabView is added and filled before the PopupQuestLog itself is added.
		if (t == typeof(PopupQuestLog)) Fill(go.AddComponent<TabView>(), depth + 1);
		// The component type is known only at run time, so the generic AddComponent is called
		// through reflection.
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
		// Filling stops at depth 3: screen 0 fills fields made at depth 1, which fill depth 2,
		// which fill depth 3, whose components stay empty.
		if (depth < 3) Fill(c, depth + 1);
		// A prefab field has type GameObject (t was switched to Container above), so the object is
		// returned and not the component.
		if (t != typeof(Container) || !name.StartsWith("v_Prefab")) return c;
		// A prefab is an asset, not a scene object: it gets no frames, is not shown and cannot be pressed.
		Engine.Objects.RemoveAll(o => Under(o.transform, go.transform));
		return go;
	}

	/// <summary>
	/// Walks up from t through its parents until it meets root or runs out of parents.
	/// </summary>
	static bool Under(Transform t, Transform root) {
		for (; t; t = t.parent)
			if (t == root) return true;
		return false;
	}

	static void Fill(Component c, int depth) {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			// Read-only fields and fields that already hold a value are kept, and that includes
			// every value-type field, because boxing makes them non-null.
			if (f.IsInitOnly || f.GetValue(c) != null) continue;
			object v = Make(f.FieldType, f.Name, c.transform, depth);
			if (v != null) f.SetValue(c, v);
		}
	}

	/// <summary>The GUI points back at the screen (the filler made it a second one).</summary>
	static void Battle() {
		BattleLogic logic = Screen<BattleLogic>(eScenes.eSceneBattle);
		// The BattleLogic the filler made is switched off, so Print and Press, which skip inactive
		// objects, ignore it.
		logic.v_BattleGUI.v_BattleLogic.gameObject.SetActive(false);
		logic.v_BattleGUI.v_BattleLogic = logic;
		Stage(logic.v_PrefabManager, logic.v_BattleGUI.v_Lootscreen, logic.v_BattleGUI.v_DeathAnimation);
	}

	/// <summary>The treasure room: the party walks in from the left to its spots before the chest and out past the right edge.</summary>
	static void Treasure() {
		RoomTreasure room = Screen<RoomTreasure>(eScenes.eSceneRoomTreasure);
		room.v_HeroXBeforeIntro = new[] { -20f, -45f, -70f };
		room.v_HeroX = new[] { 130f, 105f, 80f };
		room.v_HeroXAfterLeaving = new[] { 360f, 335f, 310f };
		// The chest stands at x 260 on the fighters' ground line.
		room.v_TreasureChest.transform.localPosition = new Vector3(260f, BattleGUI.GroundY, 0f);
		room.v_Obstacle.gameObject.AddComponent<tk2dSprite>();
		Stage(room.v_PrefabManager, room.v_Lootscreen, room.v_DeathAnimation);
	}

	/// <summary>What a fight's stage holds: the effect's burst, the death animation's sprites, the potion texts under their panel, heroes with sprite, poses, behaviours and shadow.</summary>
	static void Stage(PrefabManager prefabs, LootScreen loot, DeathAnimation death) {
		// The effect prefab was taken out of Engine.Objects by Make, so its PixelEffect serves
		// only as a template.
		prefabs.v_Prefab_Effect.AddComponent<PixelEffect>();
		foreach (Animation2D a in new[] { death.v_Reaper, death.v_Ray, death.v_Soul })
			a.gameObject.AddComponent<tk2dSprite>();
		// Sizes gives two potion texts, and both go under the potion panel.
		foreach (tk2dTextMesh t in loot.v_Textmeshs_Potions)
			t.transform.parent = loot.v_Potions.transform;
		foreach (CharacterHero h in ScreenBase.Heroes) {
			h.gameObject.AddComponent<tk2dSprite>();
			h.gameObject.AddComponent<Animation2D>();
			h.gameObject.AddComponent<BehaviorMove>();
			h.gameObject.AddComponent<BehaviorAnimation>();
			// BehaviorDamage is filled at depth 1, so its fields get objects two levels deep.
			Fill(h.gameObject.AddComponent<BehaviorDamage>(), 1);
			// Each hero's shadow is made from the shadow prefab.
			Shadow.CreateForSprite(prefabs.v_Prefab_Shadow, h);
		}
	}

	/// <summary>The command menu's choice (hero slot, item slot, target slot), made once the menu is up; lost when the battle ends first.</summary>
	public static void Use(int hero, int item, int target) {
		BattleLogic battle = ScreenBase.Current as BattleLogic;
		while (battle && Application.RequestedLevel < 0 && battle.CurrentState() != BattleGUI.BattleState.COMMAND && battle.CurrentState() < BattleGUI.BattleState.VICTORY) Engine.Frame(1f / 30);
		if (battle && battle.CurrentState() == BattleGUI.BattleState.COMMAND) battle.v_BattleGUI.Command(hero, item, target);
		else Console.WriteLine(battle ? "no command menu" : "no battle");
	}

	/// <summary>A 2×2 map in chunks of one row: tiles 0,1 below, 1 and an empty one above; sprite i on material i.</summary>
	static void TileMap() {
		tk2dTileMap map = new GameObject("TileMap").AddComponent<tk2dTileMap>();
		map.SpriteCollectionInst = new tk2dSpriteCollectionData { spriteDefinitions = new[] { Quad(0), Quad(1) }, materials = new[] { new Material(), new Material() } };
		map.data = new tk2dTileMapData { Layers = new[] { new LayerInfo() }, tilePrefabs = new GameObject[2] };
		// A partition of two tiles across and one down splits the 2×2 map into chunk (0,0) for the
		// lower row and chunk (0,1) for the upper row.
		map.partitionSizeX = 2;
		map.partitionSizeY = 1;
		map.Layers = new[] { new Layer(2, 2, 2, 1) };
		map.ColorChannel = new ColorChannel(1, 2);
		// The ids run left to right, and -1 leaves a cell empty.
		map.Layers[0].GetChunk(0, 0).spriteIds = new[] { 0, 1 };
		map.Layers[0].GetChunk(0, 1).spriteIds = new[] { 1, -1 };
		map.ForceBuild();
		for (int y = 0; y < 2; y++) {
			// After ForceBuild each chunk holds its own mesh, and its vertex, colour and
			// per-submesh triangle-index counts are printed.
			Mesh mesh = map.Layers[0].GetChunk(0, y).mesh;
			string[] tris = new string[mesh.subMeshCount];
			for (int i = 0; i < tris.Length; i++) tris[i] = mesh.GetTriangles(i).Length.ToString();
			Console.WriteLine($"chunk 0,{y}: {mesh.vertices.Length} vertices, {mesh.colors.Length} colours, triangle indices per submesh {string.Join(" + ", tris)}");
		}
	}

	/// <summary>
	/// A unit square centred on the origin, with UVs over the whole texture; material picks the
	/// collection's material.
	/// </summary>
	internal static tk2dSpriteDefinition Quad(int material) => new tk2dSpriteDefinition {
		positions = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) },
		uvs = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) },
		indices = new[] { 0, 2, 3, 0, 3, 1 },
		materialId = material,
		untrimmedBoundsData = new[] { Vector3.zero, Vector3.one },
	};
}
