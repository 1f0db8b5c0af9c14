// Stand-in for the Unity engine, written from the game's calls.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>Base of every engine object; Instantiate deep-copies GameObject trees.</summary>
	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Only a null reference is false here; Unity also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

		/// <summary>Copies the GameObject, its components and its children; references inside the tree point at the copies, delegates are dropped.</summary>
		public static T Instantiate<T>(T original) where T : Object {
			// Only a GameObject can be copied here; Unity also accepts a component, copies its
			// GameObject and returns the copied component.
			var go = original as GameObject;
			var map = new Dictionary<Object, Object>();
			Copy(go, map);
			foreach (Object c in map.Values)
				Remap(c, map);
			var root = (GameObject)map[go];
			root.name = go.name + "(Clone)";
			root.transform.parent = null;
			foreach (Object c in map.Values)
				if (c is GameObject g)
					Engine.Objects.Add(g);
				else if (c is MonoBehaviour m) {
					m.started = false;
					if (m.awoken = m.gameObject.activeInHierarchy)
						Engine.Call(m, "Awake");
				}
			return (T)(Object)root;
		}

		static void Copy(GameObject g, Dictionary<Object, Object> map) {
			map[g] = (Object)g.MemberwiseClone();
			foreach (Component c in g.components)
				map[c] = (Object)c.MemberwiseClone();
			foreach (Transform t in g.transform.children)
				Copy(t.gameObject, map);
		}

		static Object Map(object o, Dictionary<Object, Object> map) => o is Object k && map.TryGetValue(k, out Object r) ? r : null;

		static void Remap(object o, Dictionary<Object, Object> map) {
			for (System.Type t = o.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(o);
					if (v is System.Delegate)
						f.SetValue(o, null);
					else if (Map(v, map) is Object r)
						f.SetValue(o, r);
					else if (v is IList l) {
						IList n = v is System.Array a ? (IList)a.Clone() : (IList)System.Activator.CreateInstance(v.GetType(), l);
						for (int i = 0; i < n.Count; i++)
							if (Map(n[i], map) is Object e)
								n[i] = e;
						f.SetValue(o, n);
					}
				}
		}
	}
}
