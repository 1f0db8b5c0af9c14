using UnityEngine;

public class SlotValueRequirement : AchievementData
{
    int m_nCounterIndex = -1;
    int m_nCountNeeded  = -1;

    public SlotValueRequirement(int nIndex, DataReader saveNode) : base(nIndex, saveNode)
    {
        // The configured counter number is 1-based, so a setting of 1 reads Counters[0].
        m_nCounterIndex = GetIntValue(0) - 1;
        m_nCountNeeded  = GetIntValue(1);
    }

    public override bool HasSlotValue()
    {
        if (ElementCalculator.PlayerInventory.Counters[m_nCounterIndex] >= m_nCountNeeded)
        {
            return true;
        }
        return false;
    }
}
