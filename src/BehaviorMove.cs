using UnityEngine;
using Extensions;

/// <summary>Walks its object along x, at a speed (MoveTo) or over a time (MoveToPositionX); runs its Animation2D while walking or idle.</summary>
public class BehaviorMove : MonoBehaviour {
	// MoveTo's speed is in units per 1/60 s.
	private const float c_StepsPerSecond = 60f;

	private float m_FromX, m_ToX, m_Start, m_Duration;
	private bool m_Moving;
	private bool m_Idle = true;

	public void MoveTo(float x, float speed) {
		MoveToPositionX(x, System.Math.Abs(x - this.GetPosition().x) / (speed * c_StepsPerSecond));
	}

	public void MoveToPositionX(float x, float seconds) {
		m_FromX = this.GetPosition().x;
		m_ToX = x;
		m_Start = Time.time;
		m_Duration = seconds;
		m_Moving = true;
		Update();
	}

	public bool IsMoving() {
		Update();
		return m_Moving;
	}

	/// <summary>With idle off, the animation stands still while the object is not walking.</summary>
	public void SetIdle(bool idle) {
		m_Idle = idle;
		Update();
	}

	private void Update() {
		if (m_Moving) {
			float p = m_Duration > 0f ? (Time.time - m_Start) / m_Duration : 1f;
			this.SetPositionX(MathUtil.Lerp(m_FromX, m_ToX, p));
			m_Moving = p < 1f;
		}
		Animation2D a = GetComponent<Animation2D>();
		if (a) a.Playing = m_Idle || m_Moving;
	}
}
