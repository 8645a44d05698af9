/*
 * Shows a ranking page built on ConsumeRankManager's total-cost data. One LoopScrollView lists the
 * reward tiers, a second lists the ranked entries, and labels show the player's own rank and
 * amount. SetActivityInfo asks the manager for the ranking before the base page handles the
 * activity. RefreshUI then rebuilds both lists from the manager's current lists, reward tiers
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo;
using IxdeZo.UI;

    public class AllCostRankPageUI : BaseSecondPage 
    {
        UISprite rewardBg;
        UISprite rankBg;

        LoopScrollView rewardScrollView;
        LoopScrollView rankScrollView;


        GameObject myRankBg;
        UILabel label_purchase;
        UILabel label_rank;

        UISprite fullFillSprite;
        List<GameObject> RankRewardList = new List<GameObject>();

              
        public override void RefreshUI()
        {
	        RefreshRankReward();
	        RefreshRank();
        }

        void Awake()
        {
            LoadContent();
            ActivityTips = "1.消費排行榜每10分鐘更新一次\r\n2.活動期間內，消耗鑽石排名達到指定名次，可於活動結束獲得排名獎勵";
        }

        public override void SetActivityInfo(ActivityInfo activity)
        {
            // Requests the ranking from ConsumeRankManager before base.SetActivityInfo runs. The
            // lists that RefreshRank and RefreshRankReward read come from this same manager.
            Singleton<ConsumeRankManager>.Instance.GetTotalCostRank();
            base.SetActivityInfo(activity);
        }

        public void LoadContent()
        {
            rewardBg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "rewardBg");
            rankBg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "rankBg");

            rewardScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "rewardScrollView");
            rankScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "rankScrollView");

            // myRankBg is found first, so the rank and amount labels are searched only under it
            // and not across the whole page.
            myRankBg = (MMUIHelper.FindDeepChild(gameObject, "myRankBg")).gameObject;
            label_rank = MMUIHelper.FindDeepChild<UILabel>(myRankBg, "label_rank");
            label_purchase = MMUIHelper.FindDeepChild<UILabel>(myRankBg, "label_purchase");
            fullFillSprite = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fullFillSprite");

            // label_timecount is not declared in this class, yet it is assigned here so the page
            // has its countdown label.
            label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");

            
            
        }

        public void RefreshRankReward()
        {
            List<LoopItemData> dataList = new List<LoopItemData>();
            List<RankRewardInfo> infoList = new List<RankRewardInfo>();
            infoList = Singleton<ConsumeRankManager>.Instance.TotalCostRewardInfo;
            // The panel grows by 47 per tier on a base of 37, capped at 419. Three tiers give 178,
            // eight give 413, and nine or more give 419.
            rewardBg.height = (37 + infoList.Count * 47) >= 419 ? 419 : (37 + infoList.Count * 47);
            for (int i = 0; i < infoList.Count; i++)
            {
                dataList.Add(new ActivityRankRewardItemUI.RankLoopData(infoList[i]));
            }
            // CommonInitOrReset takes the wrapped data and calls OnInitRankRewardData for each
            // item widget it sets up.
            rewardScrollView.CommonInitOrReset(dataList, OnInitRankRewardData);

        }

        void OnInitRankRewardData(LoopItemObject heroData, LoopItemData itemData)
        {
            // 'as' yields null for any other data type. This callback expects only the
            // RankLoopData built in RefreshRankReward.
            ActivityRankRewardItemUI.RankLoopData data = itemData as ActivityRankRewardItemUI.RankLoopData;
            ActivityRankRewardItemUI activityService = heroData.widget.GetComponent<ActivityRankRewardItemUI>();
            activityService.SetRankReward(data.TheRankReward);
        }
        
        public void RefreshRank()
        {
            List<LoopItemData> dataList = new List<LoopItemData>();
            List<BaseRankInfo> infoList = new List<BaseRankInfo>();
            infoList = Singleton<ConsumeRankManager>.Instance.TotalCostRank;
            // A rank of zero or below means the player is not on the list, so a fixed text is
            // shown instead of a number.
            if (Singleton<ConsumeRankManager>.Instance.MyTotalCostRank <= 0)
            {
                label_rank.text = "未上榜";
            }
            else
            {
                // The rank number is wrapped in NGUI color markup, so rank 3 shows as the fixed
                // text with a colored 3.
                label_rank.text = string.Format("第[6DF144FF]{0}[-]名", Singleton<ConsumeRankManager>.Instance.MyTotalCostRank);
                
            }  
            label_purchase.text  = Singleton<ConsumeRankManager>.Instance.MyTotalCostNum.ToString();
            // Unlike the reward panel, the rank panel keeps a fixed height whatever the number of
            // entries.
            rankBg.height = 578;
            for (int i = 0; i < infoList.Count; i++)
            {
                dataList.Add(new PurchaseRankItemUI.RankLoopData(infoList[i]));
            }
            rankScrollView.CommonInitOrReset(dataList, OnInitRankData);
        }

        void OnInitRankData(LoopItemObject heroData, LoopItemData itemData)
        {
            PurchaseRankItemUI.RankLoopData data = itemData as PurchaseRankItemUI.RankLoopData;
            PurchaseRankItemUI activityService = heroData.widget.GetComponent<PurchaseRankItemUI>();
            // Each rank widget receives its BaseRankInfo through SetPvpInfo.
            activityService.SetPvpInfo(data.TheRankReward);
        }
    }
