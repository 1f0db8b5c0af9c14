using System.Collections.Generic;

/// <summary>A loot group: three gold values and the items it may drop.</summary>
public class ItemGroup {

	public int				firstValue;
	public int				secondValue;
	public int				thirdValue;
	public List<ItemEntry>	items = new List<ItemEntry>();

	public ItemGroup( DataReader reader ) {
		firstValue = reader.ReadInt();
		secondValue = reader.ReadInt();
		thirdValue = reader.ReadInt();
		int count = reader.ReadInt();
		for ( int i = 0; i < count; ++i ) {
			items.Add( new ItemEntry( reader.ReadInt(), reader.ReadString() ) );
		}
	}
}
