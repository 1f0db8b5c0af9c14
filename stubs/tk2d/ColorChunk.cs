// Small replacement for the 2D Toolkit, written from the game's calls.
using UnityEngine;

namespace tk2dRuntime.TileMap {
	/// <summary>Corner colours of one chunk, a row one wider than the chunk; empty when unused.</summary>
	public class ColorChunk {
		public Color32[] colors = new Color32[0];
		public bool Dirty;
	}
}
