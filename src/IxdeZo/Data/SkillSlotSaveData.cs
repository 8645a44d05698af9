using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Which skill sits in a skill slot.
    /// </summary>
    [Serializable]
    public class SkillSlotSaveData
    {
        public int SlotID;
        public int SkillID;

        public SkillSlotSaveData()
        {
        }

        public SkillSlotSaveData(int slotId, int skillId)
        {
            SlotID = slotId;
            SkillID = skillId;
        }
    }
}
