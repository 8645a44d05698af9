/*
 * Lets the player spend owned copies of one item on copies of a single reward, picked from up to
 * four offered slots. LoadContent binds the widgets and keys the four ChooseRewardItem slots 1 to
 * 4. OnInitialize wires the buttons and the scrollbar, and OnWindowOpen fills the slots from the
 * "ItemInfo" and "RewardList" hash entries. A slot click stores its id in curSelect, and the
 * scrollbar sets curNum as a share of the owned count. OpenItem then grants curNum copies of the
 * chosen reward and removes that many items, with curSelect 0 meaning no reward is chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using FensaVel.UI;

namespace IxdeZo.UI{
    public class ChooseRewardPopup : MMUIBaseWindow
    {
        GameObject btn_close;

        GameObject btn_min;
        GameObject btn_max;

        GameObject btn_sell;
        UILabel label_itemName;

        UILabel sellNum;
        UILabel label_totalNum;
        UIScrollBar scrollBar;
        UISprite barFillSprite;

        UILabel label_title;

        GameObject rewardPanel;

        ChooseRewardItem oneReward1;
        ChooseRewardItem oneReward2;
        ChooseRewardItem oneReward3;
        ChooseRewardItem oneReward4;

        /// <summary>
        /// The item being spent; its owned count is read from User.Me.CurHero.ItemInfoList on each
        /// use rather than cached here.
        /// </summary>
        ItemInfo thisItemInfo;

        List<CommonRewardData> rewardList = new List<CommonRewardData>();

        /// <summary>
        /// Maps slot ids 1 to 4 to the slot widgets; reward list index i is shown in slot i + 1,
        /// and curSelect holds one of these keys.
        /// </summary>
        Dictionary<int, ChooseRewardItem> ChooseRewardDic = new Dictionary<int, ChooseRewardItem>(); 

        /// <summary>
        /// How many items the next OpenItem call consumes; 0 means no amount has been picked
        /// through the scrollbar yet.
        /// </summary>
        ObscuredInt curNum;

        int curSelect;
        
        /// <summary>
        /// Must run before OnInitialize, whose handlers use the buttons and scrollbar found here;
        /// the slots are added to the dictionary with Add, so the keys 1 to 4 can be added only
        /// once.
        /// </summary>
        public override void LoadContent()
        {
            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "title");

            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_itemName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_itemName");
            GameObject inBg = MMUIHelper.FindDeepChild(gameObject, "inBg").gameObject;
            btn_min = MMUIHelper.FindDeepChild(inBg, "btn_min").gameObject;
            btn_max = MMUIHelper.FindDeepChild(inBg, "btn_max").gameObject;
            btn_sell = MMUIHelper.FindDeepChild(gameObject, "btn_sell").gameObject;
            sellNum = MMUIHelper.FindDeepChild<UILabel>(inBg, "sellNum");
            label_totalNum = MMUIHelper.FindDeepChild<UILabel>(inBg, "label_totalNum");
            barFillSprite = MMUIHelper.FindDeepChild<UISprite>(inBg, "fillBar");
            scrollBar = MMUIHelper.FindDeepChild<UIScrollBar>(inBg, "scrollBar");

            oneReward1 = MMUIHelper.FindDeepChild<ChooseRewardItem>(gameObject, "oneReward1");
            oneReward2 = MMUIHelper.FindDeepChild<ChooseRewardItem>(gameObject, "oneReward2");
            oneReward3 = MMUIHelper.FindDeepChild<ChooseRewardItem>(gameObject, "oneReward3");
            oneReward4 = MMUIHelper.FindDeepChild<ChooseRewardItem>(gameObject, "oneReward4");
            ChooseRewardDic.Add(1, oneReward1);
            ChooseRewardDic.Add(2, oneReward2);
            ChooseRewardDic.Add(3, oneReward3);
            ChooseRewardDic.Add(4, oneReward4);

            rewardPanel = MMUIHelper.FindDeepChild(gameObject, "rewardPanel").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            // Closing only deactivates the object, and the next OnWindowOpen resets the slots and
            // the selection.
            UIEventListener.Get(btn_close).onClick = delegate(GameObject a)
            { gameObject.SetActive(false); };
            UIEventListener.Get(btn_min).onClick = delegate(GameObject a)
            {
                scrollBar.value = 0;
            };
            UIEventListener.Get(btn_max).onClick = delegate(GameObject a)
            { scrollBar.value = 1; };

            UIEventListener.Get(btn_sell).onClick = OpenItem;

            // Maps the bar position to an amount by truncating owned × value, e.g. 10 owned at
            // 0.35 gives 3; a product under 1, including value 0, is raised to 1, so the label
            // never shows 0 after the bar moves.
            scrollBar.onChange.Add(new EventDelegate(() =>
            {
                barFillSprite.fillAmount = scrollBar.value;

                if (thisItemInfo != null)
                {
                    curNum = (int)((int)User.Me.CurHero.ItemInfoList[thisItemInfo] * (scrollBar.value));
                    if (((int)User.Me.CurHero.ItemInfoList[thisItemInfo] * (scrollBar.value)) < 1)
                    {
                        curNum = 1;
                    }
                    label_totalNum.text = curNum.ToString() + "/" + User.Me.CurHero.ItemInfoList[thisItemInfo];
                }
            }));
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);


            // Every slot is hidden and reset first, so slots left over from a longer reward list
            // on an earlier open stay hidden.
            foreach (KeyValuePair<int, ChooseRewardItem> OneReward in ChooseRewardDic)
            {
                OneReward.Value.gameObject.SetActive(false);
            }
            foreach (KeyValuePair<int, ChooseRewardItem> OneReward in ChooseRewardDic)
            {
                OneReward.Value.ResetUI();
            }

            // Keys missing from the hash leave the values from the previous open in place.
            if (hash.Contains("ItemInfo"))
            {
                thisItemInfo = hash["ItemInfo"] as ItemInfo;
            }
            if (hash.Contains("RewardList"))
            {
                rewardList = hash["RewardList"] as List<CommonRewardData>;
                // The slots are keyed 1 to 4, so the list holds at most four rewards.
                for (int i = 0; i < rewardList.Count; i++)
                {
                    ChooseRewardDic[i + 1].gameObject.SetActive(true);
                    ChooseRewardDic[i + 1].RefreshUI(i + 1, rewardList[i]);
                    ChooseRewardDic[i + 1].ChooseCallBack = ChooseItem;
                }
            }

            // The selection is cleared on each open, so OpenItem rejects a press until a slot is
            // clicked.
            curSelect = 0;

            RefreshUI();

            rewardPanel.GetComponent<UIGrid>().enabled = true;
        }

        /// <summary>
        /// Callback that each shown slot invokes with its id; all slots are reset before the id is
        /// stored.
        /// </summary>
        void ChooseItem(int id)
        {
            foreach (KeyValuePair<int, ChooseRewardItem> OneReward in ChooseRewardDic)
            {
                OneReward.Value.ResetUI();
            }
            curSelect = id;
        }

        /// <summary>
        /// Puts the amount and the bar back to 0 and relabels the owned count; thisItemInfo must be
        /// set, since its name is read directly.
        /// </summary>
        void RefreshUI()
        {
            curNum = 0;
            scrollBar.value = 0;

            label_itemName.text = thisItemInfo.LocalName;
            label_totalNum.text = curNum.ToString() + "/" + User.Me.CurHero.ItemInfoList[thisItemInfo];
        }

        void OpenItem(GameObject btn)
        {
            if (curSelect == 0 || !ChooseRewardDic.ContainsKey(curSelect))
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_522"));
                return;
            }
            // While no amount is picked, a press only moves the bar to one unit, e.g. 1/4 = 0.25
            // for 4 owned, and a second press spends the items.
            if (((int)curNum) == 0)
            {
                curNum = 1;

                scrollBar.value = 1.0f / ((int)User.Me.CurHero.ItemInfoList[thisItemInfo]);
            
                return;
            }
            List<CommonRewardData> rewards = new List<CommonRewardData>();

            // The chosen reward is added once per consumed item, so an amount of 3 gives a list of
            // three identical entries.
            for (int i = 0; i < (int)curNum; i++)
            {
                rewards.Add(ChooseRewardDic[curSelect].currentReward);
            }

            // The rewards are granted and displayed before the items are removed from the hero.
            RewardHelper.GetReward(rewards, RewardSourceType.FromItem);
            RewardHelper.ShowCommonRewardPopup(rewards);
            User.Me.CurHero.RemoveItem(thisItemInfo, curNum);
            // When none remain the window closes; otherwise the selection, the slots and the
            // amount are reset for another round.
            if ((int)User.Me.CurHero.ItemInfoList[thisItemInfo] < 1)
            {
                gameObject.SetActive(false);
                return;
            }
            curSelect = 0;
            foreach (KeyValuePair<int, ChooseRewardItem> OneReward in ChooseRewardDic)
            {
                OneReward.Value.ResetUI();
            }
            RefreshUI();
            
        }

    }

    /// <summary>
    /// Shows one attribute bonus: the UILabel on this object holds the attribute name, and its
    /// child label_bonus holds the value.
    /// </summary>
    public class ColorAttriUI : MonoBehaviour
    {
        UILabel attriDes;
        UILabel attriValue;

        void Awake()
        {
            attriDes = GetComponent<UILabel>();
            attriValue = transform.FindChild("label_bonus").GetComponent<UILabel>();
        }
        void Start()
        {        }
        void Update()
        {        }

        /// <summary>
        /// The "0" format rounds the value to a whole number and a plus sign is prefixed, e.g. 12.6
        /// shows as +13.
        /// </summary>
        public void SetAttri(FLAttri attri, float value)
        {
            attriDes.text = AttributeUIUtil.GetFLAttriString(attri);
            attriValue.text = "+" + value.ToString("0");
        }

        /// <summary>
        /// The value label sits two depth steps above the name, so it is drawn over it.
        /// </summary>
        public void SetDepth(int depth)
        {
            attriDes.depth = depth;
            attriValue.depth = depth + 2;
        }
    }
}
