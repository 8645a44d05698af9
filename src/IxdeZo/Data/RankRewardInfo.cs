using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// The reward of a rank range of a leaderboard.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class RankRewardInfo
    {
        public int ID;
        /// <summary>
        /// The ranks covered, as shown (e.g. "4-10").
        /// </summary>
        public string Rank;
        public CommonRewardData theReward;

        public RankRewardInfo()
        {
        }

        public RankRewardInfo(RankRewardData data)
        {
            ID = data.ID;
            Rank = data.Rank;
            theReward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardId, data.RewardNum);
        }
    }
}
