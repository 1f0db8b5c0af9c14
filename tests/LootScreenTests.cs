/*
 * Runs the loot screen of a built Battle scene. Screen sets an encounter, builds the scene and
 * returns its loot screen. Each test creates loot, calls Activate, steps the engine, and compares
 * the screen's texts with what the run actually received.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LootScreenTests {
	/// <summary>The loot screen of a battle the start builds, started with the run's three heroes.</summary>
	static LootScreen Screen(SaveData run) {
		// The encounter must be set before the build, which reads it.
		run.ActiveBattle = ElementCalculator.CreateEncounter(Characters.NpcKind.Bandit);
		Scenes.Build("Battle");
		return ((BattleLogic)ScreenBase.Current).v_BattleGUI.v_Lootscreen;
	}

	static int Counted(tk2dTextMesh t) {
		// Drops the first two characters and the thousands commas before parsing; a number part of
		// 1,250 gives 1250.
		return int.Parse(t.text.Substring(2).Replace(",", ""));
	}

	[Fact]
	public void FightLootCreditsWhatTheScreenCountsToAndStaysFinished() {
		World.Start();
		SaveData run = World.NewRun();
		// A potion with count 0 gives the bag a single ItemPotion, whose count is later compared
		// with the first potion label.
		run.Items.Add(new ItemPotion(ItemPotion.PotionKind.Small, 0));
		int gold = run.GetGold(), bag = run.Items.Count;
		LootScreen screen = Screen(run);
		DropTable drops = new DropTable();
		// One group is added to the drop table before loot is created from it.
		drops.groups.Add(1);

		screen.CreateLoot(LootScreen.LootType.Normal, drops);
		// Dropped items are counted before Activate, as objects with an Item component parented to
		// the screen.
		int dropped = Engine.Objects.Count(o => o.GetComponent<Item>() && o.transform.parent == screen.transform);
		screen.Activate();
		// Steps at most 1800 frames, 60 s, waiting for the screen to allow leaving.
		for (int n = 0; n < 1800 && !screen.CanLeave(); n++) Engine.Frame(1f / 30);

		Assert.True(screen.CanLeave() && screen.IsOnScreen() && screen.gameObject.activeSelf);
		Assert.Equal(Counted(screen.v_TextmeshEXP), run.Heroes[0].Experience);
		Assert.True(Counted(screen.v_TextmeshGold) > 0);
		Assert.Equal(gold + Counted(screen.v_TextmeshGold), run.GetGold());
		Assert.Equal(bag + dropped, run.Items.Count);
		Assert.Equal(int.Parse(screen.v_Textmeshs_Potions[0].text), run.Items.OfType<ItemPotion>().Single().Count);
		// The three hero objects end at x 220, 160 and 100.
		Assert.Equal(new[] { 220f, 160f, 100f }, Engine.Objects.Where(o => o.name.StartsWith("Hero_")).Select(o => o.transform.position.x));
	}

	[Fact]
	public void ShopLootCreditsOnlyItemsAndASkipFadesItOutEarly() {
		World.Start();
		SaveData run = World.NewRun();
		int gold = run.GetGold(), bag = run.Items.Count;
		LootScreen screen = Screen(run);

		// A chest built from an empty EncounterData yields no loot and returns false.
		Assert.False(screen.CreateLootDungeonChest(new EncounterData()));
		screen.CreateShopLoot(new List<string> { "Weapon_Bow", "Trinket_Ring" });
		screen.Activate(false);
		Engine.Run(5f);
		Assert.NotEqual("", screen.v_TextmeshItemName.text);
		// After a skip and 1.7 s the screen is hidden and inactive but can be left. The bag gains
		// the two shop items; gold and experience are untouched.
		screen.EventSkipLoot();
		Engine.Run(1.7f);

		Assert.True(screen.CanLeave());
		Assert.False(screen.IsOnScreen() || screen.gameObject.activeSelf);
		Assert.Equal(bag + 2, run.Items.Count);
		Assert.Equal(gold, run.GetGold());
		Assert.Equal(0, run.Heroes[0].Experience);
	}

	[Fact]
	public void ChestAndShopLootAfterAFightWithPotionsShowNoPotions() {
		World.Start();
		LootScreen screen = Screen(World.NewRun());
		// Normal loot with a null drop table, then a chest, hides the potion panel.
		screen.CreateLoot(LootScreen.LootType.Normal, null);
		Assert.False(screen.CreateLootDungeonChest(new EncounterData()));
		screen.Activate(false);
		Engine.Run(4.5f);
		Assert.False(screen.v_Potions.activeSelf);
		Engine.Run(2f);

		// Normal loot followed by shop loot with an empty name list also hides the potion panel.
		screen.CreateLoot(LootScreen.LootType.Normal, null);
		screen.CreateShopLoot(new List<string>());
		screen.Activate(false);
		Engine.Run(1.5f);
		Assert.False(screen.v_Potions.activeSelf);
	}
}
