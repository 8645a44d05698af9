/*
 * Drives the pet ranking activity page. It finds its widgets once in Awake, then fills a chest
 * progress bar, the rank-reward list and, once rank data arrives, the player ranking list. Opening
 * the page hides the ranking list and asks PetActivityManager for rank data. The
 * "getPetActivityRank" message on the "Data" channel then shows and fills that list, while
 * "PetActivityChest" refreshes chests, prices and background. Both draw buttons pass through
 * GeniusStoreManager.ShakeHand before PetActivityManager makes the purchase.
 */
using FensaVel;
using FensaVel.UI;
using UnityEngine;
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.UI;
using XLua;

namespace IxdeZo.UI
{
    [Hotfix(HotfixFlag.Stateless)]
	[LuaCallCSharp(XLua.GenFlag.No)]
    public class PetActivityPageUI : BaseSecondPage
    {
        #region private field
        private UISprite rewardBg;
        private UISprite rankBg;
        private LoopScrollView rewardScrollView;
        private LoopScrollView rankScrollView;
        private GameObject myRankBg;
        private GameObject btn_tence;
        private GameObject btn_once;
        private UILabel label_rank;
        private UISprite fullFillSprite;
        private UILabel label_score;
        private GameObject diamond_pic;
        private UILabel label_tencePrice;
        private UILabel label_oncePrice;
        private UITexture backTexture;
        private Texture targetTexture;
        #endregion

        #region private field
        /// <summary>
        /// Background variant taken from PetActivityManager.ActivityTypeId. It keeps its last value
        /// when the activity check in RefreshUI fails, and while it is 0 the background and date
        /// setup are skipped.
        /// </summary>
        private int activityVersion = 0;
        /// <summary>
        /// Chest widgets set in the inspector. RefreshChest uses each one's Id as a key into the
        /// activity's DetailDic.
        /// </summary>
        [SerializeField]
        private ActivityChestHelper[] chests;
        private List<GameObject> RankRewardList = new List<GameObject>();
        #endregion

        /// <summary>
        /// Awake subscribes on "Data", which is the only channel OnDestroy removes, so a listener
        /// added here on another channel stays subscribed after the page is destroyed.
        /// </summary>
        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        /// <summary>
        /// Both branches need the page active and the EDActivityPopup window open. A message that
        /// arrives while the popup is closed changes nothing until the next refresh.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (gameObject.activeSelf && key == "getPetActivityRank" &&Singleton<MMUIManager>.Instance.IsWindowOpen("EDActivityPopup"))
            {
                rankScrollView.gameObject.SetActive(true);
                RefreshRank();
            }
            if (gameObject.activeSelf && key == "PetActivityChest" && Singleton<MMUIManager>.Instance.IsWindowOpen("EDActivityPopup"))
            {
                RefreshChest();
                RefreshUI();
            }
        }

        /// <summary>
        /// The list stays hidden on each enable until EventHandler receives "getPetActivityRank"
        /// for the rank data requested here.
        /// </summary>
        private void OnEnable()
        {
            rankScrollView.gameObject.SetActive(false);
            Singleton<PetActivityManager>.Instance.GetPetActivityRank();
        }

        public override void RefreshUI()
        {
            if (Singleton<EDActivityManager>.Instance.CheckActivityModel(ActivityModel.宠物排行榜))
            {
                activityVersion = Singleton<PetActivityManager>.Instance.ActivityTypeId;
            }

            if (activityVersion > 0)
            {
                ActivityInfo info = Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.宠物排行榜);

                // The version is appended to a fixed prefix, so version 2 loads
                // "NewResource/UITexture/4.6.1_a_2".
                string targetPath = "NewResource/UITexture/4.6.1_a_" + activityVersion.ToString();

                // The texture is loaded on the first refresh that reaches here and then reused by
                // later refreshes.
                if (targetTexture == null)
                {
                    targetTexture = Resources.Load<Texture>(targetPath);
                    backTexture.mainTexture = targetTexture;
                }
                else
                {
                    backTexture.mainTexture = targetTexture;
                }
                // Each version places the date label differently. Versions 2 and 3 also fill it
                // with the begin date and the day before EndDate in MM.dd form, while version 1
                // only moves it.
                if (activityVersion == 1)
                {
                    label_timecount.transform.localPosition = new Vector3(-202f, 29f, 0f);
                }
                else if (activityVersion == 2)
                {
                    label_timecount.transform.localPosition = new Vector3(53f, 153f, 0f);
                    label_timecount.text = info.BeginDate.ToString("MM.dd") + "-" + info.EndDate.AddDays(-1).ToString("MM.dd");
                }
                else if (activityVersion == 3)
                {
                    label_timecount.transform.localPosition = new Vector3(-202f, 33f, 0f);
                    label_timecount.text = info.BeginDate.ToString("MM.dd") + "-" + info.EndDate.AddDays(-1).ToString("MM.dd");
                }
            }

            // A free single draw hides the diamond icon and shows localized text in place of
            // OncePrice. The ten-draw price always shows TencePrice.
            diamond_pic.SetActive(!Singleton<PetActivityManager>.Instance.IsDrawingFree);
            if (Singleton<PetActivityManager>.Instance.IsDrawingFree)
            {
                label_oncePrice.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_33");
            }
            else
            {
                label_oncePrice.text = Singleton<PetActivityManager>.Instance.OncePrice.ToString();
            }
            label_tencePrice.text = Singleton<PetActivityManager>.Instance.TencePrice.ToString();

            RefreshChest();
            RefreshRankReward();
        }

        /// <summary>
        /// LoadContent must run first, because the click handlers are attached to btn_tence and
        /// btn_once, which it looks up.
        /// </summary>
        private void Awake()
        {
            LoadContent();
            Register("Data");
            UIEventListener.Get(btn_tence).onClick = PurchaseTenceShankehand;
            UIEventListener.Get(btn_once).onClick = PurchaseOnceShankehand;
            ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_474");
        }

        private void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
        }

        public void LoadContent()
        {
            rewardBg = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "rewardBg");
            rankBg = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "rankBg");
            rewardScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "rewardScrollView");
            rankScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "rankScrollView");
            myRankBg = MMUIHelper.FindDeepChild(this.gameObject, "myRankBg").gameObject;
            label_rank = MMUIHelper.FindDeepChild<UILabel>(myRankBg, "label_rank");
            btn_tence = MMUIHelper.FindDeepChild(this.gameObject, "btn_tence").gameObject;
            btn_once = MMUIHelper.FindDeepChild(this.gameObject, "btn_once").gameObject;
            fullFillSprite = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "fullFillSprite");
            // label_timecount is a field inherited from BaseSecondPage and is assigned here.
            label_timecount = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
            label_score = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_score");
            diamond_pic = MMUIHelper.FindDeepChild(this.gameObject, "diamond_pic").gameObject;
            label_tencePrice = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_tencePrice");
            label_oncePrice = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_oncePrice");
            backTexture = MMUIHelper.FindDeepChild<UITexture>(this.gameObject, "backTexture");
        }

        public void RefreshChest()
        {
            ActivityInfo info = Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.宠物排行榜);
            foreach (ActivityChestHelper chestHelper in chests)
            {
                chestHelper.SetChestInfo(info.DetailDic[chestHelper.Id]);
            }
            int id = 0;
            float targetValue = 0;
            float nextTargetValue = 0;
            float allScore = 0;
            // After this loop, id and targetValue belong to the last visited detail marked
            // COMPLETE_BUT_NOT_RECEIVED, or stay 0 if there is none. allScore holds the
            // TargetValue of the last visited detail.
            foreach (ActivityDetailInfo detail in info.DetailDic.Values)
            {
                if (detail.Status == ActivityDetailStatus.COMPLETE_BUT_NOT_RECEIVED)
                {
                    targetValue = detail.TargetValue;
                    id = detail.DetailId;
                }
                allScore = detail.TargetValue;
            }
            // The next milestone is read from key id + 1, so detail ids are expected to be
            // consecutive. When targetValue already reaches allScore, nextTargetValue stays 0.
            if (targetValue < allScore)
            {
                nextTargetValue = info.DetailDic[id + 1].TargetValue;
            }
            // The bar has Count + 1 equal segments: id full segments plus the reached part of the
            // gap to the next milestone. With four details, id 2 at 200, next at 300 and AllScore
            // 250, the part is 50/100 = 0.5, a segment is 1/5 = 0.2, and the fill is 0.2*2 +
            // 0.5*0.2 = 0.5.
            float finalTargetVlue = nextTargetValue - targetValue;
            float currentScore = (int)Singleton<PetActivityManager>.Instance.AllScore - targetValue;
            float subFullFill = currentScore / finalTargetVlue;
            float totalFullFill = 1.0f / (info.DetailDic.Count + 1);
            float fullFill = totalFullFill * id + subFullFill * totalFullFill;
            // Values above 1 are clamped to 1.
            fullFillSprite.fillAmount = fullFill > 1.0f ? 1.0f : fullFill;
            label_score.text = Singleton<PetActivityManager>.Instance.AllScore.ToString();
        }

        /// <summary>
        /// The single-draw click is passed to GeniusStoreManager.ShakeHand with PurchaseOnce and
        /// the button. PurchaseOnce then asks PetActivityManager to buy.
        /// </summary>
        private void PurchaseOnceShankehand(GameObject btn)
        {
            Singleton<GeniusStoreManager>.Instance.ShakeHand(PurchaseOnce, btn);
        }

        private void PurchaseTenceShankehand(GameObject btn)
        {
            Singleton<GeniusStoreManager>.Instance.ShakeHand(PurchaseTence, btn);
        }

        private void PurchaseOnce(GameObject btn)
        {
            Singleton<PetActivityManager>.Instance.PurchaseOnce();
        }

        private void PurchaseTence(GameObject btn)
        {
            Singleton<PetActivityManager>.Instance.PurchaseTence();
        }

        /// <summary>
        /// Builds one loop item per reward tier and hands the list to the scroll view, which uses
        /// OnInitRankRewardData to fill each row.
        /// </summary>
        public void RefreshRankReward()
        {
            List<LoopItemData> loopRankList = new List<LoopItemData>();
            List<PetRankRewardInfo> petActivityRankInfoList = new List<PetRankRewardInfo>();
            petActivityRankInfoList = Singleton<PetActivityManager>.Instance.RankRewardList;
            // The height is 37 plus 47 per tier, capped at 168. Two tiers give 131, and three
            // would give 178, so they are clamped to 168.
            rewardBg.height = 37 + petActivityRankInfoList.Count * 47 >= 168 ? 168 : 37 + petActivityRankInfoList.Count * 47;
            for (int i = 0; i < petActivityRankInfoList.Count; i++)
            {
                loopRankList.Add(new ActivityRankRewardItemUI.RankLoopData(petActivityRankInfoList[i]));
            }
            rewardScrollView.CommonInitOrReset(loopRankList, OnInitRankRewardData);
        }

        private void OnInitRankRewardData(LoopItemObject heroData, LoopItemData itemData)
        {
            ActivityRankRewardItemUI.RankLoopData data = itemData as ActivityRankRewardItemUI.RankLoopData;
            ActivityRankRewardItemUI activityRankReward = heroData.widget.GetComponent<ActivityRankRewardItemUI>();
            activityRankReward.SetRankReward(data.TheRankReward);
        }

        /// <summary>
        /// Runs from EventHandler after rank data arrives. It fills the ranking rows from
        /// PetActivityScoreRank and updates the own-rank label and the total score.
        /// </summary>
        public void RefreshRank()
        {
            List<LoopItemData> loopRankList = new List<LoopItemData>();
            List<PetActivityRankInfo> petActivityRankInfoList = new List<PetActivityRankInfo>();
            petActivityRankInfoList = Singleton<PetActivityManager>.Instance.PetActivityScoreRank;
            // The rank number is wrapped in NGUI color markup ([RRGGBBAA] ... [-]). A rank of 0 or
            // less replaces the whole text with a different localized string.
            label_rank.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_5", "[6DF144FF]" + Singleton<PetActivityManager>.Instance.MyRank.ToString() + "[-]");
            if (Singleton<PetActivityManager>.Instance.MyRank <= 0)
            {
                label_rank.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_34");
            }
            // Unlike the reward panel, the ranking panel keeps a fixed height of 168.
            rankBg.height = 168;
            for (int i = 0; i < petActivityRankInfoList.Count; i++)
            {
                loopRankList.Add(new PetActivityRankUI.RankLoopData(petActivityRankInfoList[i]));
            }

            rankScrollView.CommonInitOrReset(loopRankList, OnInitRankData);

            label_score.text = Singleton<PetActivityManager>.Instance.AllScore.ToString();
        }

        private void OnInitRankData(LoopItemObject heroData, LoopItemData itemData)
        {
            PetActivityRankUI.RankLoopData data = itemData as PetActivityRankUI.RankLoopData;
            PetActivityRankUI tradeScaleUI = heroData.widget.GetComponent<PetActivityRankUI>();
            tradeScaleUI.SetPvpInfo(data.TheRankReward);
        }
    }
}
