using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a stage chest equipment reward.
    /// </summary>
    [Serializable]
    public class StageChestEquipData
    {
    }
}
