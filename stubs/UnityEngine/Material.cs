// Stand-in for the Unity engine, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Named texture and float slots of a shader.</summary>
	public class Material : Object {
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public void SetTexture(string name, Texture value) => m_textures[name] = value;
		public Texture GetTexture(string name) => m_textures.TryGetValue(name, out Texture t) ? t : null;
		public void SetFloat(string name, float value) => m_floats[name] = value;
		public float GetFloat(string name) => m_floats.TryGetValue(name, out float f) ? f : 0f;
	}
}
