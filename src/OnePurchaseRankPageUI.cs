/*
 * Shows a purchase ranking page with a rank reward list, a ranked player list, and the local
 * player's rank and purchase total. It follows the same flow as OneCostRankPageUI but reads
 * PurchaseRankManager. SetActivityInfo requests the ranking, and RefreshUI rebuilds both
 * LoopScrollViews from the manager's reward list, ranking list and personal figures. Each list has
 * an init callback that fills one row.
 */
using System;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using Object = UnityEngine.Object;

public class OnePurchaseRankPageUI : BaseSecondPage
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
        this.RefreshRankReward();
        this.RefreshRank();
    }

    private void Awake()
    {
        this.LoadContent();
        this.ActivityTips = "1.儲值排行榜每10分鐘更新一次\r\n2.活動期間內，儲值排名達到指定名次，可於活動結束獲得排名獎勵";  
    }

    public override void SetActivityInfo(ActivityInfo activity)
    {
        base.SetActivityInfo(activity);
        // A new ranking request is sent to PurchaseRankManager every time an activity is assigned
        // to the page.
        Singleton<PurchaseRankManager>.Instance.GetOnePurchaseRank();
    }

    public void LoadContent()
    {
		rewardBg = MMUIHelper.FindDeepChild<UISprite>(base.gameObject, "rewardBg");
        rankBg = MMUIHelper.FindDeepChild<UISprite>(base.gameObject, "rankBg");
        rewardScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(base.gameObject, "rewardScrollView");
		rankScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(base.gameObject, "rankScrollView");
        myRankBg = MMUIHelper.FindDeepChild(base.gameObject, "myRankBg").gameObject;
        this.label_rank = MMUIHelper.FindDeepChild<UILabel>(myRankBg, "label_rank");
        this.label_purchase = MMUIHelper.FindDeepChild<UILabel>(myRankBg, "label_purchase");
        this.fullFillSprite = MMUIHelper.FindDeepChild<UISprite>(base.gameObject, "fullFillSprite");
        this.label_timecount = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "label_timecount");
    }

    public void RefreshRankReward()
    {
        List<LoopItemData> iteminfos = new List<LoopItemData>();
        List<RankRewardInfo> rankInfos = new List<RankRewardInfo>();
        rankInfos = Singleton<PurchaseRankManager>.Instance.OnePurchaseRankRewardInfo;
        // Height is 37 plus 47 per reward, capped at 578. For example, 3 rewards give 37 + 141 =
        // 178, while 12 give 601, which is clamped to 578.
        rewardBg.height = 37 + rankInfos.Count * 47 >= 578 ? 578 : 37 + rankInfos.Count * 47;   
        for (int i = 0; i < rankInfos.Count; i++)
        {
            iteminfos.Add(new ActivityRankRewardItemUI.RankLoopData(rankInfos[i]));
        }
        // OnInitRankRewardData is the per-row init callback for the reward list.
        rewardScrollView.CommonInitOrReset(iteminfos, new LoopScrollView.ItemInitDelegate(this.OnInitRankRewardData));
    }

    private void OnInitRankRewardData(LoopItemObject heroData, LoopItemData itemData)
    {
        // Rows must be RankLoopData as built in RefreshRankReward; any other type would cast to
        // null here.
        ActivityRankRewardItemUI.RankLoopData rankData = (itemData as ActivityRankRewardItemUI.RankLoopData) as ActivityRankRewardItemUI.RankLoopData;
        ActivityRankRewardItemUI rankItem = heroData.widget.GetComponent<ActivityRankRewardItemUI>();
        rankItem.SetRankReward(rankData.TheRankReward);
    }

    public void RefreshRank()
    {
        List<LoopItemData> iteminfos = new List<LoopItemData>();
        List<BaseRankInfo> rankInfos = new List<BaseRankInfo>();
        rankInfos = Singleton<PurchaseRankManager>.Instance.OnePurchaseRank;
        // Zero or negative means unranked and shows the fixed unranked text. A positive rank such
        // as 7 is formatted into "第[6DF144FF]7[-]名", where the bracket tags color the number in
        // the NGUI label.
        if (Singleton<PurchaseRankManager>.Instance.MyOnePurchaseRank <= 0)
        {
            this.label_rank.text = "未上榜";
        }
        else
        {
            this.label_rank.text = string.Format("第[6DF144FF]{0}[-]名", Singleton<PurchaseRankManager>.Instance.MyOnePurchaseRank.ToString());
        }
        // The personal total comes straight from MyOnePurchaseNum and is shown whether or not the
        // player is ranked.
        this.label_purchase.text = Singleton<PurchaseRankManager>.Instance.MyOnePurchaseNum.ToString();
        // The rank background keeps a fixed height regardless of how many rank entries there are.
        rankBg.height = 578;
        for (int i = 0; i < rankInfos.Count; i++)
        {
            iteminfos.Add(new PurchaseRankItemUI.RankLoopData(rankInfos[i]));
        }
        rankScrollView.CommonInitOrReset(iteminfos, new LoopScrollView.ItemInitDelegate(this.OnInitRankData));
    }

    private void OnInitRankData(LoopItemObject heroData, LoopItemData itemData)
    {
        // Rank rows are filled by PurchaseRankItemUI.SetPvpInfo with the entry stored in the
        // wrapper.
        PurchaseRankItemUI.RankLoopData rankData = (itemData as PurchaseRankItemUI.RankLoopData) as PurchaseRankItemUI.RankLoopData;
        PurchaseRankItemUI rankItem = heroData.widget.GetComponent<PurchaseRankItemUI>();
        rankItem.SetPvpInfo(rankData.TheRankReward);
    }
}
