using System.Collections.Generic;
using Extensions;

public class TreasureTable {

	public enum eTreasureTypes { STR, DEX, INT, FAI, COUNT }

	private static List<List<Treasure>>			mTreasures	= null;

	public static Treasure GetTreasure( eTreasureTypes inType, int inTier ) {
		// Tiers are 1-based, so tier 1 reads index 0. Throws if Load has not run or the tier was
		// never loaded for this type.
		return mTreasures[(int)inType][inTier-1];
	}
	
	//randomly selects from all treasures of a given type
	public static Treasure PickRandomTreasure( eTreasureTypes inType ) {
		return mTreasures[(int)inType].PickRandom();
	}
	
	//read in all treasure data
	public static void Load( DataReader reader ) {
		// Rebuilds every per-type list, so calling Load again drops all earlier treasures instead
		// of appending.
		mTreasures = new List<List<Treasure>>();
		for ( int i = 0; i < (int)eTreasureTypes.COUNT; ++i ) {
			mTreasures.Add ( new List<Treasure>() );
		}
		int count = reader.ReadInt();//total number
		for ( int i = 0; i < count; ++i ) {
			// Record order is type, tier, name, description, icon, success text, failure text. The
			// type must lie below COUNT or the list lookup throws.
			eTreasureTypes type = (eTreasureTypes)reader.ReadInt();//read type
			int tier = reader.ReadInt();
			Treasure item = new Treasure( type, tier );
			item.mName				= GameSettings.ReadString( reader );
			item.Description		= GameSettings.ReadString( reader );
			item.mIconFilename		= GameSettings.ReadString( reader );
			item.SuccessText		= GameSettings.ReadString( reader );
			item.FailureText		= GameSettings.ReadString( reader );
			// Items are appended in file order and the tier is not used as an index, so
			// GetTreasure only works if each type's tiers arrive as 1, 2, 3 in sequence.
			mTreasures[(int)type].Add( item );
		}
	}
	
}
