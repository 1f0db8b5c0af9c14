// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;
using tk2dRuntime.TileMap;

/// <summary>A tile map whose layers are cut into chunks, each with its own mesh.</summary>
public class tk2dTileMap : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild {
	public tk2dTileMapData data;
	public tk2dSpriteCollectionData SpriteCollectionInst;
	public ColorChannel ColorChannel;
	public int partitionSizeX, partitionSizeY;
	public Layer[] Layers;
	public bool serializeRenderData;

	public Mesh GetOrCreateMesh() => new Mesh();

	/// <summary>The editor's note that a mesh changed; nothing here keeps meshes.</summary>
	public void TouchMesh(Mesh mesh) { }

	public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection) => SpriteCollectionInst == spriteCollection;

	public void ForceBuild() => RenderMeshBuilder.Build(this, false, true);
}
