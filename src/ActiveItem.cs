/// <summary>An active item in the bag or on offer: class, strength, look, quality and rolled level.</summary>
public class ActiveItem : InventoryItem {
	public ActiveItemCatalog.eItemActiveClasses ItemClass;
	public float Multiplier;
	public ItemActive.eItemActiveGraphicalLevels GraphicalLevel;
	public int Level;
	public bool UseMaterial;
	public eElements Element;
	/// <summary>
	/// Not set by the constructor, so it stays at its default until SetQuality.
	/// </summary>
	Quality m_Quality;

	public ActiveItem(ActiveItemCatalog.eItemActiveClasses itemClass, float multiplier, ItemActive.eItemActiveGraphicalLevels graphicalLevel) {
		ItemClass = itemClass;
		Multiplier = multiplier;
		GraphicalLevel = graphicalLevel;
	}

	/// <summary>
	/// Unique when the class name's prefix is Unique, as ActiveItemCatalog parses it.
	/// </summary>
	public override bool IsUnique() {
		return ActiveItemCatalog.GetActiveType(ItemClass) == eItemActiveTypes.Unique;
	}

	public Quality GetQuality() {
		return m_Quality;
	}

	public void SetQuality(Quality quality) {
		m_Quality = quality;
	}

	public ItemData GetData() {
		return ItemTable.GetData(ItemClass);
	}

	/// <summary>
	/// Level, material and element are set together, separately from the constructor.
	/// </summary>
	public void SetLevel(int level, bool useMaterial, eElements element) {
		Level = level;
		UseMaterial = useMaterial;
		Element = element;
	}

	/// <summary>
	/// Fields follow the base data in a fixed order, and a reader must take them back in the same
	/// order.
	/// </summary>
	public override void Save(BattleWriter w) {
		base.Save(w);
		w.Write(ItemClass);
		w.Write(Multiplier);
		w.Write(GraphicalLevel);
		w.Write(m_Quality);
		w.Write(Level);
		w.Write(UseMaterial);
		w.Write(Element);
	}
}
