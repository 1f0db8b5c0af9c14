/*
 * Builds active and passive items, adds them to the player's inventory, and stocks the shop, with
 * all results kept in ElementCalculator.PlayerInventory. Every item is built by one of two factory
 * families. CreateActiveItem and CreatePassiveItem scale GameBalance.Health by a multiplier and
 * apply modifiers, while the Owned and Unique variants skip or change those steps. RollLoot asks
 * the encounter's ItemRoller which types to make, and PickRandomActive and PickRandomPassive turn
 * a type into a concrete class. InitializeShop fills the shop lists and then marks which items
 * belong to the shop and which to the player.
 */
using UnityEngine;
using System.Collections.Generic;


public static class ItemGenerator
{
	/// <summary>
	/// Items per loot iteration, indexed by (int)LootType, so the loot types must map into 0..2.
	/// RollLoot sets all three entries before it reads any of them.
	/// </summary>
	private static int[] lootCounts = new int[] { -1, -1, -1 };
	/// <summary>
	/// Scales the Health value of each shop item, so a Health of 100 becomes 110.
	/// </summary>
	private static readonly float shopQualityMultiplier = 1.1f;
	public static readonly float DropChance = 0.15f;
	
//// Statics ////
	
	//// Inventory Functions ////

	static ItemActive.eItemActiveGraphicalLevels GetGraphicalLevel()
	{
		// Upgrade levels 0–1 give Weak, 2–4 give Medium and 5 or more give Strong, so a level of 3
		// returns Medium.
		int upgradeLevel = ElementCalculator.GetUpgradeLevel();
		if (upgradeLevel >= 5)
			return ItemActive.eItemActiveGraphicalLevels.Strong;
		if (upgradeLevel >= 2)
			return ItemActive.eItemActiveGraphicalLevels.Medium;

		return ItemActive.eItemActiveGraphicalLevels.Weak;
	}

	public static void AddToInventory(InventoryItem item)
	{
		// UniqueCount and NormalCount only stay in step with Items when items are added through
		// this method.
		ElementCalculator.PlayerInventory.Items.Add(item);

		if (item.IsUnique())
			ElementCalculator.PlayerInventory.UniqueCount++;
		else
			ElementCalculator.PlayerInventory.NormalCount++;
	}

	/// <summary> Generate items differently depending on loot type </summary>
	public static void RollLoot(ref List<Item> items, LootScreen.LootType lootType)
	{
		// Normal loot keeps 1. Boss items are built on 1.4 × Health and Elite items on 0.5 ×
		// Health.
		float multiplier = 1;
		switch (lootType)
		{
		case LootScreen.LootType.Boss:
			multiplier = 1.4f;
			break;
		case LootScreen.LootType.Elite:
			multiplier = 0.5f;
			break;
		}

		ItemRoller roller = RollerFactory.CreateRoller(ElementCalculator.GetCurrentEncounter().RollerType);
		ItemGenerator.lootCounts[(int)LootScreen.LootType.Normal] = 2;
		ItemGenerator.lootCounts[(int)LootScreen.LootType.Boss] = 4;
		ItemGenerator.lootCounts[(int)LootScreen.LootType.Elite] = 2;

		// Each pass can add at most one active and one passive item, so Boss loot yields 0 to 8
		// items and Normal or Elite loot yields 0 to 4.
		for (int i = 0; i < ItemGenerator.lootCounts[(int)lootType];  i++)
		{
			// These values are reset on every pass, so one roll's choices never carry into the
			// next roll.
			eItemActiveTypes type = eItemActiveTypes.Weapon;
			eElements element = eElements.Neutral;
			bool useMaterial = false;
			
			bool rolled = roller.RollActive(ref type, ref element, ref useMaterial);
			if (rolled)
			{
				AddToInventory(PickRandomActive(type, ItemSource.Loot, element, useMaterial, multiplier, null));
				// Last() fetches the item that AddToInventory just appended, which depends on
				// Items.Add putting it at the end.
				items.Add(Item.FromActive(Extensions.ListExtensions.Last(ElementCalculator.PlayerInventory.Items).Active));
			}

			eItemPassiveTypes passiveType = eItemPassiveTypes.Body;
			// The element here is the one RollActive left, so the passive roll starts from the
			// active roll's element.
			rolled = roller.RollPassive(ref passiveType, ref element);
			if (rolled)
			{
				AddToInventory(ItemGenerator.PickRandomPassive(passiveType, ItemSource.Loot, element, multiplier, null));
				items.Add(Item.FromPassive(Extensions.ListExtensions.Last(ElementCalculator.PlayerInventory.Items).Passive));
			}
		}
	}

	public static void AddSpellsAndPrayers()
	{
		// Each spell and prayer class is added as many times as copies says, so once.
		int copies = 1;

		for (int i = 0; i < (int)ActiveItemCatalog.eItemActiveClasses.COUNT; i++)
		{
			if (ActiveItemCatalog.GetActiveType((ActiveItemCatalog.eItemActiveClasses)i) == eItemActiveTypes.Spell
				|| ActiveItemCatalog.GetActiveType((ActiveItemCatalog.eItemActiveClasses)i) == eItemActiveTypes.Prayer)
			{
				for (int j = 0; j < copies; j++)
				{
					// The defaults give a Loot item that is Neutral, has no material and uses a
					// multiplier of 1.
					AddToInventory(CreateActiveItem((ActiveItemCatalog.eItemActiveClasses)i));
				}
			}
		}
	}
	
	public static void AddUniqueItems()
	{
		for (int i = 0; i < (int)ActiveItemCatalog.eItemActiveClasses.COUNT; i++)
		{
			ActiveItemCatalog.eItemActiveClasses eItemActiveClasses = (ActiveItemCatalog.eItemActiveClasses)i;
			// Unique classes go through CreateUniqueActive, so they get no modifiers. Unique_Fist
			// and Unique_BreakStunned are left out.
			if (ActiveItemCatalog.GetActiveType(eItemActiveClasses) == eItemActiveTypes.Unique && eItemActiveClasses != ActiveItemCatalog.eItemActiveClasses.Unique_Fist &&
				eItemActiveClasses != ActiveItemCatalog.eItemActiveClasses.Unique_BreakStunned)
			{
				AddToInventory(CreateUniqueActive(eItemActiveClasses));
			}
		}
	}

	
	public static void AddAllPassives()
	{
		for (int i = 0; i < (int)PassiveCatalog.eItemPassiveClasses.COUNT; i++)
		{
			// Unique passive classes are included. CreatePassiveItem applies no modifiers to them.
			AddToInventory(CreatePassiveItem((PassiveCatalog.eItemPassiveClasses)i));
		}
	}
	
	public static void AddNonSkillActives()
	{
		for (int i = 0; i < (int)ActiveItemCatalog.eItemActiveClasses.COUNT; i++)
		{
			ActiveItemCatalog.eItemActiveClasses eItemActiveClasses = (ActiveItemCatalog.eItemActiveClasses)i;
			// Unique actives are included here and are built with modifiers through
			// CreateActiveItem, unlike in AddUniqueItems.
			if ((ActiveItemCatalog.GetActiveType(eItemActiveClasses) != eItemActiveTypes.Skill))
			{
				AddToInventory(CreateActiveItem(eItemActiveClasses));
			}
		}
	}

//// Special Functions ////
	
	public static bool IsItemClassName(string name)
	{
		// The match is exact and case-sensitive against enum names. COUNT itself never matches,
		// because both loops stop below it.
		for (int i = 0; i < (int)ActiveItemCatalog.eItemActiveClasses.COUNT; i++)
		{
			if (name == ((ActiveItemCatalog.eItemActiveClasses)i).ToString())
			{
				return true;
			}
		}
		
		for (int i = 0; i < (int)PassiveCatalog.eItemPassiveClasses.COUNT; i++)
		{
			if (name == ((PassiveCatalog.eItemPassiveClasses)i).ToString())
			{
				return true;
			}
		}
		
		return false;
	}

	//turn string into item
	/// <summary>
	/// Factory Method
	/// </summary>
	public static Item CreateItemByName(string name, ItemGenerator.ItemSource source = ItemGenerator.ItemSource.Loot, float multiplier = 1f)
	{
		//loop through item active class and compare
		for (int i = 0; i < (int)ActiveItemCatalog.eItemActiveClasses.COUNT; i++)
		{
			if (name == ((ActiveItemCatalog.eItemActiveClasses)i).ToString())
			{
				// The active type is taken from the text before the first underscore, so
				// "Unique_Fist" parses as Unique. Every active class name must begin with a valid
				// eItemActiveTypes name.
				eItemActiveTypes eItemActiveTypes = MathUtil.ParseEnum<eItemActiveTypes>(name.Split(new char[] { '_' })[0]);
				ActiveItemCatalog.eItemActiveClasses eItemActiveClasses = MathUtil.ParseEnum<ActiveItemCatalog.eItemActiveClasses>(name);
				ActiveItem activeItem = null;

				switch (eItemActiveTypes)
				{
				case eItemActiveTypes.Unique:
					activeItem = CreateUniqueActive(eItemActiveClasses, multiplier);
					break;
				default:
					activeItem = ItemGenerator.CreateActiveItem(eItemActiveClasses, source, eElements.Neutral, false, multiplier);
					break;
				}
				
				AddToInventory(activeItem);
				return Item.FromActive(activeItem);
			}
		}

		// A name that matches no active class is treated as a passive class name.
		PassiveCatalog.eItemPassiveClasses passiveClass = MathUtil.ParseEnum<PassiveCatalog.eItemPassiveClasses>(name);
		PassiveItem passiveItem = ItemGenerator.CreatePassiveItem(passiveClass, source, eElements.Neutral, multiplier);
		ItemGenerator.AddToInventory(passiveItem);
		return Item.FromPassive(passiveItem);
	}

	private static ActiveItem PickRandomActive(eItemActiveTypes type, ItemSource source = ItemSource.Loot, eElements element = eElements.Neutral, bool useMaterial = false, float multiplier = 1f, List<InventoryItem> existingItems = null)
	{
		// These find the lowest and highest catalog index of the requested type. The draw below
		// covers every index between them, so classes of one type are expected to sit next to each
		// other.
		int first = 99999;
		int last = -1;
		for (int i = 0; i < (int)ActiveItemCatalog.eItemActiveClasses.COUNT; i++)
		{
			if (ActiveItemCatalog.GetActiveType((ActiveItemCatalog.eItemActiveClasses)i) == type)
			{
				if (i < first)
				{
					first = i;
				}
				if (i > last)
				{
					last = i;
				}
			}
		}


		ActiveItemCatalog.eItemActiveClasses eItemActiveClasses = ActiveItemCatalog.eItemActiveClasses.COUNT;
		//prevent same spell from spawning twice
		bool accepted = false;
		while (!accepted)
		{
			// Range is given floats and the result is truncated, so the upper bound is last + 1 to
			// keep the last class reachable; for classes 10..14 it draws from 10 up to 15 and
			// truncates to 10..14.
			eItemActiveClasses = (ActiveItemCatalog.eItemActiveClasses)(int)RandomSource.Range(first, last + 1);
			if (type == eItemActiveTypes.Spell)
			{
				// A spell is accepted only when its element equals the requested one, so the loop
				// ends only if some spell of this type has that element.
				accepted = ActiveItemCatalog.GetElement(eItemActiveClasses) == element;
			}
			else
			{
				accepted = true;
			}

			//check against other items
			if (existingItems != null)
			{
				foreach (InventoryItem item in existingItems)
				{
					// Any class already present in existingItems is rejected and redrawn. This
					// keeps the shop's two prayers different from each other.
					if (item.Active != null && item.Active.ItemClass == eItemActiveClasses)
					{
						accepted = false;
						break;
					}
				}
			}
		}

		return ItemGenerator.CreateActiveItem(eItemActiveClasses, source, element, useMaterial, multiplier);
	}
	
//// Factory Methods ////
	
	public static ActiveItem CreateActiveItem(ActiveItemCatalog.eItemActiveClasses itemClass, ItemSource source = ItemSource.Loot, eElements element = eElements.Neutral, bool useMaterial = false, float multiplier = 1f)
	{
		ActiveItem activeItem = new ActiveItem(itemClass, GameBalance.Health * multiplier, ItemGenerator.GetGraphicalLevel());
		// The false flag separates freshly generated items from owned ones, which pass true in
		// CreateOwnedActive.
		ItemModifiers.ApplyActiveModifiers(activeItem, source, false);

		// Only items left at Quality0 after the modifiers get a random level. Element and
		// useMaterial take effect only through this path.
		if (activeItem.GetQuality() == Quality.Quality0)
		{
			int level = Extensions.ListExtensions.RandomIndex<string>(activeItem.GetData().Levels);
			activeItem.SetLevel(level, useMaterial, element);
		}

		return activeItem;
	}

	public static ActiveItem CreateOwnedActive(ActiveItemCatalog.eItemActiveClasses itemClass)
	{
		// Uses unscaled Health and takes no random level.
		ActiveItem activeItem = new ActiveItem(itemClass, GameBalance.Health, ItemGenerator.GetGraphicalLevel());

		ItemModifiers.ApplyActiveModifiers(activeItem, ItemSource.Loot, true);

		return activeItem;
	}
	
	public static ActiveItem CreateUniqueActive(ActiveItemCatalog.eItemActiveClasses itemClass, float multiplier = 1f)
	{
		// The value is Health scaled like every other item's, but no modifiers are applied.
		return new ActiveItem(itemClass, GameBalance.Health * multiplier, ItemActive.eItemActiveGraphicalLevels.Weak);
	}
	
	public static PassiveItem PickRandomPassive(eItemPassiveTypes type, ItemSource source = ItemSource.Loot, eElements element = eElements.Neutral, float multiplier = 1f, List<InventoryItem> existingItems = null)
	{
		int first = 99999;
		int last = -1;
		for (int i = 0; i < (int)PassiveCatalog.eItemPassiveClasses.COUNT; i++)
		{
			if (PassiveCatalog.GetPassiveType((PassiveCatalog.eItemPassiveClasses)i) == type)
			{
				if (i < first)
				{
					first = i;
				}
				if (i > last)
				{
					last = i;
				}
			}
		}

		PassiveCatalog.eItemPassiveClasses eItemPassiveClasses = PassiveCatalog.eItemPassiveClasses.COUNT;
		bool accepted = false;
		while (!accepted)
		{
			// Same truncating draw as in PickRandomActive, so last + 1 keeps the last class
			// reachable.
			eItemPassiveClasses = (PassiveCatalog.eItemPassiveClasses)(int)RandomSource.Range(first, last + 1);
			// Unique passive classes are always redrawn, so the type must have at least one
			// non-unique class.
			accepted = !PassiveCatalog.IsUnique(eItemPassiveClasses);

			//check against other items
			if (existingItems != null)
			{
				foreach (InventoryItem item in existingItems)
				{
					if (item.Passive != null && item.Passive.ItemClass == eItemPassiveClasses)
					{
						accepted = false;
						break;
					}
				}
			}
		}

		return ItemGenerator.CreatePassiveItem(eItemPassiveClasses, source, element, multiplier);
	}

	public static PassiveItem CreatePassiveItem(PassiveCatalog.eItemPassiveClasses itemClass, ItemSource source = ItemSource.Loot, eElements element = eElements.Neutral, float multiplier = 1f)
	{
		PassiveItem passiveItem = new PassiveItem(itemClass, GameBalance.Health * multiplier);

		// Unique passives get no modifiers. Their value is still the scaled Health.
		if (passiveItem.IsUnique() == false)
			ItemModifiers.ApplyPassiveModifiers(passiveItem, element, source, false);


		return passiveItem;
	}
	
	public static PassiveItem CreateOwnedPassive(PassiveCatalog.eItemPassiveClasses itemClass)
	{
		PassiveItem passiveItem = new PassiveItem(itemClass, GameBalance.Health);

		ItemModifiers.ApplyPassiveModifiers(passiveItem, eElements.Neutral, ItemSource.Loot, true);
		
		return passiveItem;
	}
	
//// Shop ////
	
	public static void InitializeShop()
	{
		// Runs before any item is built, because every factory below reads GameBalance.Health.
		GameBalance.UpdateDerivedStats();
		
		ElementCalculator.PlayerInventory.ShopConsumables = new List<InventoryItem>();
		// Each pick passes ShopConsumables as the list to avoid, so no class repeats among the
		// seven consumables. These are two prayers and five spells, one per element listed.
		ElementCalculator.PlayerInventory.ShopConsumables.Add(PickRandomActive(eItemActiveTypes.Prayer, ItemSource.Shop, eElements.Neutral, false, shopQualityMultiplier, ElementCalculator.PlayerInventory.ShopConsumables));
		ElementCalculator.PlayerInventory.ShopConsumables.Add(PickRandomActive(eItemActiveTypes.Prayer, ItemSource.Shop, eElements.Neutral, false, shopQualityMultiplier, ElementCalculator.PlayerInventory.ShopConsumables));
		ElementCalculator.PlayerInventory.ShopConsumables.Add(PickRandomActive(eItemActiveTypes.Spell, ItemSource.Shop, eElements.Neutral, false, shopQualityMultiplier, ElementCalculator.PlayerInventory.ShopConsumables));
		ElementCalculator.PlayerInventory.ShopConsumables.Add(PickRandomActive(eItemActiveTypes.Spell, ItemSource.Shop, eElements.Phoenix, false, shopQualityMultiplier, ElementCalculator.PlayerInventory.ShopConsumables));
		ElementCalculator.PlayerInventory.ShopConsumables.Add(PickRandomActive(eItemActiveTypes.Spell, ItemSource.Shop, eElements.Griffon, false, shopQualityMultiplier, ElementCalculator.PlayerInventory.ShopConsumables));
		ElementCalculator.PlayerInventory.ShopConsumables.Add(PickRandomActive(eItemActiveTypes.Spell, ItemSource.Shop, eElements.Wyrm, false, shopQualityMultiplier, ElementCalculator.PlayerInventory.ShopConsumables));
		ElementCalculator.PlayerInventory.ShopConsumables.Add(PickRandomActive(eItemActiveTypes.Spell, ItemSource.Shop, eElements.Leviathan, false, shopQualityMultiplier, ElementCalculator.PlayerInventory.ShopConsumables));

		float materialChance = 0.3f;
		// The weights sum to 100, so index 0 is chosen 52% of the time and each other index 12%.
		// The chosen index is cast directly to eElements.
		int[] elementWeights = new int[5]
		{
			52,
			12,
			12,
			12,
			12,
		};
		ElementCalculator.PlayerInventory.ShopEquipment = new List<InventoryItem>();
		// Each weapon class gives exactly one shop item, with a 30% chance of using material.
		foreach (ActiveItemCatalog.eItemActiveClasses eItemActiveClasses in ActiveItemCatalog.GetClassesOfType(eItemActiveTypes.Weapon))
		{
			bool useMaterial = RandomSource.Chance(materialChance);
			eElements element = (eElements)RandomSource.WeightedIndex(elementWeights);
			ElementCalculator.PlayerInventory.ShopEquipment.Add(CreateActiveItem(eItemActiveClasses, ItemSource.Shop, element, useMaterial, shopQualityMultiplier));
		}

		// The shuffle happens before the passives are inserted, so only the weapon order is
		// randomized.
		Extensions.ListExtensions.Shuffle<InventoryItem>(ElementCalculator.PlayerInventory.ShopEquipment);

		for (int i=0; i<3; i++)
		{
			// Each insert goes at the front, so the finished list holds the three Head items, then
			// the three Body items, then the shuffled weapons. Passing ShopEquipment prevents
			// duplicate passive classes.
			ElementCalculator.PlayerInventory.ShopEquipment.Insert(0, ItemGenerator.PickRandomPassive(eItemPassiveTypes.Body, ItemSource.Shop, eElements.Neutral, shopQualityMultiplier, ElementCalculator.PlayerInventory.ShopEquipment));
		}
		for (int i=0; i<3; i++)
		{
			ElementCalculator.PlayerInventory.ShopEquipment.Insert(0, ItemGenerator.PickRandomPassive(eItemPassiveTypes.Head, ItemSource.Shop, eElements.Neutral, shopQualityMultiplier, ElementCalculator.PlayerInventory.ShopEquipment));
		}

		foreach (InventoryItem item in ElementCalculator.PlayerInventory.ShopConsumables)
		{
			item.PossessionState = Item.eItemPossessionStates.OwnedByShop;
		}
		foreach (InventoryItem item in ElementCalculator.PlayerInventory.ShopEquipment)
		{
			item.PossessionState = Item.eItemPossessionStates.OwnedByShop;
		}
		// Possession is set again on every shop build, so the player's items and the shop's items
		// are always marked apart.
		foreach (InventoryItem item in ElementCalculator.PlayerInventory.Items)
		{
			item.PossessionState = Item.eItemPossessionStates.OwnedByPlayer;
		}
		foreach (HeroStats hero in ElementCalculator.PlayerInventory.Heroes)
		{
			foreach (InventoryItem item in hero.EquippedActives)
			{
				// Equipment slots can be empty, and empty slots are skipped.
				if (item != null)
				{
					item.PossessionState = Item.eItemPossessionStates.OwnedByPlayer;
				}
			}
			foreach (InventoryItem item in hero.EquippedPassives)
			{
				if (item != null)
				{
					item.PossessionState = Item.eItemPossessionStates.OwnedByPlayer;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Passed into the modifier calls to tell them where an item came from.
	/// </summary>
	public enum ItemSource
	{
		Loot,
		Shop,
		Reward
	}
}
