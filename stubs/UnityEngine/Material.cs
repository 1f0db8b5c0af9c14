// Stand-in for the Unity engine, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Named texture slots of a shader; its floats only serve drawing.</summary>
	public class Material : Object {
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		public void SetTexture(string name, Texture value) => m_textures[name] = value;
		public Texture GetTexture(string name) => m_textures.TryGetValue(name, out Texture t) ? t : null;
		public void SetFloat(string name, float value) { }
	}
}
