// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

/// <summary>One frame of a sprite collection: its geometry, UVs and material.</summary>
public class tk2dSpriteDefinition {
	public Vector3[] positions;
	public Vector2[] uvs;
	public int[] indices;
	public int materialId;
	public Vector3[] untrimmedBoundsData;
}
