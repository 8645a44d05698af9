// Config row: the rewards of a guild war result (rows in the order win, draw, lose).
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildBattleResultRewardData
    {
        public int ID;
        public int PrizeValue1;
        public int PrizeValue2;
    }
}
