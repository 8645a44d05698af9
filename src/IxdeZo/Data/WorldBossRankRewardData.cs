// Config row: the two rewards of a world boss damage rank range (types "gold", "diamond", "guildGold", "item", "jewel", "courageEssence").
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class WorldBossRankRewardData
    {
        public string Rank;
        public string RewardType1;
        public int RewardID1;
        public int RewardNum1;
        public string RewardType2;
        public int RewardID2;
        public int RewardNum2;
    }
}
