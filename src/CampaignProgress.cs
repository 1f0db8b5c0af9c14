using System.Collections.Generic;

/// <summary>The bosses killed so far, of all bosses, in a campaign or by a hero class.</summary>
public class CampaignProgress {
	List<int> m_Killed;

	public CampaignProgress(DataReader r) {
		m_Killed = r == null ? new List<int>() : r.ReadIntList();
	}

	public void Save(BattleWriter w) {
		w.WriteIntList(m_Killed);
	}

	public void AddKill(Characters.NpcKind boss) {
		if (!m_Killed.Contains((int)boss)) {
			m_Killed.Add((int)boss);
		}
	}

	public int GetNumberOfBossesKilled() {
		return m_Killed.Count;
	}

	/// <summary>Every NPC is the boss of one quest.</summary>
	public int GetNumberOfBosses() {
		return (int)Characters.NpcKind.COUNT;
	}
}
