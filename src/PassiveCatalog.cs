/*
 * Loads one ItemPassive per passive class from a DataReader and serves them by class. Load reads
 * records in enum order, stores each at its class's integer index, and hands each record's effects
 * to ItemPassive.ReadEffects. Passive type and uniqueness come from the parts of the enum name
 * split at underscores, not from loaded data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class PassiveCatalog
{
	public enum eItemPassiveClasses
	{
		Body_Breastplate	= 0,
		Body_Leather		= 1,
		Body_Robe			= 2,
		Body_Unique_SkybornArmor =3,
		Body_Unique_DragonArmor = 4,
		Body_Unique_RobeBlueWizard = 5,
		Head_Cap			= 6,
		Head_Hat			= 7,
		Head_Helmet			= 8,
		Head_Unique_SharkHead	= 9,
		Head_Unique_NiceHelmet	= 10,
		Trinket_Belt		= 11,
		Trinket_Fetish		= 12,
		Trinket_Necklace	= 13,
		Trinket_Pouch		= 14,
		Trinket_Ring		= 15,
		Trinket_Talisman	= 16,
		Trinket_Unique_RedEye	= 17,
		Trinket_Unique_ChaosRing	= 18,
		Trinket_Unique_PhoenixFeather = 19,
		COUNT,
	};

	static List<ItemPassive>			mAllItemPassives			= null;

	public static void Load( DataReader reader ) {
		// Filled with nulls first so each record can be stored by index.
		mAllItemPassives = new List<ItemPassive>();
		for ( int i = 0; i < (int)eItemPassiveClasses.COUNT; ++i ) {
			mAllItemPassives.Add( null );
		}
		for ( int i = 0; i < (int)eItemPassiveClasses.COUNT; ++i ) {
			eItemPassiveClasses tPassiveClass = (eItemPassiveClasses)i;
			// The stored class name is read and discarded; the slot comes from the loop counter,
			// so records must appear in enum order.
			reader.ReadString();//stored class name
			ItemPassive tPassive = new ItemPassive(tPassiveClass);
			tPassive.Level = reader.ReadInt();
			tPassive.Cost = reader.ReadInt();
			tPassive.ReadEffects( reader );
			tPassive.Keywords = GameSettings.ReadStringList( reader );
			tPassive.Description = GameSettings.ReadString( reader );
			mAllItemPassives[(int)tPassiveClass] = tPassive;
		}
    }
	//gets what type of passive this class is (Body, Head, or Trinket)
	public static eItemPassiveTypes		GetPassiveType( eItemPassiveClasses inClass ) {
		// Takes the text before the first underscore, e.g. Head_Cap gives Head; any prefix other
		// than Body or Head falls to Trinket.
		string tClass = inClass.ToString().Split(new char[]{'_'})[0];
		if ( tClass.StartsWith( "Body" ) ) {
			return eItemPassiveTypes.Body;
		} else if ( tClass.StartsWith( "Head" ) ) {
			return eItemPassiveTypes.Head;
		} else {
			return eItemPassiveTypes.Trinket;
		}
	}
	//determines if this item is tagged as unique
	public static bool IsUnique( eItemPassiveClasses inClass ) {
		// Checks the second name part, e.g. Body_Unique_DragonArmor gives Unique, while
		// Body_Leather gives Leather.
		string tClass = inClass.ToString().Split(new char[]{'_'})[1];
		return tClass.StartsWith( "Unique" );
	}
	//gets the iteminfo
	public static ItemPassive GetPassive( eItemPassiveClasses inClass ) {
		return mAllItemPassives[(int)inClass];
	}
}
//define an individual passive
public class ItemPassive {
	public PassiveCatalog.eItemPassiveClasses		PassiveClass;
	public List<string>								Keywords;
	public int										Level;
	public int										Cost;
	public string									Description;
	private List<eStatusEffects>					mStatusEffects;
	private List<ElementBonus>						mElementalBonuses;
	/// <summary>
	/// One slot per attribute, zero by default, so an attribute with no effect record reports a
	/// bonus of 0.
	/// </summary>
	private int[]									mHeroAttributesBonuses	= new int[(int)eHeroAttributes.COUNT];

	public ItemPassive( PassiveCatalog.eItemPassiveClasses inClass ) {
		PassiveClass = inClass;
		Level = 0;
		Cost = 0;
		Description = string.Empty;
		mStatusEffects = new List<eStatusEffects>();
		mElementalBonuses = new List<ElementBonus>();
	}
	//reads all passive effects and their values
	public void ReadEffects( DataReader reader ) {
		// Each effect starts with an int tag: 0 reads an element and a value, 1 a status effect, 2
		// an attribute and a value; other tags read nothing more.
		int count = reader.ReadInt();
		for ( int i = 0; i < count; ++i ) {
			int type = reader.ReadInt();
			switch ( type ) {
			case 0:{
				mElementalBonuses.Add( 
					new ElementBonus( 
					    reader.ReadEnum<eElements>(),
					    reader.ReadInt()
					)
				);
			}break;
			case 1:{
				mStatusEffects.Add( 
					reader.ReadEnum<eStatusEffects>()
				);
			}break;
			case 2:{
				eHeroAttributes	tAttr = reader.ReadEnum<eHeroAttributes>();
				// A later entry for the same attribute overwrites the earlier value.
				mHeroAttributesBonuses[(int)tAttr] = reader.ReadInt();
			}break;
			}
		}
	}
	public int		GetAttributeBonus( eHeroAttributes inAttribute )	{ return mHeroAttributesBonuses[(int)inAttribute]; }
	/// <summary>
	/// Returns 1 or 0 as a float rather than a bool.
	/// </summary>
	public float	HasStatusEffect( eStatusEffects inEffect ) {
		if ( mStatusEffects.Contains( inEffect ) ) {
			return 1f;
		}
		return 0f;
	}
	public float	GetElementBonus( eElements inElement ) {
		// The first bonus listed for the element wins; none gives 0.
		foreach ( ElementBonus tBonus in mElementalBonuses ) {
			if ( tBonus.mElement == inElement ) {
				return tBonus.mValue;
			}
		}
		return 0f;
	}
}
