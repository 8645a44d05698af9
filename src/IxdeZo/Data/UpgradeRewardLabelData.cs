using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: a line of text describing what progression level Level gives.
    /// </summary>
    [Serializable]
    public class UpgradeRewardLabelData
    {
        public int Id;
        public int Level;
        public string LabelTag;
    }
}
