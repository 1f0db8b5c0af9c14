/// <summary>An item class name with its drop chance in percent.</summary>
public class ItemEntry {

	public int		chance;
	public string	itemName;

	public ItemEntry( int inChance, string inItemName ) {
		chance = inChance;
		itemName = inItemName;
	}
}
