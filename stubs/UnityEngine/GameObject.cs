// Stand-in for the Unity engine, written from the game's calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>A named node of the scene: holds a Transform and components.</summary>
	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool m_active = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public Transform transform { get; }
		public Renderer renderer => GetComponent<Renderer>() ?? AddComponent<Renderer>();
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => m_active = value;

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++)
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			return found;
		}

		public void SendMessage(string methodName) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m)
					Engine.Call(m, methodName);
		}
	}
}
