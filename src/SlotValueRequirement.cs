using UnityEngine;

public class SlotValueRequirement : AchievementData
{
    int m_nMoveSet      = -1;
    int m_nAttackNeeded = -1;

    public SlotValueRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode)
    {
        // The configured slot number is 1-based, so a setting of 1 reads Slots[0].
        m_nMoveSet      = GetIntValue(0) - 1;
        m_nAttackNeeded = GetIntValue(1);
    }

    public override bool HasSlotValue()
    {
        if (ElementCalculator.PlayerInventory.Counters[m_nMoveSet] >= m_nAttackNeeded)
        {
            return true;
        }
        return false;
    }
}
