using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// A learnt skill: its level and whether it is selected.
    /// </summary>
    [Serializable]
    public class SkillSaveData
    {
        public int ID;
        public int CurrentLevel;
        public bool IsSelect;
    }
}
