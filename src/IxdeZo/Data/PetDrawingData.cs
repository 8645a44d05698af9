/*
 * Pet drawing items and pet eggs with their save forms. PetDrawingItemInfo is a RandomObject built
 * from a config row; GetPetDrawingReward rolls a drop from PetDropManager for the row's
 * RandomEvent and takes over its reward and drawing weight, which gives the item its weight for a
 * later weighted pick. Save and load carry that reward and weight across sessions. PetEggInfo
 * holds an id and a reward list and stores the list as one JSON string in
 * PetEggSaveData.RewardSaveKey.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    [Serializable]
    public class PetDrawingItemData
    {
        public int ID;
        public int RandomEvent;
    }

    public class PetDrawingSaveData
    {
        public int ID;
        public CommonRewardSaveData rewardData;
        public int Weight;
    }

    public class PetDrawingItemInfo : RandomObject
    {
        public CommonRewardData Reward;
        public PetDrawingItemData TheData;

        public PetDrawingItemInfo(PetDrawingItemData data)
        {
            Id = data.ID;
            TheData = data;
        }

        public void GetPetDrawingReward()
        {
            var drop = Singleton<PetDropManager>.Instance.GetRandomDrop(TheData.RandomEvent);
            Reward = drop.TheReward;
            // Overwrites the inherited Weight, so the drop decides how likely this item is in the
            // next weighted pick.
            Weight = drop.DrawingWeight;
        }

        /// <summary>
        /// Reward must be set first, by GetPetDrawingReward or LoadSaveData; only the reward and
        /// weight are written.
        /// </summary>
        public PetDrawingSaveData GetSaveData()
        {
            return new PetDrawingSaveData
            {
                rewardData = Reward.GetSaveData(),
                Weight = Weight
            };
        }

        /// <summary>
        /// Id and TheData are left alone, so this belongs on an item already built from its config
        /// row.
        /// </summary>
        public void LoadSaveData(PetDrawingSaveData data)
        {
            Reward = new CommonRewardData(data.rewardData);
            Weight = data.Weight;
        }
    }

    public class PetEggInfo
    {
        public int ID;
        public List<CommonRewardData> RewardList = new List<CommonRewardData>();

        public PetEggInfo(List<CommonRewardData> theList, int i)
        {
            RewardList.Clear();
            // The passed list is kept by reference, so later changes to the caller's list show up
            // in this egg.
            RewardList = theList;
            ID = i;
        }

        public PetEggInfo(PetEggSaveData data)
        {
            ID = data.ID;
            // RewardSaveKey holds the JSON array that GetSaveData writes, one saved entry per
            // reward.
            var list = JsonHelper.JsonToClasses<CommonRewardSaveData>(data.RewardSaveKey);

            if (RewardList == null)
            {
                RewardList = new List<CommonRewardData>();
            }
            RewardList.Clear();
            foreach (var commonRewardSaveData in list)
            {
                RewardList.Add(new CommonRewardData(commonRewardSaveData));
            }
        }

        public PetEggSaveData GetSaveData()
        {
            var data = new PetEggSaveData();
            data.ID = ID;
            var list = new List<CommonRewardSaveData>();
            foreach (var commonRewardData in RewardList)
            {
                list.Add(commonRewardData.GetSaveData());
            }
            data.RewardSaveKey = JsonHelper.Serialize(list);
            return data;
        }
    }

    public class PetEggSaveData
    {
        public int ID;
        public string RewardSaveKey;
    }
}
