// Small replacement for the 2D Toolkit, written from the game's calls.
namespace tk2dRuntime.TileMap {
	public class LayerInfo {
		public bool useColor, skipMeshGeneration;
	}
}
