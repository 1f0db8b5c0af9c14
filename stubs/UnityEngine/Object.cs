// Stand-in for the Unity engine, written from the game's calls.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>Base of every engine object; Instantiate deep-copies GameObject trees.</summary>
	public class Object {
		string m_name;
		public virtual string name { get => m_name; set => m_name = value; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

		public static T Instantiate<T>(T original) where T : Object {
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
				return (T)original.MemberwiseClone();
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
			foreach (Object c in map.Values)
				if (c is MonoBehaviour m) {
					m.started = false;
					m.awoken = m.gameObject.activeInHierarchy;
					if (m.awoken)
						Engine.Call(m, "Awake");
				}
			return (T)map[original];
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
					else if (v is System.Array a) {
						var b = (System.Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (Map(b.GetValue(i), map) is Object e)
								b.SetValue(e, i);
						f.SetValue(o, b);
					} else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
						var n = (IList)System.Activator.CreateInstance(v.GetType());
						foreach (object e in l)
							n.Add(Map(e, map) ?? e);
						f.SetValue(o, n);
					}
				}
		}
	}
}
