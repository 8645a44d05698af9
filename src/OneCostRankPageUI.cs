/*
 * Shows a consumption ranking page with two scroll lists, one for rank rewards and one for ranked
 * players, plus the local player's rank and amount. SetActivityInfo asks ConsumeRankManager for
 * the ranking. RefreshUI reads that manager's reward list, ranking list and personal figures and
 * rebuilds both LoopScrollViews. Each list gets its wrapped items and an init callback that binds
 * one item widget to its data.
 */
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

public class OneCostRankPageUI : BaseSecondPage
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
        this.ActivityTips = "1.消費排行榜每10分鐘更新一次\r\n2.活動期間內，消耗鑽石排名達到指定名次，可於活動結束獲得排名獎勵";  
    }

    public override void SetActivityInfo(ActivityInfo activity)
    {
        base.SetActivityInfo(activity);
        // Each time an activity is assigned to the page, a new ranking request goes to
        // ConsumeRankManager.
        Singleton<ConsumeRankManager>.Instance.GetOneCostRank();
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
        rankInfos = Singleton<ConsumeRankManager>.Instance.OneCostRankRewardInfo;
        // Height is a base of 37 plus 47 per reward, capped at 578. For example, 5 rewards give 37
        // + 235 = 272, while 12 rewards give 601, which is clamped to 578.
        rewardBg.height = 37 + rankInfos.Count * 47 >= 578 ? 578 : 37 + rankInfos.Count * 47;   
        for (int i = 0; i < rankInfos.Count; i++)
        {
            iteminfos.Add(new ActivityRankRewardItemUI.RankLoopData(rankInfos[i]));
        }
        // The scroll view receives the wrapped rows, with OnInitRankRewardData as its item init
        // callback.
        rewardScrollView.CommonInitOrReset(iteminfos, new LoopScrollView.ItemInitDelegate(this.OnInitRankRewardData));
    }

    private void OnInitRankRewardData(LoopItemObject heroData, LoopItemData itemData)
    {
        // Items must be RankLoopData, as RefreshRankReward builds them; an item of any other type
        // casts to null here.
        ActivityRankRewardItemUI.RankLoopData rankData = (itemData as ActivityRankRewardItemUI.RankLoopData) as ActivityRankRewardItemUI.RankLoopData;
        ActivityRankRewardItemUI rankItem = heroData.widget.GetComponent<ActivityRankRewardItemUI>();
        rankItem.SetRankReward(rankData.TheRankReward);
    }

    public void RefreshRank()
    {
        List<LoopItemData> iteminfos = new List<LoopItemData>();
        List<BaseRankInfo> rankInfos = new List<BaseRankInfo>();
        rankInfos = Singleton<ConsumeRankManager>.Instance.OneCostRankInfo;
        // A rank of zero or below means the player is not on the list and gets the fixed unranked
        // text. Otherwise the number is wrapped in an NGUI color tag, so rank 3 becomes
        // "第[6DF144FF]3[-]名".
        if (Singleton<ConsumeRankManager>.Instance.MyOneCostPowerRank <= 0)
        {
            this.label_rank.text = "未上榜";
        }
        else
        {
            this.label_rank.text = string.Format("第[6DF144FF]{0}[-]名", Singleton<ConsumeRankManager>.Instance.MyOneCostPowerRank.ToString());
        }
        this.label_purchase.text = Singleton<ConsumeRankManager>.Instance.MyOneCostNum.ToString();
        // Unlike the reward panel, the rank background keeps a fixed height of 578 whatever the
        // list length.
        rankBg.height = 578;
        for (int i = 0; i < rankInfos.Count; i++)
        {
            iteminfos.Add(new PurchaseRankItemUI.RankLoopData(rankInfos[i]));
        }
        rankScrollView.CommonInitOrReset(iteminfos, new LoopScrollView.ItemInitDelegate(this.OnInitRankData));
    }

    private void OnInitRankData(LoopItemObject heroData, LoopItemData itemData)
    {
        // Binds rank rows through PurchaseRankItemUI.SetPvpInfo, the same item type the purchase
        // rank page uses.
        PurchaseRankItemUI.RankLoopData rankData = (itemData as PurchaseRankItemUI.RankLoopData) as PurchaseRankItemUI.RankLoopData;
        PurchaseRankItemUI rankItem = heroData.widget.GetComponent<PurchaseRankItemUI>();
        rankItem.SetPvpInfo(rankData.TheRankReward);
    }
}
