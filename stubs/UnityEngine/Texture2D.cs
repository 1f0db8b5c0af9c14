// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	/// <summary>Pixels in memory; coordinates wrap like the Repeat wrap mode.</summary>
	public class Texture2D : Object {
		Color[,] m_pixels;
		public FilterMode filterMode;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) => m_pixels = new Color[width, height];

		public void SetPixel(int x, int y, Color color) {
			int w = m_pixels.GetLength(0), h = m_pixels.GetLength(1);
			m_pixels[(x % w + w) % w, (y % h + h) % h] = color;
		}

		/// <summary>The engine uploads to the GPU here.</summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
	}
}
