// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

public class tk2dSpriteCollectionData : Object {
	public tk2dSpriteDefinition[] spriteDefinitions;
	public Material[] materials;
}
