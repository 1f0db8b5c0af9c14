/*
 * Passes the class check when the given side list contains the side set in the entry's first
 * argument.
 */
using UnityEngine;
using System.Collections.Generic;
using Extensions;

public class ClassRequirement : AchievementData {

  Factions.Side m_eSide = Factions.Side.COUNT;

  public ClassRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode) {
    m_eSide = GetValue<Factions.Side>();
  }

  public override bool MatchesClasses(List<Factions.Side> aSides) {
    // A side of COUNT accepts any non-empty list.
    if (m_eSide == Factions.Side.COUNT && !aSides.IsNullOrEmpty()) {
      return true;
    }

    foreach (Factions.Side side in aSides) {
      if (side == m_eSide) {
        return true;
      }
    }

    return false;
  }
}
