/*
 * Turns a stage chest config row into a reward list. The constructor copies the Id and passes each
 * of the row's three type, id and amount triples to AddReward, which skips a slot with no type
 * name and drops any reward that RewardHelper returns as null.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The chest of every tenth stage: Id n is claimable once the hero passed stage n*10.
    /// </summary>
    public class StageChestInfo
    {
        public int Id;
        public List<CommonRewardData> RewardList = new List<CommonRewardData>();

        public StageChestInfo(StageChestData data)
        {
            Id = data.Id;
            AddReward(data.RewardType1, data.RewardId1, data.RewardNum1);
            AddReward(data.RewardType2, data.RewardId2, data.RewardNum2);
            AddReward(data.RewardType3, data.RewardId3, data.RewardNum3);
        }

        void AddReward(string type, int id, int num)
        {
            if (string.IsNullOrEmpty(type))
            {
                return;
            }
            // A non-empty type must be a CommonRewardType member name, or Enum.Parse throws.
            CommonRewardData reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), type), id, num);
            if (reward != null)
            {
                RewardList.Add(reward);
            }
        }
    }
}
