/*
 * Satisfied only while a save is active and the player's current step equals the step in the
 * entry's first argument.
 */
using UnityEngine;

public class ProgressStepRequirement : AchievementData {

  int m_nValueTracker = -1;

  public ProgressStepRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode) {
    m_nValueTracker = GetIntValue();
  }

  public override bool IsSatisfied() {
    // HasActiveSave is tested first, so PlayerInventory is not read when no save is active.
    if (ElementCalculator.HasActiveSave() && ElementCalculator.PlayerInventory.GetCurrentStep() == m_nValueTracker) {
      return true;
    }

    return false;
  }
}
