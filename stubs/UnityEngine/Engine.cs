// Stand-in for the Unity engine, written from the game's calls.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The frame loop: sends the MonoBehaviour messages found by reflection and advances Time.</summary>
	public static class Engine {
		public static List<GameObject> Objects = new List<GameObject>();
		static Dictionary<(System.Type, string), MethodInfo> s_Methods = new Dictionary<(System.Type, string), MethodInfo>();

		public static void Frame(float dt) {
			Time.deltaTime = Time.smoothDeltaTime = dt;
			Time.time += dt;
			var all = new List<MonoBehaviour>();
			foreach (GameObject g in Objects.ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour m)
						all.Add(m);
			foreach (MonoBehaviour m in all)
				if (!m.awoken && m.gameObject.activeInHierarchy) {
					m.awoken = true;
					Call(m, "Awake");
				}
			foreach (MonoBehaviour m in all)
				if (m.awoken && !m.started && m.gameObject.activeInHierarchy) {
					m.started = true;
					Call(m, "Start");
				}
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (MonoBehaviour m in all)
					if (m.started && m.gameObject.activeInHierarchy)
						Call(m, message);
		}

		public static void Run(float seconds, float dt = 1f / 30) {
			for (int n = (int)System.Math.Ceiling(seconds / dt - 1e-3); n > 0; n--)
				Frame(dt);
		}

		public static void Reset() {
			Objects.Clear();
			Time.time = Time.deltaTime = Time.smoothDeltaTime = 0f;
			Application.RequestedLevel = -1;
		}

		/// <summary>Calls the parameterless method of that name declared nearest to the runtime type, private ones too.</summary>
		internal static void Call(MonoBehaviour m, string name) {
			System.Type type = m.GetType();
			if (!s_Methods.TryGetValue((type, name), out MethodInfo method)) {
				for (System.Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				s_Methods[(type, name)] = method;
			}
			method?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
