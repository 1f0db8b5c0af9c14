// Stand-in for the Unity engine, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Named texture slots of a shader; its floats only serve drawing.</summary>
	public class Material : Object {
		Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();

		public void SetTexture(string name, Texture2D value) => m_textures[name] = value;
		public Texture2D GetTexture(string name) => m_textures.GetValueOrDefault(name);
		public void SetFloat(string name, float value) { }
	}
}
