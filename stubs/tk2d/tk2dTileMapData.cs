// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;
using tk2dRuntime.TileMap;

/// <summary>Shape of a tile map: tile size, layout, draw order, layers and tile prefabs.</summary>
public class tk2dTileMapData : Object {
	public enum SortMethod { BottomLeft, TopLeft, BottomRight, TopRight }
	public enum TileType { Rectangular, Isometric }

	public Vector3 tileSize = new Vector3(1f, 1f, 0f);
	public TileType tileType;
	public SortMethod sortMethod;
	public GameObject[] tilePrefabs;
	public LayerInfo[] Layers;

	public int NumLayers => Layers.Length;

	/// <summary>Isometric maps shift every odd row by half a tile.</summary>
	public void GetTileOffset(out float x, out float y) {
		x = tileType == TileType.Isometric ? 0.5f : 0f;
		y = 0f;
	}
}
