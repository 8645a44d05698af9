/*
 * Shows the cumulative-purchase ranking: one scroll list of rank-reward tiers, one of ranked
 * entries, and the player's own rank and purchase total. SetActivityInfo asks
 * PurchaseRankManager.GetTotalPurchaseRank for the ranking. RefreshUI then reads the manager's
 * cached lists and values and rebuilds both scroll views, so it shows whatever the manager holds
 * when it is called. Unlike the other activity pages, this one registers no message listener.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.UI;
using IxdeZo.Data;

public class TotalPurchaseRankPageUI : BaseSecondPage
{
    private UISprite rewardBg;
    private UISprite rankBg;
    private LoopScrollView rewardScrollView;
    private LoopScrollView rankScrollView;
    private GameObject myRankBg;
    private UILabel label_purchase;
    private UILabel label_rank;
    private UISprite fullFillSprite;

     private List<GameObject> RankRewardList = new List<GameObject>(); 

    public override void RefreshUI()
    {
        RefreshRankReward();
        RefreshRank();

    }

    private void Awake()
    {
        LoadContent();
        // The tips here are a fixed literal string, not a localization key.
        ActivityTips = "1.儲值排行榜每10分鐘更新一次\r\n2.活動期間內，儲值排名達到指定名次，可於活動結束獲得排名獎勵";
      
    }

    public override void SetActivityInfo(ActivityInfo activity)
    {
        base.SetActivityInfo(activity);
        Singleton<PurchaseRankManager>.Instance.GetTotalPurchaseRank();
    }

    public void LoadContent()
    {
        rewardBg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "rewardBg");
        rankBg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "rankBg");
        rewardScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "rewardScrollView");
        rankScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "rankScrollView");
        myRankBg = MMUIHelper.FindDeepChild(gameObject, "myRankBg").gameObject;
        label_rank = MMUIHelper.FindDeepChild<UILabel>(myRankBg, "label_rank");
        label_purchase = MMUIHelper.FindDeepChild<UILabel>(myRankBg, "label_purchase");
        fullFillSprite = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fullFillSprite");
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");

    }

    public void RefreshRankReward()
    {
        List<LoopItemData> listData = new List<LoopItemData>(); 
        List<RankRewardInfo> rankRewardList = new List<RankRewardInfo>();
        //重新获取数据列表
        rankRewardList = Singleton<PurchaseRankManager>.Instance.TotalPurchaseRankRewardInfo;
      
        // The reward background grows by 47 per tier on a base of 37 and is capped at 578. For
        // example, 5 tiers give 37 + 235 = 272, while 12 tiers give 601 and are clamped to 578.
        // The cap first applies at 12 tiers.
        rewardBg.height = 37 + rankRewardList.Count * 47 >= 578 ? 578 : 37 + rankRewardList.Count * 47;
        for (int i = 0; i < rankRewardList.Count; i++)
        {
            listData.Add(new ActivityRankRewardItemUI.RankLoopData(rankRewardList[i]));
        }

        rewardScrollView.CommonInitOrReset(listData, OnInitRankRewardData);
    }

    private void OnInitRankRewardData(LoopItemObject heroData, LoopItemData itemData)
    {
        ActivityRankRewardItemUI.RankLoopData staminaData = itemData as ActivityRankRewardItemUI.RankLoopData;
        ActivityRankRewardItemUI loopDataHandle = heroData.widget.GetComponent<ActivityRankRewardItemUI>();
        loopDataHandle.SetRankReward(staminaData.TheRankReward);
    }

    public void RefreshRank()
    {
        List<LoopItemData> listData = new List<LoopItemData>(); 
        List<BaseRankInfo> rankList = new List<BaseRankInfo>();

        //重新获取数据列表
        rankList = Singleton<PurchaseRankManager>.Instance.TotalPurchaseRank;
        // A rank of zero or less counts as not ranked and shows a fixed text. Any other rank is
        // wrapped in an NGUI colour tag that [-] closes.
        if (Singleton<PurchaseRankManager>.Instance.MyTotalPurchaseRank <= 0)
            label_rank.text = "未上榜";
        else
        label_rank.text = string.Format("第[6DF144FF]{0}[-]名", Singleton<PurchaseRankManager>.Instance.MyTotalPurchaseRank.ToString());
        label_purchase.text = Singleton<PurchaseRankManager>.Instance.MyTotalPurchaseNum.ToString();

        // The rank background always gets the same 578 height, whatever the number of entries.
        rankBg.height = 578;
        for (int i = 0; i < rankList.Count; i++)
        {
            listData.Add(new PurchaseRankItemUI.RankLoopData(rankList[i]));
        }

        rankScrollView.CommonInitOrReset(listData, OnInitRankData);
    }

    private void OnInitRankData(LoopItemObject heroData, LoopItemData itemData)
    {
        PurchaseRankItemUI.RankLoopData staminaData = itemData as PurchaseRankItemUI.RankLoopData;
        PurchaseRankItemUI loopDataHandle = heroData.widget.GetComponent<PurchaseRankItemUI>();
        // Each reused rank row is rebound through SetPvpInfo with the entry its data carries.
        loopDataHandle.SetPvpInfo(staminaData.TheRankReward);
    }
}
