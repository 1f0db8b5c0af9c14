using System.Collections.Generic;
using UnityEngine;

/// <summary>Plays a number of impact bursts at random points of a rectangle, one every interval seconds; each burst drives itself.</summary>
public class EffectPlayer {
	private EffectDefinition m_Effect;
	private int m_Count;
	private float m_Interval, m_XMin, m_XMax, m_YMin, m_YMax, m_Spread;
	private List<PixelEffect> m_Bursts = new List<PixelEffect>();

	/// <summary>spread: how far each burst may stray from its point.</summary>
	public void Initialize(EffectDefinition effect, int count, float interval, float xMin, float xMax, float yMin, float yMax, float spread) {
		m_Effect = effect;
		m_Count = count;
		m_Interval = interval;
		m_XMin = xMin; m_XMax = xMax;
		m_YMin = yMin; m_YMax = yMax;
		m_Spread = spread;
	}

	public void SetEffect(EffectDefinition effect) {
		m_Effect = effect;
	}

	public void Play(float delay = 0f) {
		for (int i = 0; i < m_Count; i++) {
			if (i == m_Bursts.Count) {
				GameObject g = new GameObject("EffectBurst");
				g.AddComponent<tk2dSprite>();
				m_Bursts.Add(g.AddComponent<PixelEffect>());
			}
			m_Bursts[i].Play(m_Effect,
				RandomSource.Range(m_XMin, m_XMax) + RandomSource.RandomAround(0f, m_Spread),
				RandomSource.Range(m_YMin, m_YMax) + RandomSource.RandomAround(0f, m_Spread),
				delay + i * m_Interval);
		}
	}

	public void Stop() {
		foreach (PixelEffect p in m_Bursts) p.Stop();
	}

	public bool IsInactive() {
		foreach (PixelEffect p in m_Bursts)
			if (!p.IsDone()) return false;
		return true;
	}
}
