/*
 * Passes the level check when the given value is at least the number in the entry's first
 * argument; with a setting of 5, levels 5 and above pass.
 */
using UnityEngine;

public class LevelRequirement : AchievementData {

  int m_nValueTracker = -1;

  public LevelRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode) {
    m_nValueTracker = GetIntValue();
  }

  public override bool HasReachedLevel(int nValue) {
    if (nValue >= m_nValueTracker) {
      return true;
    }

    return false;
  }
}
