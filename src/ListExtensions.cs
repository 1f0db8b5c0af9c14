/*
 * Extension helpers for lists, strings, GameObjects and Components. The list helpers choose
 * between returning default(T) on empty input and throwing. The position helpers come in two
 * families: SetPosition* writes the world position, while SetX/Y/Z, Move and SmartPosition write
 * the local position. Several members take no this parameter and must be called through the class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Extensions {
	/// <summary>List, text and GameObject/Component helpers used as extension methods.</summary>
	public static class ListExtensions {
		/// <summary>
		/// GetFirst and Last give default(T) for a null or empty list instead of throwing.
		/// </summary>
		public static T GetFirst<T>(this IList<T> l) { return l == null || l.Count == 0 ? default(T) : l[0]; }

		public static T Last<T>(this IList<T> l) { return l == null || l.Count == 0 ? default(T) : l[l.Count - 1]; }

		/// <summary>
		/// Throws on a null list; IsNullOrEmpty accepts null.
		/// </summary>
		public static bool IsEmpty<T>(this IList<T> l) { return l.Count == 0; }

		public static bool IsNullOrEmpty<T>(this IList<T> l) { return l == null || l.Count == 0; }

		/// <summary>
		/// An empty list gives default(T); a null list throws.
		/// </summary>
		public static T PickRandom<T>(this IList<T> l) { return l.Count == 0 ? default(T) : l[RandomSource.Index(l.Count)]; }

		/// <summary>
		/// Not an extension; call it as ListExtensions.RandomIndex(list).
		/// </summary>
		public static int RandomIndex<T>(IList<T> l) { return RandomSource.Index(l.Count); }

		/// <summary>
		/// Walks from the last index down and swaps each position i with RandomSource.Index(i + 1),
		/// in the manner of a Fisher–Yates shuffle. Example: with three elements, i = 2 draws
		/// Index(3), then i = 1 draws Index(2); index 0 is never visited on its own.
		/// </summary>
		public static void Shuffle<T>(this IList<T> l) {
			for (int i = l.Count - 1; i > 0; i--) {
				int j = RandomSource.Index(i + 1);
				T t = l[i];
				l[i] = l[j];
				l[j] = t;
			}
		}

		/// <summary>
		/// Arrays implement IList&lt;T&gt;, so the array is shuffled in place.
		/// </summary>
		public static void List_Shuffle<T>(T[] a) { Shuffle(a); }

		/// <summary>
		/// Compares lengths, then each pair with the default equality comparer; a null array
		/// throws.
		/// </summary>
		public static bool List_IsEqual<T>(T[] a, T[] b) {
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++)
				if (!EqualityComparer<T>.Default.Equals(a[i], b[i])) return false;
			return true;
		}

		/// <summary>
		/// True for an empty list.
		/// </summary>
		public static bool AllNull<T>(this IList<T> l) {
			foreach (T e in l)
				if (e != null) return false;
			return true;
		}

		/// <summary>
		/// Removes, then inserts at the same start. Example: "abcdef" with start 1, length 2 and
		/// "XY" gives "aXYdef".
		/// </summary>
		public static string ReplaceSubstring(this string s, int start, int length, string value) { return s.Remove(start, length).Insert(start, value); }

		/// <summary>
		/// self is not used; only the key is looked up through ScreenBase.GetText.
		/// </summary>
		public static string Translate(this object self, ET key) { return ScreenBase.GetText(key); }

		public static void Hide(this GameObject g) { g.SetActive(false); }

		public static void Hide(this Component c) { c.gameObject.SetActive(false); }

		public static void Show(this GameObject g) { g.SetActive(true); }

		public static void Show(this Component c) { c.gameObject.SetActive(true); }

		public static void SetVisible(this Component c, bool v) { c.gameObject.SetActive(v); }

		public static Vector3 GetPosition(this GameObject g) { return g.transform.position; }

		public static Vector3 GetPosition(this Component c) { return c.transform.position; }

		/// <summary>
		/// Transform is a Component, so this goes through the Component overload below and sets the
		/// world x.
		/// </summary>
		public static void SetPositionX(this GameObject g, float x) { g.transform.SetPositionX(x); }

		public static void SetPositionX(this Component c, float x) {
			Vector3 p = c.transform.position;
			c.transform.position = new Vector3(x, p.y, p.z);
		}

		public static void SetPositionY(this Component c, float y) {
			Vector3 p = c.transform.position;
			c.transform.position = new Vector3(p.x, y, p.z);
		}

		public static void SetPositionXYZ(this Component c, float x, float y, float z = 0f) { c.transform.position = new Vector3(x, y, z); }

		public static void SetTransformPosition(this GameObject g, float x, float y, float z) { g.transform.position = new Vector3(x, y, z); }

		/// <summary>
		/// Keeps the current local z and sets the local x and y.
		/// </summary>
		public static void Move(this Component c, float x, float y) { c.SmartPosition(x, y, c.transform.localPosition.z); }

		/// <summary>
		/// SetX, SetY and SetZ each change one local coordinate through SmartPosition and keep the
		/// other two.
		/// </summary>
		public static void SetX(this Component c, float x) {
			Vector3 p = c.transform.localPosition;
			c.SmartPosition(x, p.y, p.z);
		}

		public static void SetY(this Component c, float y) {
			Vector3 p = c.transform.localPosition;
			c.SmartPosition(p.x, y, p.z);
		}

		public static void SetZ(this Component c, float z) {
			Vector3 p = c.transform.localPosition;
			c.SmartPosition(p.x, p.y, z);
		}

		/// <summary>
		/// Not an extension, like the other members without this.
		/// </summary>
		public static void SetLocalPosition(GameObject g, float x, float y, float z) { g.transform.localPosition = new Vector3(x, y, z); }

		/// <summary>
		/// Goes through Move, so the local z is kept.
		/// </summary>
		public static void SetLocalPosition(Component c, Vector2 p) { c.Move(p.x, p.y); }

		public static Vector3 GetLocalPosition(GameObject g) { return g.transform.localPosition; }

		/// <summary>
		/// Same as Move: the local z is kept.
		/// </summary>
		public static void SmartPosition(this Component c, Vector2 p) { c.Move(p.x, p.y); }

		public static void SmartPosition(this Component c, float x, float y, float z) { c.transform.localPosition = new Vector3(x, y, z); }

		public static void SmartPosition(this GameObject g, float x, float y, float z) { g.transform.localPosition = new Vector3(x, y, z); }

		public static Vector3 GetSmartPosition(this Component c) { return c.transform.localPosition; }

		/// <summary>
		/// Setting Transform.parent in Unity keeps the child's world position, so its local
		/// position changes.
		/// </summary>
		public static void SetParent(Transform child, Transform parent) { child.parent = parent; }

		public static void AttachTo(this Component child, Component parent) { child.transform.parent = parent.transform; }
	}
}
