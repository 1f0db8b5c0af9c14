// Small replacement for the 2D Toolkit, written from the game's calls.
namespace tk2dRuntime.TileMap {
	/// <summary>One layer of tiles, cut into chunks of divX by divY tiles.</summary>
	public class Layer {
		public int numRows, numColumns, divX, divY;
		SpriteChunk[] m_Chunks;

		public Layer(int width, int height, int divX, int divY) {
			this.divX = divX;
			this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			m_Chunks = new SpriteChunk[numColumns * numRows];
			for (int i = 0; i < m_Chunks.Length; i++)
				m_Chunks[i] = new SpriteChunk(divX, divY);
		}

		public bool IsEmpty => m_Chunks.Length == 0;

		public SpriteChunk GetChunk(int x, int y) => m_Chunks[y * numColumns + x];
	}
}
