using UnityEngine;
using Extensions;

/// <summary>A window over the screen: Refresh opens it and pauses the game, Close hides it again.</summary>
public abstract class Popup : MonoBehaviour {
	private bool m_Paused;

	private void Awake() {
		SceneInitializer.Initialize();
		Initialize();
	}

	private void Update() {
		UpdateMarker();
	}

	protected virtual void Initialize() {}
	protected virtual void UpdateMarker() {}

	public virtual void Refresh() {
		if (!MathUtil.pPause)
			MathUtil.pPause = m_Paused = true;
		this.Show();
		ScreenBase.RefreshLayout();
	}

	protected void Close(bool flag) {
		this.Hide();
		if (m_Paused)
			MathUtil.pPause = m_Paused = false;
	}
}
