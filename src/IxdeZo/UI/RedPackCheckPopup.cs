/*
 * A window lists the red-pack results of the current chat room. On open it sets the title from the
 * room name and rebuilds a looping scroll view from ChatRoomDataManager.RedPackResultList. Each
 * result line is wrapped in a ChatLineScrollData. When the scroll view fills a row, it passes the
 * wrapped line to that row's RedPackColumnUI for layout. LoadContent must have assigned the fields
 * before OnInitialize hooks up the close button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI; 

namespace IxdeZo.UI {

    /// <summary>
    /// 本机玩家查看红包结果窗口
    /// </summary>
    public class RedPackCheckPopup : MMUIBaseWindow {
        
        GameObject closeBtn;
        UILabel titleLabel;
        LoopScrollView packScroll;
        
        public override void OnInitialize() {
            base.OnInitialize();

            UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        }
        
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData) {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        public override void LoadContent() {

            titleLabel = MMUIHelper.FindDeepChild(gameObject, "titleLabel").gameObject.GetComponent<UILabel>();
            closeBtn = MMUIHelper.FindDeepChild(gameObject, "closebtn").gameObject;

            packScroll = MMUIHelper.FindDeepChild(gameObject, "redpackScroll").gameObject.GetComponent<LoopScrollView>();
        }


        void OnCloseBtnClick(GameObject btn) {
            MMUIManager.Instance.CloseWindow("RedPackCheckPopup");
        }

        public void RefreshUI() {
            titleLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_89", ChatRoomDataManager.Instance.CurrentRoomData.RoomName);
            RefreshResultScroll();
        }


        void RefreshResultScroll() {
            
            // A fresh wrapper list is built on every refresh, so an empty result list gives an
            // empty scroll view.
            List<LoopItemData> listdata = new List<LoopItemData>();
            List<ChatLineData> locallist = ChatRoomDataManager.Instance.RedPackResultList;

            for (int i = 0; i < locallist.Count; i ++ ) {
                ChatLineScrollData data = new ChatLineScrollData(locallist[i]);
                listdata.Add(data);
            }

            // CommonInitOrReset receives the item list plus the callback the view invokes for each
            // row it fills, so one row object can be filled with different items.
            packScroll.gameObject.GetComponent<LoopScrollView>().CommonInitOrReset(listdata, OnInitMemberData);
        }
        
        private void OnInitMemberData(LoopItemObject member, LoopItemData itemData) {
            
            // This cast holds because RefreshResultScroll builds the list only from
            // ChatLineScrollData.
            ChatLineScrollData data = itemData as ChatLineScrollData;
            RedPackColumnUI column = member.widget.GetComponent<RedPackColumnUI>();
            column.InitializeChatColumn(data.thisLine);
        }
    }
}
