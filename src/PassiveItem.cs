/// <summary>A passive item (body, head or trinket) in the bag or on offer.</summary>
public class PassiveItem : InventoryItem {
	public PassiveCatalog.eItemPassiveClasses ItemClass;
	public float Multiplier;
	eElements m_Element;
	Quality m_Quality;

	public PassiveItem(PassiveCatalog.eItemPassiveClasses itemClass, float multiplier) {
		ItemClass = itemClass;
		Multiplier = multiplier;
	}

	/// <summary>
	/// Uniqueness depends only on the item class, not on multiplier, quality or element.
	/// </summary>
	public override bool IsUnique() {
		return PassiveCatalog.IsUnique(ItemClass);
	}

	public void SetQuality(Quality quality) {
		m_Quality = quality;
	}

	public void SetElement(eElements element) {
		m_Element = element;
	}

	/// <summary>
	/// After the base block the fields go class, multiplier, quality, element; a reader must take
	/// them in that order.
	/// </summary>
	public override void Save(BattleWriter w) {
		base.Save(w);
		w.Write(ItemClass);
		w.Write(Multiplier);
		w.Write(m_Quality);
		w.Write(m_Element);
	}
}
