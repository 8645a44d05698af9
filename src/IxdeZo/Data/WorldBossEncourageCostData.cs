// Config row: the diamond cost and attack bonus of the n-th encouragement in a world boss fight.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class WorldBossEncourageCostData
    {
        public int EncourageTime;
        public int Cost;
        public float BonusValue;
    }
}
