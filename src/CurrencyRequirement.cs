using UnityEngine;

/*! Achievement derived class to see if the player has x-amount of coin. */
public class CurrencyRequirement : AchievementData {
  /*! Coin amount. */
  int m_nValueTracker = -1;

  public CurrencyRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode) {
    m_nValueTracker = GetIntValue();
  }

  public override bool HasRequiredAmount() {
    // Only the current balance counts, so money that has already been spent does not help.
    if (ElementCalculator.PlayerInventory.GetGold() >= m_nValueTracker) {
      return true;
    }

    return false;
  }
}
