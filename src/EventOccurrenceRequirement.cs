/*
 * Matches one event at one level, both read from the entry's first two arguments.
 */
using UnityEngine;

public class EventOccurrenceRequirement : AchievementData {

  GameEvents.eEvents m_eEvent = GameEvents.eEvents.COUNT;
  int m_nLevel = -1;

  public EventOccurrenceRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode) {
    m_eEvent = MathUtil.ParseEnum<GameEvents.eEvents>(GetValue(0));
    // The stored level is one lower than the configured value, so a setting of 3 matches an nLevel
    // of 2.
    m_nLevel = GetIntValue(1) - 1;
  }

  public override bool HasEventOccurred(GameEvents.eEvents eEvent, int nLevel) {
    if (m_eEvent == eEvent && m_nLevel == nLevel) {
      return true;
    }

    return false;
  }
}
