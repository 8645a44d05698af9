/*
 * Turns one invite-reward config row into a runtime entry that tracks progress toward a target,
 * grants its single reward once when claimed, and produces a small save record. The entry is built
 * from FBInviteData, its CurrentValue is compared with TargetValue to decide completion, GetReward
 * then marks it received and hands the reward to RewardHelper, and GetSaveData keeps only the id
 * and claim flag.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    [Serializable]
    public class FBInviteData
    {
        public int ID;
        public string ActivityName;//描述
        public int TargetValue;
        public string RewardType;
        public int RewardNum;
    }

    public class FBInviteSaveData
    {
        public int ID;
        public bool IsReceived;
    }

    public class FBInvitedRewardInfo
    {
        public int Id;
        public string DetailDes;
        public float TargetValue;
        /// <summary>
        /// Received entries report false, so a second GetReward call grants nothing; with
        /// CurrentValue 5 and TargetValue 5 this is true until claimed.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                if (IsReceived)
                {
                    return false;
                }
                return CurrentValue >= TargetValue;
            }
        }
        public List<CommonRewardData> RewardList;

        /// <summary>
        /// Not set by the constructor, so it starts at 0 and the entry stays incomplete until a
        /// value is assigned.
        /// </summary>
        public ObscuredFloat CurrentValue;
        public bool IsReceived;

        public FBInvitedRewardInfo(FBInviteData inviteRewardData)
        {
            Id = inviteRewardData.ID;
            DetailDes = inviteRewardData.ActivityName;
            TargetValue = inviteRewardData.TargetValue;
            RewardList = new List<CommonRewardData>();
            // Each config row yields exactly one reward; Enum.Parse throws if RewardType does not
            // name a CommonRewardType member.
            RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), inviteRewardData.RewardType), inviteRewardData.RewardNum));
        }

        public void GetReward()
        {
            if (IsCompleted)
            {
                // The flag is set before granting, so IsCompleted is already false while the
                // rewards are handed out.
                IsReceived = true;
                RewardList.ForEach(item =>
                {
                    RewardHelper.GetReward(item, RewardSourceType.Task);
                });
                RewardHelper.RewardFigureOut(RewardList, IxviVexDataLog.ChangeType.InviteFaceBookFriends);
                RewardHelper.ShowCommonRewardPopup(RewardList);

            }
        }

        /// <summary>
        /// Progress is not saved, only the id and whether it was claimed.
        /// </summary>
        public FBInviteSaveData GetSaveData()
        {
            return new FBInviteSaveData
            {
                ID = Id,
                IsReceived = IsReceived
            };
        }
    }
}
