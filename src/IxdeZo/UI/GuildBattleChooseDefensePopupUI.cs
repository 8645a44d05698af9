/*
 * Lists the guild members who are battle attenders but are not yet guarding any building, one
 * DefenseMemberColumnUI row each. On open, RefreshUI filters the guild's member list by
 * GuildBattleManager's attender UUIDs and removes anyone found in any building's guard list. It
 * then wraps the rest in DefenseMemberScrollData and gives them to MemberScroll with a row
 * callback. OnInitialize registers a "GuildWarUI" listener and OnDestroy removes that same
 * listener.
 */
using IxdeZo.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
    /// <summary>
    /// Row data holding the one guild member a defense-list row displays.
    /// </summary>
    public class DefenseMemberScrollData : LoopItemData
    {
        public GuildMemberInfo memberInfo;
        public DefenseMemberScrollData(GuildMemberInfo data)
        {
            memberInfo = data;
        }
    }

    [Hotfix]
    [LuaCallCSharp(GenFlag.No)]
    public class GuildBattleChooseDefensePopupUI : MMUIBaseWindow
    {
        private GameObject closeBtn;
        private LoopScrollView MemberScroll;
        public override void OnInitialize()
        {
            base.OnInitialize();
            Register("GuildWarUI");
            // closeBtn comes from LoadContent, so it must already be set when this hook is added.
            UIEventListener.Get(closeBtn).onClick = OnButtonClick;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        public override void OnDestroy()
        {
            // Removes the listener under the same key Register used, so the manager keeps no
            // reference to a destroyed window.
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "GuildWarUI");
            base.OnDestroy();
        }

        public override void LoadContent()
        {
            closeBtn = MMUIHelper.FindDeepChild(gameObject, "closebtn").gameObject;
            MemberScroll = MMUIHelper.FindDeepChild(gameObject, "memberScroll").gameObject.GetComponent<LoopScrollView>();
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
            if (gameObject.activeSelf)
            {
                
            }
        }

        public void OnButtonClick(GameObject btn)
        {
            if (btn == closeBtn)
            {
                MMUIManager.Instance.CloseWindow("GuildBattleChooseDefensePopup");
            }
        }

        //检查这个守卫是不是存在于本身就有的分房名单  有则移除
        private void TryRemoveGuard(GuardPlayerInfo guard,List<GuildMemberInfo> validList)
        {
            // Matches on HeroUUID, and only the first matching member is removed.
            var idleguard = validList.Find((t) => {return t.HeroUUID == guard.HeroUUID;});
            if (idleguard != null)
            {
                validList.Remove(idleguard);
            }
        }

        public void RefreshUI()
        {
            //始化参战者
            List<GuildMemberInfo> _list = new List<GuildMemberInfo>();
            foreach(var m in Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.GuildMemberList)
            {
                // Keeps the guild list's order while dropping members who are not attenders.
                if (Singleton<GuildBattleManager>.Instance.AllAttenderUUIDList.Contains(m.HeroUUID))
                {
                     _list.Add(m);
                }
            }

            List<string> inRoomMemList = new List<string>();
            // Gathers the UUID of every guard in every building, with no check of the defeated
            // flag.
            Singleton<GuildBattleManager>.Instance.AllBuildsInfo.ForEach((build) => //每个驻房里的守卫离开这个List
                {
                    build.GuardInfoList.ForEach((member)=>{ inRoomMemList.Add(member.HeroUUID); });
                });
            // For example, if attenders A, B and C are listed and B guards a building, only A and
            // C remain.
            _list.RemoveAll((memberInfo)=>{
                return inRoomMemList.Contains(memberInfo.HeroUUID);    //全部已在场上的人名单
            });

            var LoopItemList = new List<LoopItemData>();
            for (int i = 0; i < _list.Count; i++ )
            {
                DefenseMemberScrollData sd = new DefenseMemberScrollData(_list[i]);
                LoopItemList.Add(sd);
            }

            // OnInitMemberDRewardData is passed as the row initializer for the items built here.
            MemberScroll.CommonInitOrReset(LoopItemList, OnInitMemberDRewardData);
        }

        private void OnInitMemberDRewardData(LoopItemObject member, LoopItemData itemData)
        {
            // The item is expected to be a DefenseMemberScrollData, since RefreshUI builds only
            // that type.
            DefenseMemberScrollData data = itemData as DefenseMemberScrollData;
            var ui = member.widget.GetComponent<DefenseMemberColumnUI>();
            ui.InitMemberLine(data.memberInfo);
        }
    }
}
