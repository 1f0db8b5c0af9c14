using System.Collections.Generic;

/// <summary>Table data of one active item class: the names of its levels.</summary>
public class ItemData {

	public List<string>	Levels;
}
