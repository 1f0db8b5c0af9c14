using System.Collections.Generic;

/// <summary>One resolved action: its resolver and one HitResult per target, in target order.</summary>
public class ActionResult {
	public AttackResolver Source;
	public List<HitResult> resultCharacterList = new List<HitResult>();

	public ActionResult(AttackResolver source) {
		Source = source;
	}
}
