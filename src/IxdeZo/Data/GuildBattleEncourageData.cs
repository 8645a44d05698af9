// Config row: the diamond cost and bonus of the n-th guild war encouragement.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildBattleEncourageData
    {
        public int EncourageTime;
        public int Cost;
        public float BonusValue;
    }
}
