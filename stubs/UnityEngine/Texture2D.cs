// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	/// <summary>Pixels in memory; coordinates wrap like the Repeat wrap mode.</summary>
	public class Texture2D : Texture {
		Color[] m_pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			m_pixels = new Color[width * height];
		}

		int Index(int x, int y) => ((y % height + height) % height) * width + (x % width + width) % width;
		public void SetPixel(int x, int y, Color color) => m_pixels[Index(x, y)] = color;
		public Color GetPixel(int x, int y) => m_pixels[Index(x, y)];
		/// <summary>The engine uploads to the GPU here; the pixels stay readable unless told otherwise.</summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) {
			if (makeNoLongerReadable)
				m_pixels = null;
		}
	}
}
