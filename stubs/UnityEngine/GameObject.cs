// Stand-in for the Unity engine, written from the game's calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>A named node of the scene: holds a Transform and components.</summary>
	public class GameObject : Object {
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public Transform transform { get; }
		/// <summary>
		/// Unity's renderer gives null when there is none; this stub adds a Renderer.
		/// </summary>
		public Renderer renderer => GetComponent<Renderer>() ?? AddComponent<Renderer>();
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		/// <summary>
		/// This stub also searches inactive children, unlike Unity's default.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		public void SendMessage(string methodName) {
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
				Engine.Call(m, methodName);
		}
	}
}
