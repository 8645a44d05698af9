/*
 * Defines diamond-priced offers that sit beside the seven-day activity. SevenDayActivity is the
 * config row, SevenDayDiamondActivityInfo is the live offer, and SevenDayActivitySaveData holds
 * its saved received flag. HappySevenDayManager builds one info per ID, appends the rewards of
 * further rows with that ID, and restores received flags through RefreshSaveData. FinishTask
 * checks the offer's condition (month card, ultra card or privilege level), then the received
 * flag, then the diamond price. On success it grants every reward, saves through the manager and
 * broadcasts PurchaseSevenDaily.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using FensaVel.UI;

namespace IxdeZo.Data
{
    [Serializable]
    public class SevenDayActivity
    {
        public int ID;
        public string ActivityName;
        public string LocalDesTag;
        public int Price;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
        public string NeedType;
        public int NeededNum;

    }

    public class SevenDayActivitySaveData
    {
        public int ID;
        public bool IsReceived;
    }

    public class SevenDayDiamondActivityInfo:BaseTaskInfo
    {
        public ObscuredInt Price;
        public ObscuredInt NeedNum;
        /// <summary>
        /// Starts the reward list with this row's reward only. TaskTypeKey is fixed, and NeedType
        /// must name an ActivityNeededType member or Enum.Parse throws.
        /// </summary>
        public SevenDayDiamondActivityInfo(SevenDayActivity data)
        {
            RewardList = new List<CommonRewardData>();
            ID = data.ID;
            TaskDescribe = data.ActivityName;
            TaskDesTag = data.LocalDesTag;
            Price = data.Price;
            NeedNum = data.NeededNum;
            TaskTypeKey = TaskType.PurchaseDiamond;
            TheNeededType = (ActivityNeededType)Enum.Parse(typeof(ActivityNeededType), data.NeedType);
            CommonRewardData reward = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType),
                                                   data.RewardID, data.RewardNum);
            RewardList.Add(reward);
        }

        public override string TaskSource
        {
            get { return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_1"); }
        }

        public ActivityNeededType TheNeededType
        {
            get;
            private set;
        }

        public override void FinishTask()
        {
            // Each failed condition shows a message whose action opens the matching popup, and
            // stops before the price is checked. Need types other than these three skip this
            // check.
            switch (TheNeededType)
            {
                case ActivityNeededType.MonthCard:
                    if (!Singleton<MonthCardManager>.Instance.IsMonthCardUser)
                    {
                        Action act = () =>
                        {
                            MMUIManager.Instance.OpenWindow("MonthCardPopup");
                        };
                        MessageHelper.ShowNormalMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_2"), act);
                        return;
                    }
                    break;
                case ActivityNeededType.UltraCard:
                    if (!Singleton<MonthCardManager>.Instance.IsUltraCardUser)
                    {
                        Action act = () =>
                        {
                            MMUIManager.Instance.OpenWindow("MonthCardPopup");
                        };
                        MessageHelper.ShowNormalMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_3"), act);
                        return;
                    }
                    break;
                case ActivityNeededType.Privilege:
                    // Privilege must be at least NeedNum. For example, NeedNum 3 rejects level 2
                    // and accepts level 3 or higher.
                    if (Singleton<PrivilegeManager>.Instance.UserPrivilege < NeedNum)
                    {
                        Action act = () =>
                        {
                            MMUIManager.Instance.OpenWindow("EDPurchasePopup");
                        };
                        MessageHelper.ShowNormalMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_4"), act);
                        return;
                    }
                    break;
            }
            // An offer is bought once. A received offer stops here, before the price check.
            if (IsReceived)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_318"));
                return;
            }
            // Only when IsCostAvailable accepts Price in diamonds is the offer marked received and
            // its whole reward list granted, logged and shown.
            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, Price,
                LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_5"),
                IxviVexDataLog.ConsumeChangeType.HappySevenPurchase))
            {
                isReceived = true;
                RewardHelper.GetReward(RewardList, RewardSourceType.Activity);
                RewardHelper.RewardFigureOut(RewardList, IxviVexDataLog.ChangeType.SevenDayPurchase);
                RewardHelper.ShowCommonRewardPopup(RewardList,0,0);
                // Saving goes through the manager, which writes every offer's flag together.
                Singleton<HappySevenDayManager>.Instance.SaveSevenDayData();
                Singleton<MessageManager>.Instance.CastEvent("Data", "PurchaseSevenDaily");
            }
        }

        public override bool IsCompleted
        {
            get
            {
                // Completion mirrors the purchase conditions: owning the card, or holding enough
                // privilege. Other need types are never complete, although FinishTask does not
                // block them.
                switch (TheNeededType)
                {
                    case ActivityNeededType.MonthCard:
                        return Singleton<MonthCardManager>.Instance.IsMonthCardUser;
                    case ActivityNeededType.UltraCard:
                        return Singleton<MonthCardManager>.Instance.IsUltraCardUser;
                    case ActivityNeededType.Privilege:
                        return Singleton<PrivilegeManager>.Instance.UserPrivilege >= NeedNum;
                }
                return false;
            }
        }

        public SevenDayActivitySaveData GetSaveData()
        {
            return new SevenDayActivitySaveData
            {
                ID = ID,
                IsReceived = IsReceived
            };
        }

        /// <summary>
        /// Restores only the received flag, written to the field behind IsReceived.
        /// HappySevenDayManager.LoadSevenDayData calls it for each saved ID.
        /// </summary>
        public void RefreshSaveData(SevenDayActivitySaveData data)
        {
            isReceived = data.IsReceived;
        }
    }
}
