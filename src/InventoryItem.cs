/// <summary>An item the party owns or a shop offers: active, passive or a potion stack.</summary>
public abstract class InventoryItem {
	public Item.eItemPossessionStates PossessionState;

	/// <summary>
	/// Each of these casts gives null unless the item is of that subclass, so a null check tells
	/// the kind.
	/// </summary>
	public ItemPotion Potion {
		get { return this as ItemPotion; }
	}

	public ActiveItem Active {
		get { return this as ActiveItem; }
	}

	public PassiveItem Passive {
		get { return this as PassiveItem; }
	}

	/// <summary>
	/// Anything neither Active nor Passive counts as a potion.
	/// </summary>
	public eItemTypes ItemType {
		get { return Active != null ? eItemTypes.Active : Passive != null ? eItemTypes.Passive : eItemTypes.Potion; }
	}

	public virtual bool IsUnique() {
		return false;
	}

	/// <summary>The item type, then the fields of its kind.</summary>
	public virtual void Save(BattleWriter w) {
		// Overrides must call this first, because Load reads the type before anything else and
		// dispatches on it.
		w.Write(ItemType);
	}

	/// <summary>
	/// Reads what Save wrote, in the same order. An active record is its class, a float, its
	/// graphical level, its quality, then a level, a flag and an element. Every type other than
	/// Active and Passive falls to the potion branch.
	/// </summary>
	public static InventoryItem Load(DataReader r) {
		switch (r.ReadEnum<eItemTypes>()) {
		case eItemTypes.Active:
			ActiveItem active = new ActiveItem(r.ReadEnum<ActiveItemCatalog.eItemActiveClasses>(), r.ReadSingle(), r.ReadEnum<ItemActive.eItemActiveGraphicalLevels>());
			active.SetQuality(r.ReadEnum<Quality>());
			active.SetLevel(r.ReadInt(), r.ReadBool(), r.ReadEnum<eElements>());
			return active;
		case eItemTypes.Passive:
			PassiveItem passive = new PassiveItem(r.ReadEnum<PassiveCatalog.eItemPassiveClasses>(), r.ReadSingle());
			passive.SetQuality(r.ReadEnum<Quality>());
			passive.SetElement(r.ReadEnum<eElements>());
			return passive;
		default:
			return new ItemPotion(r.ReadEnum<ItemPotion.PotionKind>(), r.ReadInt());
		}
	}
}
