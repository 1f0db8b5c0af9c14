/*
 * Reports progress as periods of the duration elapsed on Time.time since the start point: Once
 * clamps to one and then expires, Toggle repeats a 0 to 1 ramp and flips IsToggled each period,
 * and Triangle ramps up then back down. Reset only stops it.
 */
using UnityEngine;

/// <summary>Clock timer: every query reads Time.time, so nothing has to tick it.</summary>
public class Timer {
	public enum eTimerModes { Once, Toggle, Triangle }

	private eTimerModes m_Mode;
	private float m_Duration;
	private float m_Start;
	private bool m_Running;

	public Timer(eTimerModes mode, float duration, bool startNow = false) {
		m_Mode = mode;
		m_Duration = duration;
		if (startNow) Start();
	}

	/// <summary>
	/// A zero or negative duration counts as one full period, so a Once timer without a duration is
	/// done at once.
	/// </summary>
	private float Periods { get { return m_Duration > 0f ? (Time.time - m_Start) / m_Duration : 1f; } }

	private float Phase { get { return Periods - Mathf.Floor(Periods); } }

	private bool Done { get { return m_Mode == eTimerModes.Once && Periods >= 1f; } }

	public void Start() { Change(m_Duration, 0f); }

	/// <summary>Runs for duration seconds, starting at the fraction start of it.</summary>
	public void Change(float duration, float start) {
		m_Duration = duration;
		// Moving the start back begins partway: duration 4 and start 0.25 put progress one second
		// in.
		m_Start = Time.time - start * duration;
		m_Running = true;
	}

	public void SetTime(float duration) { m_Duration = duration; }

	public void Reset() { m_Running = false; }

	public void Update() { } // clock-based: nothing to advance

	public bool IsExpired() { return m_Running && Done; }

	public bool IsInactive() { return !m_Running || Done; }

	public bool IsRunning() { return !IsInactive(); }

	public float GetTimePerc() {
		if (!m_Running) return 0f;
		switch (m_Mode) {
			case eTimerModes.Once: return Mathf.Clamp01(Periods);
			case eTimerModes.Toggle: return Phase;
			// Triangle gives phase 0.25 as 0.5, and phase 0.75 as 0.5 again.
			default: return Phase < 0.5f ? 2f * Phase : 2f - 2f * Phase;
		}
	}

	public float RemainingPart() { return 1f - GetTimePerc(); }

	public bool IsToggled() { return m_Running && m_Mode == eTimerModes.Toggle && ((int)Mathf.Floor(Periods) & 1) == 1; }

	public bool itsGoingUpLastFrame() { return m_Running && Phase < 0.5f; }
}
