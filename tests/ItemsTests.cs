/*
 * Tests item creation: loot rolls, the shop's stock, and items created by name. Each test first
 * makes a run with World.NewRun; the asserts expect created items to land in run.Items and be
 * counted in NormalCount or UniqueCount, while shop stock stays in ShopConsumables and
 * ShopEquipment with the OwnedByShop state.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ItemsTests {
	[Fact]
	public void BossLootGoesIntoTheBagAndIsCounted() {
		World.Start();
		SaveData run = World.NewRun();
		run.ActiveBattle = ElementCalculator.CreateEncounter(Characters.NpcKind.Golem);
		List<Item> items = new List<Item>();
		// Ten boss rolls append to the same list.
		for (int i = 0; i < 10; i++) ItemGenerator.RollLoot(ref items, LootScreen.LootType.Boss);

		Assert.NotEmpty(items);
		// Every rolled item also appears in the bag and in exactly one of the two counts.
		Assert.Equal(items.Count, run.Items.Count);
		Assert.Equal(items.Count, run.NormalCount + run.UniqueCount);
		Assert.All(items, i => Assert.False(string.IsNullOrEmpty(i.DisplayName())));
	}

	[Fact]
	public void TheShopStocksPrayersSpellsOfEachElementAndArmourAheadOfWeapons() {
		World.Start();
		SaveData run = World.NewRun();
		// A bow is put in the bag before the shop is filled; the last assert checks it is still
		// owned by the player.
		run.Items.Add(ItemGenerator.CreateActiveItem(ActiveItemCatalog.eItemActiveClasses.Weapon_Bow));
		ItemGenerator.InitializeShop();

		List<ActiveItem> consumables = run.ShopConsumables.Select(i => i.Active).ToList();
		// The first two consumables are prayers of two different item classes.
		Assert.Equal(2, consumables.Take(2).Where(a => ActiveItemCatalog.GetActiveType(a.ItemClass) == eItemActiveTypes.Prayer).Select(a => a.ItemClass).Distinct().Count());
		// After the prayers come spells, one per element, in exactly this order.
		Assert.Equal(new[] { eElements.Neutral, eElements.Phoenix, eElements.Griffon, eElements.Wyrm, eElements.Leviathan }, consumables.Skip(2).Select(a => ActiveItemCatalog.GetElement(a.ItemClass)));
		Assert.All(consumables.Skip(2), a => Assert.Equal(eItemActiveTypes.Spell, ActiveItemCatalog.GetActiveType(a.ItemClass)));
		List<InventoryItem> stock = run.ShopEquipment;
		// The first six equipment slots hold three head pieces, then three body pieces, none of
		// them unique.
		Assert.Equal(new[] { eItemPassiveTypes.Head, eItemPassiveTypes.Head, eItemPassiveTypes.Head, eItemPassiveTypes.Body, eItemPassiveTypes.Body, eItemPassiveTypes.Body }, stock.Take(6).Select(i => PassiveCatalog.GetPassiveType(i.Passive.ItemClass)));
		Assert.All(stock.Take(6), i => Assert.False(i.IsUnique()));
		// After the armour, the number of actives equals the number of weapon classes.
		Assert.Equal(ActiveItemCatalog.GetClassesOfType(eItemActiveTypes.Weapon).Count, stock.Skip(6).Count(i => i.Active != null));
		Assert.All(run.ShopConsumables.Concat(stock), i => Assert.Equal(Item.eItemPossessionStates.OwnedByShop, i.PossessionState));
		Assert.All(run.Items.Concat(run.Heroes.Select(h => h.EquippedActives[0])), i => Assert.Equal(Item.eItemPossessionStates.OwnedByPlayer, i.PossessionState));
	}

	[Fact]
	public void ItemsByNameAreCountedAsUniqueOrNormal() {
		World.Start();
		SaveData run = World.NewRun();
		// Difficulty is set and derived stats are updated before creation; the unique fist's
		// Multiplier must then equal GameBalance.Health.
		run.Difficulty = DifficultyLevel.Slot2;
		GameBalance.UpdateDerivedStats();
		Item fist = ItemGenerator.CreateItemByName("Unique_Fist");
		// The bow comes from the shop source, yet it is still counted as normal in the run.
		Item bow = ItemGenerator.CreateItemByName("Weapon_Bow", ItemGenerator.ItemSource.Shop);
		Item ring = ItemGenerator.CreateItemByName("Trinket_Ring");

		Assert.True(fist.IsUniqueItem());
		Assert.False(bow.IsUniqueItem() || ring.IsUniqueItem());
		Assert.Equal(1, run.UniqueCount);
		Assert.Equal(2, run.NormalCount);
		Assert.Equal(GameBalance.Health, run.Items.Single(i => i.IsUnique()).Active.Multiplier);
		Assert.Contains(bow.DisplayName(), new[] { "Short Bow", "Long Bow" });
		// The ring's display name is its passive's Description.
		Assert.Equal(PassiveCatalog.GetPassive(PassiveCatalog.eItemPassiveClasses.Trinket_Ring).Description, ring.DisplayName());
	}
}
