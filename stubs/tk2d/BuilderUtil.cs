// Small replacement for the 2D Toolkit, written from the game's calls.
namespace tk2dRuntime.TileMap {
	public static class BuilderUtil {
		/// <summary>Start, exclusive end and step of the tile loops for a sort method.</summary>
		public static void GetLoopOrder(tk2dTileMapData.SortMethod sortMethod, int w, int h, out int x, out int xEnd, out int xStep, out int y, out int yEnd, out int yStep) {
			bool right = sortMethod == tk2dTileMapData.SortMethod.BottomRight || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			bool top = sortMethod == tk2dTileMapData.SortMethod.TopLeft || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			x = right ? w - 1 : 0;
			xEnd = right ? -1 : w;
			xStep = right ? -1 : 1;
			y = top ? h - 1 : 0;
			yEnd = top ? -1 : h;
			yStep = top ? -1 : 1;
		}
	}
}
