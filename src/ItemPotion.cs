/// <summary>A stack of potions of one kind.</summary>
public class ItemPotion : InventoryItem {
	/// <summary>Indexes GameBalance.PotionValues.</summary>
	public enum PotionKind { Small, Large }

	public PotionKind Kind;
	public int Count;

	public ItemPotion(PotionKind kind, int count) {
		Kind = kind;
		Count = count;
	}

	public override void Save(BattleWriter w) {
		base.Save(w);
		w.Write(Kind);
		w.Write(Count);
	}
}
