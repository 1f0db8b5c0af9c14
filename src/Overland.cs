/// <summary>The world map: where the party is.</summary>
public class Overland {
	/// <summary>None, then one location per NameFormatter.eDungeons value (stored as a number).</summary>
	public enum MapLocation { None }

	public class Location {
		public string Name;
	}

	public Location GetCurrentLocation() {
		MapLocation at = ElementCalculator.PlayerInventory.CurrentLocation;
		Location location = new Location();
		location.Name = at == MapLocation.None ? string.Empty : NameFormatter.GetDungeonName((NameFormatter.eDungeons)(at - 1));
		return location;
	}
}
