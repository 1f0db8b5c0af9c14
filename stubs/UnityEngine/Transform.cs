// Stand-in for the Unity engine, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Parent, children and position; the world position is the parent's plus the local one.</summary>
	public class Transform : Component {
		Transform m_parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition, localScale = Vector3.one;

		public Transform parent {
			get => m_parent;
			set {
				Vector3 p = position;
				m_parent?.children.Remove(this);
				m_parent = value;
				value?.children.Add(this);
				position = p;
			}
		}

		public Vector3 position {
			get => localPosition + (m_parent?.position ?? default);
			set => localPosition = value - (m_parent?.position ?? default);
		}

		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.Find(c => c.name == name);
	}
}
