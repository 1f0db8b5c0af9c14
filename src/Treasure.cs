/// <summary>One treasure of the treasure room: its type, tier (Variant, from 1) and texts.</summary>
public class Treasure {

	public TreasureTable.eTreasureTypes	Type;
	public int							Variant;
	public string						mName;
	public string						Description;
	public string						mIconFilename;
	public string						SuccessText;
	public string						FailureText;

	public Treasure( TreasureTable.eTreasureTypes inType, int inTier ) {
		Type = inType;
		Variant = inTier;
	}
}
