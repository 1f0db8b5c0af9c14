using UnityEngine;
using Extensions;

/// <summary>A loot item on the loot screen: an icon sprite for an inventory item.</summary>
public class Item : MonoBehaviour {
	public enum eItemPossessionStates { OwnedByPlayer, OwnedByShop }

	InventoryItem m_Source;

	public static Item FromActive(ActiveItem item) {
		return Create(item, item.ItemClass.ToString());
	}

	public static Item FromPassive(PassiveItem item) {
		return Create(item, item.ItemClass.ToString());
	}

	static Item Create(InventoryItem source, string itemClass) {
		GameObject go = new GameObject("Item_" + itemClass);
		go.AddComponent<tk2dSprite>().SetSprite("Item_" + itemClass);
		Item item = go.AddComponent<Item>();
		item.m_Source = source;
		return item;
	}

	/// <summary>An active item is named by its rolled level, a passive by its catalog text.</summary>
	public string DisplayName() {
		ActiveItem active = m_Source.Active;
		return active != null ? active.GetData().Levels[active.Level] : PassiveCatalog.GetPassive(m_Source.Passive.ItemClass).Description;
	}

	public bool IsUniqueItem() {
		return m_Source.IsUnique();
	}

	public void Reset() {
		this.SmartPosition(0f, 0f, 0f);
	}
}
