using UnityEngine;

/// <summary>How items are shown: unique items have their name in gold.</summary>
public static class ItemDisplay {
	public static readonly Color UNIQUE_ITEM = new Color(1f, 0.75f, 0.1f);
}
