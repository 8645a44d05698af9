/*
 * Encouragement window. It shows the current HP and attack bonuses, how many times each has been
 * bought, the next diamond cost, and a newest-first log. Each buy button checks the count cap of
 * 20 and the player's diamonds, then opens a confirmation popup. The popup calls DoHPEncourage or
 * DoAtkEncourage only when the player accepts. RefreshPage runs on open and whenever an
 * "EncouragePageRefresh" message arrives on the "Data" channel while the window is active.
 */
using IxdeZo.Data;
using FensaVel.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Row data holding one encourage log entry for the log scroll.
    /// </summary>
    public class EncourageLogScrollData : LoopItemData
    {
        public EncourageLog thisLogInfo;
        public EncourageLogScrollData(EncourageLog info)
        {
            thisLogInfo = info;
        }
    }

    public class GuildBattleEncouragePopupUI : MMUIBaseWindow
    {
        private GameObject closeBtn;
        private UILabel HPBonusLabel;
        private UILabel AtkBonusLabel;
        private UILabel HPEncCountLabel;
        private UILabel AtkEncCountLabel;
        private GameObject HPEncButton;
        private GameObject AtkEncButton;
        private UILabel HPCurCostLabel;
        private UILabel AtkCurCostLabel;
        private LoopScrollView LogScroll;
        public override void OnInitialize()
        {
            base.OnInitialize();
            Register("Data");
            UIEventListener.Get(closeBtn).onClick = OnButtonClick;
            UIEventListener.Get(HPEncButton).onClick = OnButtonClick;
            UIEventListener.Get(AtkEncButton).onClick = OnButtonClick;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshPage();
        }

        public override void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void LoadContent()
        {
            closeBtn = MMUIHelper.FindDeepChild(gameObject, "closebtn").gameObject;
            HPBonusLabel = MMUIHelper.FindDeepChild(gameObject, "HpBonusLabel").gameObject.GetComponent<UILabel>();
            AtkBonusLabel = MMUIHelper.FindDeepChild(gameObject, "AtkBonusLabel").gameObject.GetComponent<UILabel>();
            HPEncCountLabel = MMUIHelper.FindDeepChild(gameObject, "HpEncCount").gameObject.GetComponent<UILabel>();
            AtkEncCountLabel = MMUIHelper.FindDeepChild(gameObject, "AtkEncCount").gameObject.GetComponent<UILabel>();
            HPEncButton = MMUIHelper.FindDeepChild(gameObject, "HPEnc_btn").gameObject;
            AtkEncButton = MMUIHelper.FindDeepChild(gameObject, "AtkEnc_btn").gameObject;
            // Each cost label is looked up under its own button, not the whole window.
            HPCurCostLabel = MMUIHelper.FindDeepChild(HPEncButton, "diamondNumH").gameObject.GetComponent<UILabel>();
            AtkCurCostLabel = MMUIHelper.FindDeepChild(AtkEncButton, "diamondNumA").gameObject.GetComponent<UILabel>();
            LogScroll = MMUIHelper.FindDeepChild(gameObject, "logScroll").gameObject.GetComponent<LoopScrollView>();
        }

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {

        }

        public void EventHandler(string key, Hashtable hash)
        {
            // An inactive window skips the refresh; OnWindowOpen reloads everything on the next
            // open.
            if (gameObject.activeSelf == false)
            {
                return;
            }
            if (key == "EncouragePageRefresh")
            {
                RefreshPage();
            }
        }

        public void OnButtonClick(GameObject btn)
        {
            if (btn == closeBtn)
            {
                MMUIManager.Instance.CloseWindow("GuildBattleEncouragePopup");
            }
            if (btn == HPEncButton)
            {
                // 20 is the cap on purchases. RefreshPage uses the same value to replace the cost
                // text.
                if (Singleton<GuildBattleManager>.Instance.CurrentHPEncourageCount == 20)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_35"));
                    return;
                }
                // Diamonds are cast to int and compared with the next cost. For example, 50
                // diamonds against a cost of 60 shows the message and opens no popup.
                if ((int)User.Me.CurHero.Diamond < Singleton<GuildBattleManager>.Instance.GetCurrentHPEncourageCost())
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_36"));
                    return;
                }
                // The purchase waits until the player confirms in NormalMessagePopup, which
                // receives this under "action_yes". The cap and diamond checks above run before
                // the popup opens, not again at confirmation.
                Action action_yes = () =>
                {
                    Singleton<GuildBattleManager>.Instance.DoHPEncourage();
                };

                var content = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_37");
                Singleton<MMUIManager>.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash("content",content,"action_yes",action_yes));
            }
            if (btn == AtkEncButton)
            {
                // Attack purchases are tracked by CurrentDMGEncourageCount and capped at the same
                // 20.
                if (Singleton<GuildBattleManager>.Instance.CurrentDMGEncourageCount == 20)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_35"));
                    return;
                }
                if ((int)User.Me.CurHero.Diamond < Singleton<GuildBattleManager>.Instance.GetCurrentAtkEncourageCost())
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_36"));
                    return;
                }
                Action action_yes = () =>
                {
                    Singleton<GuildBattleManager>.Instance.DoAtkEncourage();
                };

                var content = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_37");
                Singleton<MMUIManager>.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash("content",content,"action_yes",action_yes));
            }
        }

        public void RefreshPage()
        {
            HPBonusLabel.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_38",Singleton<GuildBattleManager>.Instance.GetCurrentHPBonus());
            AtkBonusLabel.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_39", Singleton<GuildBattleManager>.Instance.GetCurrentAtkBonus());
            HPEncCountLabel.text =LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_40",Singleton<GuildBattleManager>.Instance.CurrentHPEncourageCount);
            AtkEncCountLabel.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_40", Singleton<GuildBattleManager>.Instance.CurrentDMGEncourageCount);
            // The numeric cost is written first, then replaced by the JG_41 text once the count
            // reaches 20.
            HPCurCostLabel.text = Singleton<GuildBattleManager>.Instance.GetCurrentHPEncourageCost().ToString();
            if(Singleton<GuildBattleManager>.Instance.CurrentHPEncourageCount == 20)
            {
                HPCurCostLabel.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_41");
            }
            AtkCurCostLabel.text = Singleton<GuildBattleManager>.Instance.GetCurrentAtkEncourageCost().ToString();
            if (Singleton<GuildBattleManager>.Instance.CurrentDMGEncourageCount == 20)
            {
                AtkCurCostLabel.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_41");
            }

            RefreshScroll();
        }

        public void RefreshScroll()
        {
            var LoopItemList = new List<LoopItemData>();
            var logList = Singleton<GuildBattleManager>.Instance.EncourageLogList;
            for (int i = 0; i < logList.Count; i++)
            {
                EncourageLogScrollData sd = new EncourageLogScrollData(logList[i]);
                LoopItemList.Add(sd);
            }
            // Reversed so the last entry of EncourageLogList shows first: a log of [a, b, c]
            // displays c, b, a.
            LoopItemList.Reverse();
            LogScroll.CommonInitOrReset(LoopItemList, OnInitMemberData);
        }

        private void OnInitMemberData(LoopItemObject member, LoopItemData itemData)
        {
            // The item is expected to be an EncourageLogScrollData, the only type RefreshScroll
            // builds.
            var data = itemData as EncourageLogScrollData;
            var ui = member.widget.GetComponent<BattleEncLogItemUI>();
            ui.SetItem(data.thisLogInfo);
        }
    }
}
