/*
 * Satisfied when the NPC list from Achievements holds an NPC of the configured kind at exactly the
 * configured level.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcRequirement : AchievementData {

  Characters.NpcKind m_eNPC = Characters.NpcKind.COUNT;
  int m_nLevel = -1;

  public NpcRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode) {
    m_eNPC = GetValue<Characters.NpcKind>(0);
    m_nLevel = GetIntValue(1);
  }

  public override bool IsSatisfied() {
    // COUNT means no NPC is required, so the list is not scanned.
    if (m_eNPC == Characters.NpcKind.COUNT) {
      return true;
    }
    List<NpcData>.Enumerator npcs = Achievements.GetNPCEnumerator();
    while (npcs.MoveNext()) {
      if (npcs.Current.GetNPCID() == m_eNPC && npcs.Current.GetNPCLevel() == m_nLevel) {
        return true;
      }
    }

    return false;
  }
}
