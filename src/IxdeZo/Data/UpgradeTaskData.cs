using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of an upgrade task: a task that must be done before progression level Level.
    /// </summary>
    [Serializable]
    public class UpgradeTaskData
    {
        public int ID;
        public int Level;
        public string LocalNameTag;
        public string LocalDesTag;
        public int TargetValue;
        public int Para2;
        public string TaskDataType;
        public string DataString;
        public string DataGetType;
        public string TaskJumpKey;
    }
}
