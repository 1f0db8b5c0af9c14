using UnityEngine;

/// <summary>Play time of the run: the stored seconds plus the time since this session began.</summary>
public class SessionInfo {
	float m_Stored;
	float m_Since = Time.time;

	public SessionInfo() {
	}

	public SessionInfo(DataReader r) {
		m_Stored = r.ReadSingle();
	}

	public float TotalSeconds {
		get { return m_Stored + Time.time - m_Since; }
	}

	public void Save(BattleWriter w) {
		w.Write(TotalSeconds);
	}
}
