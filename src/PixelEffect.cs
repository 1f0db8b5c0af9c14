/*
 * Play places the sprite and starts a timed run, and Update drives it each frame from Time.time.
 * It waits silent and transparent until the start, plays the sound once, then shows frames until
 * Duration passes.
 */
using UnityEngine;
using Extensions;

/// <summary>One impact burst on the object's tk2dSprite: waits for its start, plays the impact sound, runs the impact frames, then hides.</summary>
public class PixelEffect : MonoBehaviour {
	public const float Duration = 0.5f;
	public int v_FrameCount = 4;

	private EffectDefinition m_Effect;
	private float m_Start;
	private bool m_Running;
	private bool m_Sounded;

	public void Play(EffectDefinition effect, float x, float y, float delay) {
		m_Effect = effect;
		m_Start = Time.time + delay;
		m_Running = true;
		m_Sounded = false;
		transform.position = new Vector3(x, y, transform.position.z);
		this.Show();
		// The sprite stays transparent during the delay. Calling Update at once lets a zero delay
		// play its sound and first frame this same frame.
		ShowFrame(null);
		Update();
	}

	public void Stop() {
		m_Running = false;
		this.Hide();
	}

	public bool IsDone() {
		return !m_Running || Time.time >= m_Start + Duration;
	}

	private void Update() {
		if (!m_Running) return;
		float t = Time.time - m_Start;
		if (t < 0f) return;
		if (!m_Sounded) {
			m_Sounded = true;
			ScreenBase.Audio.Play(m_Effect.ImpactSound, false);
		}
		// Frame numbers run from 1 to v_FrameCount: at 0.3 s of 0.5 with 4 frames, 0.6 × 4 = 2.4
		// gives frame 3. An impact type of None plays only the sound.
		if (t >= Duration || m_Effect.ImpactType == EffectCatalog.eEffectTypesImpact.None)
			Stop();
		else
			ShowFrame("Effect_" + m_Effect.ImpactType + "_" + (1 + (int)(t / Duration * v_FrameCount)));
	}

	private void ShowFrame(string frame) {
		tk2dSprite s = GetComponent<tk2dSprite>();
		if (!s) return;
		if (frame != null) s.SetSprite(frame);
		s.SetAlpha(frame == null ? 0f : 1f);
	}
}
