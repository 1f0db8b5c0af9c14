using UnityEngine;

/// <summary>Plays a hero's walk loop, or a pose sequence repeated a number of times, through CharacterHero.SetFrame.</summary>
public class BehaviorAnimation : MonoBehaviour {
	public enum eAnimations { LoopWalking, OnceMelee, OnceRanged, OnceMagic, OncePray }

	private const float c_DefaultDuration = 0.4f;

	private eAnimations m_Animation;
	private int m_Times;
	private float m_Duration;
	private float m_Start;
	private bool m_Busy;

	private CharacterHero Hero { get { return GetComponent<CharacterHero>(); } }

	/// <summary>A loop runs until Stop; a Once* pose (wind-up, then the action frame) runs times times. A duration of -1 means the default per pose.</summary>
	public void Play(eAnimations animation, int times, float duration) {
		m_Animation = animation;
		m_Times = times;
		m_Duration = duration > 0f ? duration : c_DefaultDuration;
		m_Start = Time.time;
		m_Busy = true;
		Update();
	}

	public void Stop() {
		m_Busy = false;
		Hero.ShowStandingFrame(false);
	}

	public bool IsBusy() {
		Update();
		return m_Busy;
	}

	public void SetDirection(eDirections direction) {
		Animation2D a = GetComponent<Animation2D>();
		if (a) a.FlipX(direction == eDirections.Left);
	}

	private void Update() {
		if (!m_Busy) return;
		float p = (Time.time - m_Start) / m_Duration;
		bool second = p % 1f >= 0.5f;
		if (m_Animation == eAnimations.LoopWalking) {
			if (second) Hero.ShowStandingFrame(true);
			else Hero.SetFrame(Character.eAnimationFrames.Walking, false);
		}
		else if (p >= m_Times)
			Stop();
		else
			Hero.SetFrame(second ? ActionFrame() : Character.eAnimationFrames.Alarm, false);
	}

	private Character.eAnimationFrames ActionFrame() {
		switch (m_Animation) {
		case eAnimations.OnceMelee: return Character.eAnimationFrames.Melee;
		case eAnimations.OnceRanged: return Character.eAnimationFrames.Ranged;
		case eAnimations.OnceMagic: return Character.eAnimationFrames.Magic;
		default: return Character.eAnimationFrames.Pray;
		}
	}
}
