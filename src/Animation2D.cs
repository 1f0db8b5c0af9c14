using UnityEngine;

/// <summary>Frame animation on the object's tk2dSprite: an animation "Base_n" runs the frames Base_n … Base_(n+v_FrameCount-1).</summary>
public class Animation2D : MonoBehaviour {
	public int v_FrameCount = 1;
	public float v_FramesPerSecond = 6f;
	public bool Playing;

	private string m_Name;
	private string m_Base;
	private int m_First;
	private bool m_Loop;
	private bool m_Flipped;
	private float m_Start;

	private tk2dSprite Sprite { get { return GetComponent<tk2dSprite>(); } }

	public void Initialize(bool loop, string animName, bool play) {
		m_Name = animName;
		int i = animName.LastIndexOf('_');
		if (i < 0 || !int.TryParse(animName.Substring(i + 1), out m_First)) {
			m_Base = null;
			m_First = 1;
		}
		else
			m_Base = animName.Substring(0, i);
		m_Loop = loop;
		Playing = play;
		Reset();
	}

	/// <summary>Starts the animation only when it is not the one already set, so it can be called every frame.</summary>
	public void PlayAnimationCached(bool loop, string animName, bool play) {
		if (animName != m_Name)
			Initialize(loop, animName, play);
	}

	public void Reset() {
		m_Start = Time.time;
		ShowFrame(0);
	}

	/// <summary>Stops the clock and shows the frame at p (0..1) of the animation.</summary>
	public void ComputeProcessInPercentage(float p) {
		Playing = false;
		ShowFrame(System.Math.Min(v_FrameCount - 1, (int)(Mathf.Clamp01(p) * v_FrameCount)));
	}

	public void FlipX(bool flip) {
		if (flip == m_Flipped) return;
		m_Flipped = flip;
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(-s.x, s.y, s.z);
	}

	public void SetColor(Color c) {
		if (Sprite) Sprite.color = c;
	}

	public void SetAlpha(float a) {
		if (Sprite) Sprite.SetAlpha(a);
	}

	private void Update() {
		if (!Playing || m_Name == null) return;
		int n = (int)((Time.time - m_Start) * v_FramesPerSecond);
		ShowFrame(m_Loop ? n % v_FrameCount : System.Math.Min(n, v_FrameCount - 1));
	}

	private void ShowFrame(int i) {
		if (m_Name == null) return;
		if (Sprite) Sprite.SetSprite(m_Base == null ? m_Name : m_Base + "_" + (m_First + i));
	}
}
