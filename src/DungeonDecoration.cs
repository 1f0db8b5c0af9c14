using UnityEngine;

/// <summary>The room's decoration sprites, each a random picture of the set for the party's current place.</summary>
public class DungeonDecoration : MonoBehaviour {
	public tk2dSprite[] v_Decorations;

	public void InitDungeonDecorations() {
		foreach (tk2dSprite s in v_Decorations)
			s.SetRandomFrame("Decoration_" + ElementCalculator.PlayerInventory.CurrentLocation + "_");
	}
}
