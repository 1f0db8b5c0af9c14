using System.Collections.Generic;
using UnityEngine;

/// <summary>Black copy of a text mesh, one pixel below and behind it, that follows the text every frame.</summary>
public class ShadowTextMesh : MonoBehaviour {
	private static readonly List<ShadowTextMesh> s_All = new List<ShadowTextMesh>();

	private tk2dTextMesh m_Text;
	private tk2dTextMesh m_Shadow;

	/// <summary>Gives t its shadow on first use and makes the shadow match t now.</summary>
	public static void RefreshShadow(tk2dTextMesh t) {
		ShadowTextMesh s = t.GetComponent<ShadowTextMesh>();
		if (!s) {
			s = t.gameObject.AddComponent<ShadowTextMesh>();
			s.m_Text = t;
			GameObject g = new GameObject(t.name + "_Shadow");
			g.transform.parent = t.transform;
			g.transform.localPosition = new Vector3(1f, -1f, 0.01f);
			s.m_Shadow = g.AddComponent<tk2dTextMesh>();
			s.m_Shadow.color = Color.black;
			s_All.Add(s);
		}
		s.Refresh();
	}

	public static void RefreshAll() {
		foreach (ShadowTextMesh s in s_All)
			s.Refresh();
	}

	private void Update() {
		Refresh();
	}

	private void Refresh() {
		if (m_Shadow.text != m_Text.text)
			m_Shadow.SetText(m_Text.text);
	}
}
