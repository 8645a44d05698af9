using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's progression level and the progress of its current upgrade tasks.
    /// </summary>
    [Serializable]
    public class UpgradeSaveData
    {
        public int CurrentLevel;
        public bool OnReborn;
        public List<int> TaskIDList = new List<int>();
        public List<int> TaskValueList = new List<int>();
    }
}
