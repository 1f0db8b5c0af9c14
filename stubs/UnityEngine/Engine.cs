// Stand-in for the Unity engine, written from the game's calls.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The frame loop: sends the MonoBehaviour messages found by reflection and advances Time; once a level is requested, the old scene gets no more frames.</summary>
	public static class Engine {
		public static List<GameObject> Objects = new List<GameObject>();

		public static void Frame(float dt) {
			if (Application.RequestedLevel >= 0) return;
			Time.deltaTime = Time.smoothDeltaTime = dt;
			Time.time += dt;
			List<MonoBehaviour> all = Objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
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
			foreach (MonoBehaviour m in all)
				if (m.started && m.gameObject.activeInHierarchy)
					Call(m, "Update");
		}

		/// <summary>Frames of 1/30 s for that long.</summary>
		public static void Run(float seconds) {
			for (int n = (int)System.Math.Ceiling(seconds * 30 - 1e-3); n > 0; n--)
				Frame(1f / 30);
		}

		public static void Reset() {
			Objects.Clear();
			Time.time = Time.deltaTime = Time.smoothDeltaTime = 0f;
			Application.RequestedLevel = -1;
		}

		/// <summary>Calls the parameterless method of that name declared nearest to the runtime type, private ones too.</summary>
		internal static void Call(MonoBehaviour m, string name) {
			MethodInfo method = null;
			for (System.Type t = m.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			method?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
