/*
 * Popup for choosing which guild members to enlist for a guild battle. On open it clears
 * GuildBattleManager.EnlistChosenList and builds a looping scroll of eligible members, with each
 * row filled by EnlistMemberColumnUI. The chosen-count label is updated when a "RefreshEnlistIns"
 * message arrives on the "Data" channel. The enlist button sends the list to the server only when
 * exactly 15 members are chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class GuildBattleEnlistPopupUI : MMUIBaseWindow
    {
        GameObject closeBtn;
        GameObject EnlistBtn;

        UILabel insLabel;

        LoopScrollView MemberScroll;

        public GuildBattleEnlistPopupUI()
        {

        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Register runs in OnInitialize, so the listener is added once per window instance;
            // Obsolete removes nothing, so it stays attached after close until OnDestroy removes it.
            Register("Data");
            UIEventListener.Get(closeBtn).onClick = OnButtonClick;
            UIEventListener.Get(EnlistBtn).onClick = OnButtonClick;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Clearing before RefreshUI makes every opening start with no members chosen, so the
            // label first reads 0.
            Singleton<GuildBattleManager>.Instance.EnlistChosenList.Clear();
            RefreshUI();
        }

        public override void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void LoadContent()
        {
            closeBtn = MMUIHelper.FindDeepChild(this.gameObject, "closebtn").gameObject;
            EnlistBtn = MMUIHelper.FindDeepChild(this.gameObject, "enlistBtn").gameObject;
            insLabel = MMUIHelper.FindDeepChild(this.gameObject, "alreadyChooseLabel").gameObject.GetComponent<UILabel>();
            MemberScroll = MMUIHelper.FindDeepChild(this.gameObject, "memberScroll").gameObject.GetComponent<LoopScrollView>();           
        }

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }
        public void Obsolete()
        {
        }

        /// <summary>
        /// Messages that arrive while the window's object is inactive are dropped. The label is
        /// then rebuilt from the current count by RefreshUI on the next open.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (this.gameObject.activeSelf == false)
            {
                return;
            }
            switch (key)
            {
                case "RefreshEnlistIns":
                    insLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_189", (Singleton<GuildBattleManager>.Instance.EnlistChosenList.Count).ToString());
                    break;
            }
        }

        public void OnButtonClick(GameObject btn)
        {
            if (btn == closeBtn)
            {
                Singleton<MMUIManager>.Instance.CloseWindow("GuildBattleEnlistPopup");
            }
            if (btn == EnlistBtn)
            {
                // The count must match exactly: 14 or 16 chosen members both show the message
                // instead of uploading.
                if (Singleton<GuildBattleManager>.Instance.EnlistChosenList.Count == 15)
                {
                    Singleton<GuildBattleManager>.Instance.UploadEnlistInfoToServer();
                }
                else
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_626"));
                    return;
                }
            }            
        }


        public void RefreshUI()
        {
            insLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_189", (Singleton<GuildBattleManager>.Instance.EnlistChosenList.Count).ToString());
            List<GuildMemberInfo> source = new List<GuildMemberInfo>();
            foreach (var v in Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.GuildMemberList)
            {
                // Only members whose CurMaxStage reaches UniData's GuildBattleNeedMaxStage are
                // listed, and a member exactly at the threshold is included.
                if (v.CurMaxStage >= MonoSingleton<UniData>.Instance.GuildBattleNeedMaxStage)
                {
                    source.Add(v);
                }
            }
            List<LoopItemData> source2 = new List<LoopItemData>();
            for (int i = 0; i < source.Count; i++)
            {
                EnlistMemberScrollData itemData = new EnlistMemberScrollData(source[i]);
                source2.Add(itemData);
            }
            // The scroll takes the wrapped rows and calls OnInitMemberDRewardData to fill each row
            // widget.
            MemberScroll.CommonInitOrReset(source2, OnInitMemberDRewardData);
        }

        private void OnInitMemberDRewardData(LoopItemObject member, LoopItemData itemData)
        {
            // The rows were built as EnlistMemberScrollData in RefreshUI, so this cast matches.
            var dic = (itemData as EnlistMemberScrollData);
            var line = member.widget.GetComponent<EnlistMemberColumnUI>();
            line.InitMemberLine(dic);    
        }
    }
}
