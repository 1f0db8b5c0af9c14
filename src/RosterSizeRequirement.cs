/*
 * Satisfied once the player owns at least as many heroes as the entry's first argument asks for; a
 * setting of 3 passes with 3 or more heroes.
 */
using UnityEngine;

public class RosterSizeRequirement : AchievementData {

  int m_nValueTracker = -1;

  public RosterSizeRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode) {
    m_nValueTracker = GetIntValue();
  }

  public override bool IsSatisfied() {
    if (ElementCalculator.PlayerInventory.Heroes.Count >= m_nValueTracker) {
      return true;
    }

    return false;
  }
}
