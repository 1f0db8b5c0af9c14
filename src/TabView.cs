using UnityEngine;

/// <summary>Pages switched by tab buttons: button i shows page i and hides the others.</summary>
public class TabView : MonoBehaviour {
	public GameObject[] v_Pages;
	public tk2dButton[] v_Buttons;

	private bool m_Hooked;

	public void Setup() {
		if (!m_Hooked)
			foreach (tk2dButton b in v_Buttons)
				b.ButtonDownEvent += OnTab;
		m_Hooked = true;
		ShowTab(0);
	}

	private void OnTab(tk2dButton b) {
		ShowTab(System.Array.IndexOf(v_Buttons, b));
	}

	private void ShowTab(int tab) {
		for (int i = 0; i < v_Pages.Length; i++)
			v_Pages[i].SetActive(i == tab);
		ScreenBase.RefreshLayout();
	}
}
