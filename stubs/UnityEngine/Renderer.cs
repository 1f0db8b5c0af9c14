// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	public class Renderer : Component {
		Material m_material;
		public Bounds bounds;
		public Material material { get => m_material ??= new Material(); set => m_material = value; }
		public Material[] materials;
	}
}
