// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

namespace tk2dRuntime.TileMap {
	/// <summary>The colour chunks of a map, in the same grid as the layers' chunks.</summary>
	public class ColorChannel {
		public Color clearColor = Color.white;
		public ColorChunk[] chunks;
		int m_NumColumns;

		public ColorChannel(int numColumns, int numRows) {
			m_NumColumns = numColumns;
			chunks = new ColorChunk[numColumns * numRows];
		}

		public bool IsEmpty => System.Array.TrueForAll(chunks, c => c == null || c.colors.Length == 0);

		public ColorChunk GetChunk(int x, int y) => chunks[y * m_NumColumns + x];
	}
}
