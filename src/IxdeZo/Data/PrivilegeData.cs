using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a VIP level (ID): the purchased diamonds it needs and the daily allowances and bonuses it gives.
    /// </summary>
    [Serializable]
    public class PrivilegeData
    {
        public int ID;
        public int TargetDiamond;
        public int StageRushBuyTime;
        public int DungeonStageRushBuyTime;
        public int PvpBuyTime;
        public int BlackStoreRefreshTime;
        public int BuildTime;
        public int FastFightTime;
        public int PurchaseGoldTime;
        public int GuildStoreRefreshTime;
        public int DiamondPlateTime;
        public float OffLineProfit;
    }
}
