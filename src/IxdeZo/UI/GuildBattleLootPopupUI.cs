/*
 * Guild battle reward popup with three tabs. Tab 1 shows three result reward bars, tab 2 shows a
 * looping scroll of score rewards, and tab 3 shows a list of rank rewards plus the player's own
 * guild score and rank. Each tab handler swaps the tab sprites, shows only its own panel, stores
 * curTagMode and calls RefreshUI, which draws the panel for that mode. Reward data comes from
 * GuildBattleManager and LocalData. The popup also redraws when "refreshWorldBossLoot" arrives on
 * the "Data" channel, and its two subscriptions are added in OnInitialize and removed in
 * OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.Utils;
using FensaVel.UI;
using UnityEngine;
using XLua;


namespace IxdeZo.UI
{
    /// <summary>
    /// Wraps one score reward entry so it can be handed to LoopScrollView, which takes LoopItemData
    /// rows.
    /// </summary>
    public class GuildBattleScoreRewardScrollData : LoopItemData
    {
        public GuildBattleScoreRewardData bdata;
        public GuildBattleScoreRewardScrollData(GuildBattleScoreRewardData data)
        {
            bdata = data;

        }
    }
}

namespace IxdeZo.UI
{
    [Hotfix]
    [LuaCallCSharp]
    public class GuildBattleLootPopupUI : MMUIBaseWindow
    {
        /// <summary>
        /// Prefab for one rank reward row. RefreshRankRewardScroll instantiates one copy per entry
        /// and needs a WorldBossRankPrizeLineUI on it.
        /// </summary>
        public GameObject PRankColumnPrefeb;
        GameObject closeBtn;
        GameObject resultPart;
        GameObject scorePart;
        GameObject rankPart;
        GameObject optionTag1;
        GameObject optionTag2;
        GameObject optionTag3;
        UIScrollView scoreRewardScroll;
        GameObject resultBar1;
        GameObject resultBar2;
        GameObject resultBar3;
        GameObject myGuildBar;

        /// <summary>
        /// RefreshUI reads 1 as the result tab, 2 as the score tab and any other value as the rank
        /// tab. Each tab handler sets it before redrawing.
        /// </summary>
        public int curTagMode = 1;

        public GuildBattleLootPopupUI()
        {

        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register("Data");
            UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
            UIEventListener.Get(optionTag1).onClick = OnTag1Click;
            UIEventListener.Get(optionTag2).onClick = OnTag2Click;
            UIEventListener.Get(optionTag3).onClick = OnTag3Click;
        }

        /// <summary>
        /// Every opening lands on tab 1. The rank panel turned on here is hidden again by
        /// OnTag1Click, which leaves only the result panel visible and redraws it.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            optionTag1.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag2.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag3.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag1.GetComponent<UISprite>().spriteName = "4.1_button_2_1";
            rankPart.SetActive(false);
            scorePart.SetActive(false);
            resultPart.SetActive(false);
            rankPart.SetActive(true);
            OnTag1Click(optionTag1);
        }

        public override void LoadContent()
        {
            closeBtn = MMUIHelper.FindDeepChild(this.gameObject, "CloseButton").gameObject;
            rankPart = MMUIHelper.FindDeepChild(this.gameObject, "rankReward").gameObject;
            scorePart = MMUIHelper.FindDeepChild(this.gameObject, "scoreReward").gameObject;
            resultPart = MMUIHelper.FindDeepChild(this.gameObject, "resultReward").gameObject;
            optionTag1 = MMUIHelper.FindDeepChild(this.gameObject, "tag1state").gameObject;
            optionTag2 = MMUIHelper.FindDeepChild(this.gameObject, "tag2state").gameObject;
            optionTag3 = MMUIHelper.FindDeepChild(this.gameObject, "tag3state").gameObject;
            scoreRewardScroll = MMUIHelper.FindDeepChild(this.gameObject, "scoreScroll").gameObject.GetComponent<UIScrollView>();
            resultBar1 = MMUIHelper.FindDeepChild(this.gameObject, "guildwin").gameObject;
            resultBar2 = MMUIHelper.FindDeepChild(this.gameObject, "guildfair").gameObject;
            resultBar3 = MMUIHelper.FindDeepChild(this.gameObject, "guildlose").gameObject;
            myGuildBar = MMUIHelper.FindDeepChild(this.gameObject, "mydRank").gameObject;

        }

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
            // Obsolete takes this handler off again, together with the message listener added on
            // the line above.
            Singleton<NewLogicManager>.Instance.NewLogicEvent += this.HandleNewLogicChange;
        }

        /// <summary>
        /// Undoes both subscriptions from Register. OnDestroy calls it so the two managers stop
        /// holding handlers of a destroyed window.
        /// </summary>
        public void Obsolete()
        {
            Singleton<NewLogicManager>.Instance.NewLogicEvent -= this.HandleNewLogicChange;
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
        }

        public override void OnDestroy()
        {
            Obsolete();
            base.OnDestroy();
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // While the popup object is inactive, messages cause no redraw, and the next
            // OnWindowOpen redraws anyway.
            if (this.gameObject.activeSelf == false)
            {
                return;
            }
            switch (key)
            {
                case "refreshWorldBossLoot":
                    RefreshUI();
                    break;
            }
        }

        public void HandleNewLogicChange(string key)
        {
        }

        void OnCloseBtnClick(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("GuildBattleLootPopup");
        }

        void OnTag1Click(GameObject btn)
        {
            // All three tabs are reset to the unselected sprite before the clicked tab gets the
            // selected one, so only one tab looks selected.
            optionTag1.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag2.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag3.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag1.GetComponent<UISprite>().spriteName = "4.1_button_2_1";
            // Every panel is hidden before this tab's own panel is shown, so only one panel stays
            // visible.
            rankPart.SetActive(false);
            scorePart.SetActive(false);
            resultPart.SetActive(false);
            resultPart.SetActive(true);
            this.curTagMode = 1;
            RefreshUI();
        }

        void OnTag2Click(GameObject btn)
        {
            // Same steps as OnTag1Click, but for the score panel and mode 2.
            optionTag1.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag2.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag3.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag2.GetComponent<UISprite>().spriteName = "4.1_button_2_1";
            rankPart.SetActive(false);
            scorePart.SetActive(false);
            resultPart.SetActive(false);
            scorePart.SetActive(true);
            this.curTagMode = 2;
            RefreshUI();
        }

        void OnTag3Click(GameObject btn)
        {
            // Same steps as OnTag1Click, but for the rank panel and mode 3.
            optionTag1.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag2.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag3.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            optionTag3.GetComponent<UISprite>().spriteName = "4.1_button_2_1";
            rankPart.SetActive(false);
            scorePart.SetActive(false);
            resultPart.SetActive(false);
            rankPart.SetActive(true);
            this.curTagMode = 3;
            RefreshUI();
        }

        public void RefreshUI()
        {
            if (curTagMode == 1)
            {
                // ResultRewardInfoList needs at least three entries, used in the same order as the
                // three bars.
                resultBar1.GetComponent<GuildBattleResultRewardUI>().Refresh(Singleton<GuildBattleManager>.Instance.ResultRewardInfoList[0]);
                resultBar2.GetComponent<GuildBattleResultRewardUI>().Refresh(Singleton<GuildBattleManager>.Instance.ResultRewardInfoList[1]);
                resultBar3.GetComponent<GuildBattleResultRewardUI>().Refresh(Singleton<GuildBattleManager>.Instance.ResultRewardInfoList[2]);
            }
            else if (curTagMode == 2)
            {
                RefreshScoreRewardScroll();
            }
            else
            {
                RefreshRankRewardScroll();
                // A value of zero or below shows the text without a number, and MyGuildRank below
                // follows the same rule.
                if (Singleton<GuildBattleManager>.Instance.MyGuildMMR > 0)
                {
                    myGuildBar.transform.FindChild("myGuildDamage").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_44", Singleton<GuildBattleManager>.Instance.MyGuildMMR);
                }
                else
                {
                    myGuildBar.transform.FindChild("myGuildDamage").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_45");
                }
                if (Singleton<GuildBattleManager>.Instance.MyGuildRank > 0)
                {
                    myGuildBar.transform.FindChild("myGuildRank").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_46", Singleton<GuildBattleManager>.Instance.MyGuildRank);
                }
                else
                {
                    myGuildBar.transform.FindChild("myGuildRank").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_47");
                }
            }

        }

        private void RefreshRankRewardScroll()
        {
            // Rows are rebuilt on every refresh, and the old children are destroyed first so that
            // returning to tab 3 does not add a second set.
            GameObject ItemParent = MMUIHelper.FindDeepChild(rankPart, "ItemParent").gameObject;
            MMUIHelper.DestroyAllChildren(ItemParent.transform);

            for (int i = 0; i < MonoSingleton<LocalData>.Instance.GuildBattleRankRewardDataList.Count; i++)
            {
                GuildBattleRankRewardData data = MonoSingleton<LocalData>.Instance.GuildBattleRankRewardDataList[i];
                GameObject go = UnityEngine.Object.Instantiate(PRankColumnPrefeb);
                // Setting transform.parent keeps the world transform, so scale and position are
                // then set in local space. Rows start at y 400 and step down 58 each, so row 0
                // sits at 400, row 1 at 342 and row 2 at 284, all at x -155.
                go.transform.parent = ItemParent.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = new Vector3(-155, 400 - i * 58, 0);
                go.GetComponent<WorldBossRankPrizeLineUI>().Init(data, i);
            }
        }

        public void RefreshScoreRewardScroll()
        {
            List<GuildBattleScoreRewardData> list = new List<GuildBattleScoreRewardData>();
            list = MonoSingleton<LocalData>.Instance.GuildBattleScoreRewardDataList;
            List<LoopItemData> source2 = new List<LoopItemData>();
            for (int i = 0; i < list.Count; i++)
            {
                GuildBattleScoreRewardScrollData itemData = new GuildBattleScoreRewardScrollData(list[i]);
                source2.Add(itemData);
            }
            // The LoopScrollView on the scroll object gets one wrapper per LocalData entry and
            // fills its rows through OnInitMemberKRewardData.
            scoreRewardScroll.gameObject.GetComponent<LoopScrollView>().CommonInitOrReset(source2, OnInitMemberKRewardData);
        }

        private void OnInitMemberKRewardData(LoopItemObject member, LoopItemData itemData)
        {
            // The rows were built as GuildBattleScoreRewardScrollData in RefreshScoreRewardScroll,
            // so this cast matches. Each row's GuildBattleScoreRewardColumnUI then gets the
            // wrapped entry.
            var dic = (itemData as GuildBattleScoreRewardScrollData);
            var line = member.widget.GetComponent<GuildBattleScoreRewardColumnUI>();
            line.InitColumn(dic.bdata);
        }
    }
}
