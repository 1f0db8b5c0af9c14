// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

namespace tk2dRuntime.TileMap {
	/// <summary>The tile ids of one chunk (negative = empty) and the object that draws its mesh.</summary>
	public class SpriteChunk {
		public int[] spriteIds;
		public Mesh mesh;
		public GameObject gameObject;
		public bool Dirty;

		public SpriteChunk(int width, int height) {
			spriteIds = new int[width * height];
			System.Array.Fill(spriteIds, -1);
			gameObject = new GameObject("Chunk");
			gameObject.AddComponent<MeshFilter>();
		}

		public bool IsEmpty => System.Array.TrueForAll(spriteIds, id => id < 0);
	}
}
