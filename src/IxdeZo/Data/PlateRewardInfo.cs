/*
 * One wheel slot built from a config row: its ID, draw weight and reward, plus the rotation window
 * used to land on the slot.
 */
using System;
using LitJson;
using IxdeZo.Utils;
namespace IxdeZo.Data
{
    public class PlateRewardInfo : RandomObject
    {
        public CommonRewardData Reward;

        public PlateRewardInfo(PlateRewardData data)
        {
            Id = data.id;
            Weight = data.weight;
            Reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.reward_type), data.reward_id, data.reward_num);
        }

        public int Min
        {
            get
            {
                // A window 40 wide around 60 × (Id - 1): Id 1 gives -20 to 20, and Id 3 gives 100
                // to 140.
                return 60 * (Id - 1) - 20;
            }
        }

        public int Max
        {
            get
            {
                return 60 * (Id - 1) + 20;
            }
        }
    }
}
