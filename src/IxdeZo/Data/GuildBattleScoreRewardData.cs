// Config row: what a player's guild war score earns once it reaches GetScore.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildBattleScoreRewardData
    {
        public int ID;
        public int GetScore;
        public int PrizeValue1;
        public int PrizeValue2;
    }
}
