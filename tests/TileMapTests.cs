/*
 * Builds small tk2d tile maps in memory, sets chunk sprite ids by hand, forces a rebuild and reads
 * back the chunk meshes. The tests cover one submesh per material, emptied chunks, sort order with
 * the isometric row shift, where vertex colours come from, and which tiles or layers get no
 * geometry.
 */
using tk2dRuntime.TileMap;
using UnityEngine;
using Xunit;

public class TileMapTests {
	[Fact]
	public void ChunkGetsOneSubmeshPerMaterialAndLosesItsGeometryWhenEmptied() {
		World.Start();
		tk2dTileMap map = Map(1, 2, 1);
		SpriteChunk chunk = map.Layers[0].GetChunk(0, 0);
		// With 2×1 chunks the map has two chunks along y; ids 0 and 1 put one quad on each
		// material, giving 8 vertices in two submeshes of six indices.
		chunk.spriteIds = new[] { 0, 1 };
		map.Layers[0].GetChunk(0, 1).spriteIds = new[] { 0, -1 };
		map.ForceBuild();

		Assert.Equal(8, chunk.mesh.vertices.Length);
		Assert.Equal(2, chunk.mesh.subMeshCount);
		Assert.Equal(new[] { 0, 2, 3, 0, 3, 1 }, chunk.mesh.GetTriangles(0));
		Assert.Equal(new[] { 4, 6, 7, 4, 7, 5 }, chunk.mesh.GetTriangles(1));
		Assert.Equal(map.SpriteCollectionInst.materials, chunk.gameObject.renderer.materials);
		Assert.Same(chunk.mesh, chunk.gameObject.GetComponent<MeshFilter>().sharedMesh);

		// -1 marks an empty tile, so a chunk with no tiles must end with an empty mesh instead of
		// keeping its old quads.
		chunk.spriteIds = new[] { -1, -1 };
		map.ForceBuild();
		Assert.Empty(chunk.mesh.vertices);
		Assert.Empty(chunk.mesh.GetTriangles(0));
	}

	[Fact]
	public void TilesFollowTheSortOrderAndOddMapRowsShiftOnIsometricMaps() {
		World.Start();
		tk2dTileMap map = Map(1, 2, 1);
		map.data.sortMethod = tk2dTileMapData.SortMethod.TopRight;
		map.data.tileType = tk2dTileMapData.TileType.Isometric;
		map.Layers[0].GetChunk(0, 0).spriteIds = new[] { 0, 1 };
		map.Layers[0].GetChunk(0, 1).spriteIds = new[] { 0, 1 };
		map.ForceBuild();

		Mesh below = map.Layers[0].GetChunk(0, 0).mesh;
		// TopRight emits the right tile first, with its first vertex at x 0.5; sprite 0's tile at
		// x 0 comes second and owns indices 4 to 7.
		Assert.Equal(new Vector3(0.5f, -0.5f, 0f), below.vertices[0]);
		Assert.Equal(new Vector3(-0.5f, -0.5f, 0f), below.vertices[4]);
		Assert.Equal(new[] { 4, 6, 7, 4, 7, 5 }, below.GetTriangles(0));
		// On map row 1 the same vertex lies half a tile further right, at 1 instead of 0.5.
		Assert.Equal(new Vector3(1f, -0.5f, 0f), map.Layers[0].GetChunk(0, 1).mesh.vertices[0]);
	}

	[Fact]
	public void VerticesTakeTheirCornerColoursElseTheClearColourElseWhite() {
		World.Start();
		tk2dTileMap map = Map(2, 2, 1);
		map.data.Layers[0].useColor = true;
		map.ColorChannel.clearColor = new Color(1f, 0f, 0f);
		Color32[] corners = new Color32[6];
		// The 2×1 tiles of one colour chunk share a 3×2 grid of corner colours, with reds from 0
		// to 200.
		for (byte i = 0; i < 6; i++) corners[i] = new Color32((byte)(i * 40), 0, 0, 255);
		map.ColorChannel.chunks[0] = new ColorChunk { colors = corners };
		foreach (Layer layer in map.Layers) {
			layer.GetChunk(0, 0).spriteIds = new[] { 0, 0 };
			layer.GetChunk(0, 1).spriteIds = new[] { 0, 0 };
		}
		map.ForceBuild();

		Color[] colored = map.Layers[0].GetChunk(0, 0).mesh.colors;
		// The second tile's quad reads corners 1 and 2 of the first row and corners 4 and 5 of the
		// second.
		Assert.Equal(new Color[] { corners[1], corners[2], corners[4], corners[5] }, colored[4..8]);
		// Colour chunk 1 has no colours, so chunk (0,1) falls back to clearColor; layer 1 lacks
		// useColor and gets white.
		Assert.All(map.Layers[0].GetChunk(0, 1).mesh.colors, c => Assert.Equal(map.ColorChannel.clearColor, c));
		Assert.All(map.Layers[1].GetChunk(0, 0).mesh.colors, c => Assert.Equal(Color.white, c));
	}

	[Fact]
	public void PlayModeSkipsPrefabTilesUnknownIdsAndLayersWithoutMeshes() {
		World.Start();
		tk2dTileMap map = Map(1, 2, 2);
		map.data.tilePrefabs[1] = new GameObject("Prefab");
		SpriteChunk chunk = map.Layers[0].GetChunk(0, 0);
		// Id 1 has a prefab and id 2 lies past the two sprite definitions, so only the two sprite
		// 0 tiles make quads.
		chunk.spriteIds = new[] { 0, 1, 2, 0 };
		map.ForceBuild();
		Assert.Equal(8, chunk.mesh.vertices.Length);
		Assert.Equal(1, chunk.mesh.subMeshCount);

		map.data.Layers[0].skipMeshGeneration = true;
		map.ForceBuild();
		Assert.Empty(chunk.mesh.vertices);
	}

	/// <summary>A 2×2 map cut into chunks of chunkX×chunkY tiles, sprite i the start's unit quad on material i.</summary>
	static tk2dTileMap Map(int layers, int chunkX, int chunkY) {
		tk2dTileMap map = new GameObject("TileMap").AddComponent<tk2dTileMap>();
		map.SpriteCollectionInst = new tk2dSpriteCollectionData { spriteDefinitions = new[] { Scenes.Quad(0), Scenes.Quad(1) }, materials = new[] { new Material(), new Material() } };
		map.data = new tk2dTileMapData { Layers = new LayerInfo[layers], tilePrefabs = new GameObject[2] };
		map.Layers = new Layer[layers];
		for (int i = 0; i < layers; i++) {
			map.data.Layers[i] = new LayerInfo();
			map.Layers[i] = new Layer(2, 2, chunkX, chunkY);
		}
		map.partitionSizeX = chunkX;
		map.partitionSizeY = chunkY;
		// Colour chunks per axis, by integer division: 2×1 sprite chunks give 1 by 2.
		map.ColorChannel = new ColorChannel(2 / chunkX, 2 / chunkY);
		return map;
	}
}
