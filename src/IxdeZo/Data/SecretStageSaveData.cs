using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The team secret state: the chosen team mate and whether today's reset was used.
    /// </summary>
    [Serializable]
    public class SecretStageSaveData
    {
        public string TeammateUUID;
        public string TeammateName;
        public string TeammateHeroType;
        public int TeammatePower;
        public int TeammateLevel;
        public int TeammateCardType;
        public int TeammatePrivilege;
        public int TeammateUpgradeLevel;
        public bool IsTodayReset;
    }
}
