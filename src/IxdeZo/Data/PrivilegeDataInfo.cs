/*
 * Holds one VIP level's config row in obscured form. The constructor copies each PrivilegeData
 * allowance into an ObscuredInt or ObscuredFloat, which the anti-cheat library keeps encrypted in
 * memory. Level comes from the row's ID and stays a plain int.
 */
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// What a VIP level gives: daily purchase allowances, lucky wheel spins and the offline bonus.
    /// </summary>
    public class PrivilegeDataInfo
    {
        public int Level;
        /// <summary>
        /// PrivilegeManager compares the bought diamonds against this to decide whether the level
        /// is reached.
        /// </summary>
        public ObscuredInt TargetDiamond;
        public ObscuredInt StageRushBuyTime;
        public ObscuredInt DungeonStageRushBuyTime;
        public ObscuredInt PvpBuyTime;
        public ObscuredInt BlackStoreRefreshTime;
        public ObscuredInt BuildTime;
        public ObscuredInt FastFightTime;
        public ObscuredInt PurchaseGoldTime;
        public ObscuredInt GuildStoreRefreshTime;
        public ObscuredInt DiamondPlateTime;
        public ObscuredFloat OffLineProfit;

        /// <summary>
        /// Each int and float converts implicitly into its obscured type, so a row left at its
        /// defaults gives all-zero allowances.
        /// </summary>
        public PrivilegeDataInfo(PrivilegeData data)
        {
            Level = data.ID;
            TargetDiamond = data.TargetDiamond;
            StageRushBuyTime = data.StageRushBuyTime;
            DungeonStageRushBuyTime = data.DungeonStageRushBuyTime;
            PvpBuyTime = data.PvpBuyTime;
            BlackStoreRefreshTime = data.BlackStoreRefreshTime;
            BuildTime = data.BuildTime;
            FastFightTime = data.FastFightTime;
            PurchaseGoldTime = data.PurchaseGoldTime;
            GuildStoreRefreshTime = data.GuildStoreRefreshTime;
            DiamondPlateTime = data.DiamondPlateTime;
            OffLineProfit = data.OffLineProfit;
        }
    }
}
