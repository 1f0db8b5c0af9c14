// Small replacement for the 2D Toolkit, written from the game's calls.
using System.Collections.Generic;
using UnityEngine;
using tk2dRuntime.TileMap;

/// <summary>A tile map whose layers are cut into chunks, each with its own mesh.</summary>
public class tk2dTileMap : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild {
	public tk2dTileMapData data;
	public tk2dSpriteCollectionData SpriteCollectionInst;
	public ColorChannel ColorChannel;
	public int partitionSizeX = 32, partitionSizeY = 32;
	public Layer[] Layers;
	public bool serializeRenderData;
	public List<Mesh> Meshes = new List<Mesh>();
	public HashSet<Mesh> TouchedMeshes = new HashSet<Mesh>();

	public Mesh GetOrCreateMesh() {
		var mesh = new Mesh();
		Meshes.Add(mesh);
		return mesh;
	}

	public void TouchMesh(Mesh mesh) => TouchedMeshes.Add(mesh);

	public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection) => SpriteCollectionInst == spriteCollection;

	public void ForceBuild() => RenderMeshBuilder.Build(this, false, true);
}
