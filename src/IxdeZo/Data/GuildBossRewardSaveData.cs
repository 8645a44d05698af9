// Save data of the guild boss rewards the player has claimed (one flag per reward, in id order).
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildBossRewardSaveData
    {
        public int GuildRankPrizeRecord;
        public List<bool> BossTotalDamagePrizeRecordList = new List<bool>();
        public List<bool> BossKillPrizeRecordList = new List<bool>();
    }
}
