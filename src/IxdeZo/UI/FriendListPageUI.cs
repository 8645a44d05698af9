/*
 * A second-level page that lists the player's friends and has a delete mode for removing several
 * at once. RefreshUI fills the friend-coin and friend-count labels, switches between the list and
 * an empty page, and always ends in normal mode. ChangeDelete and QuitDelete swap the visible
 * buttons and rebuild the list with each row's IsDeleting flag. Rows get a callback into
 * RefreshButton, which shows the confirm button only while the static tempDeleteList has entries.
 * SureDelete passes that list to FriendsManager and then leaves delete mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Stage;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class FriendListPageUI: BaseSecondPage
    {

        private LoopScrollView content;

        private GameObject btn_delete;
        private GameObject btn_back;
        private GameObject btn_oneKey;
        private GameObject btn_quit;
        private GameObject btn_sureDelete;

        private UILabel label_friendsNum;
        private UILabel label_friendcoinNum;


        private bool isDeleting = false;

        /// <summary>
        /// Static, so every instance of this page shares it and other classes can reach it without
        /// a reference. RefreshUI and ChangeDelete clear it; QuitDelete does not.
        /// </summary>
        public static List<FriendInfo> tempDeleteList = new List<FriendInfo>();

        private GameObject emptyPage;
       
        public override void RefreshUI()
        {
            isDeleting = false;
            tempDeleteList.Clear();

            // Both values are cast to int before multiplying, so any fraction is dropped first.
            // For example, 3 remaining times 5 per send displays "15".
            label_friendcoinNum.text = ((int)Singleton<DailyDataManager>.Instance.LeftFriCoinReceiveTime * (int)Singleton<CommonData>.Instance.SendFriendCoinNumOnce).ToString("0");
            // Shown as count/limit, e.g. "12/50".
            label_friendsNum.text = Singleton<FriendsManager>.Instance.FriendsList.Count.ToString() + "/" + MonoSingleton<UniData>.Instance.FriendLimit;

            if (Singleton<FriendsManager>.Instance.FriendsList.Count > 0)
            {
                this.content.gameObject.SetActive(true);
                RefreshFriends();
                emptyPage.gameObject.SetActive(false);                
            }
            else
            {
                this.emptyPage.gameObject.SetActive(true);
                this.content.gameObject.SetActive(false);
            }
            // QuitDelete runs last so the page always opens in normal mode. When the list is
            // visible, this rebuilds it a second time after RefreshFriends above.
            QuitDelete(this.gameObject);
        }


        void Awake()
        {
            this.LoadContent();
            UIEventListener.Get(btn_delete).onClick = this.ChangeDelete;
            UIEventListener.Get(btn_quit).onClick = this.QuitDelete;
            UIEventListener.Get(btn_back).onClick = this.ClosePage;
            UIEventListener.Get(btn_sureDelete).onClick = this.SureDelete;
            UIEventListener.Get(btn_oneKey).onClick = this.OneKeyGet;

        }

        private void LoadContent()
        {
            content = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "content");


            btn_delete = MMUIHelper.FindDeepChild(this.gameObject, "btn_delete").gameObject;
            btn_back = MMUIHelper.FindDeepChild(this.gameObject, "btn_back").gameObject;
            btn_oneKey = MMUIHelper.FindDeepChild(this.gameObject, "btn_oneKey").gameObject;
            btn_quit = MMUIHelper.FindDeepChild(this.gameObject, "btn_quit").gameObject;
            btn_sureDelete = MMUIHelper.FindDeepChild(this.gameObject, "btn_sureDelete").gameObject;

            label_friendsNum = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_friendsNum");
            label_friendcoinNum = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_friendcoinNum");
           
            emptyPage = MMUIHelper.FindDeepChild(this.gameObject, "emptyPage").gameObject;
        }

        public void RefreshFriends()
        {
            List<LoopItemData> listFriendsInfo = new List<LoopItemData>();
            List<FriendInfo> tempList = new List<FriendInfo>();

            tempList = Singleton<FriendsManager>.Instance.FriendsList;
            // The list is sorted with BaseFriendsItem's comparer before rows are built, so the
            // scroll order follows that comparer.
            tempList.Sort(new BaseFriendsItem.FriendComparer());
            for (int i = 0; i < tempList.Count; i++)
            {
                FriendInfoItem.NormalFriendData data = new FriendInfoItem.NormalFriendData(tempList[i]);
                // Every row takes the page's current mode, which is why a mode change needs a full
                // rebuild.
                data.IsDeleting = isDeleting;
                listFriendsInfo.Add(data);               
            }
            this.content.CommonInitOrReset(listFriendsInfo, this.OnInitFriendslData);
        }

        private void OnInitFriendslData(LoopItemObject friend, LoopItemData itemData)
        {
            FriendInfoItem.NormalFriendData tempData = itemData as FriendInfoItem.NormalFriendData;
            FriendInfoItem tempInfo = friend.widget.GetComponent<FriendInfoItem>();
            // Each row receives a callback into RefreshButton so it can update the confirm
            // button's visibility.
            tempInfo.SetHeroInfo(tempData.thisFriendInfo,tempData.IsDeleting,()=>{
                this.RefreshButton();
            });
        }


        public void RefreshButton()
        {           
            btn_sureDelete.gameObject.SetActive(tempDeleteList.Count > 0 ? true : false);
        }

        public void SureDelete(GameObject btn)
        {
            // QuitDelete then hides the confirm button and rebuilds the list, but tempDeleteList
            // is not cleared here.
            Singleton<FriendsManager>.Instance.DeleteFriend(tempDeleteList);
            this.QuitDelete(btn);
        }

        public void OneKeyGet(GameObject btn)
        {
        }


        private void ClosePage(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("FriendsWindow");
            Singleton<MMUIManager>.Instance.OpenWindow("CastleWindow");
        }

        public void ChangeDelete(GameObject btn)
        {
            tempDeleteList.Clear();
            // Delete mode hides back, one-key, delete and confirm, leaving only quit visible.
            // Confirm reappears through RefreshButton.
            btn_back.SetActive(false);
            btn_oneKey.SetActive(false);
            btn_delete.SetActive(false);
            btn_sureDelete.SetActive(false);
            btn_quit.SetActive(true);
            this.isDeleting = true;
            // The list is rebuilt only while it is visible. With no friends the empty page is
            // shown and there is nothing to redraw.
            if (this.content.gameObject.activeSelf)
            {
                RefreshFriends();
            }
        }

        public void QuitDelete(GameObject btn)
        {
            btn_back.SetActive(true);
            btn_oneKey.SetActive(false);
            btn_delete.SetActive(true);
            btn_sureDelete.SetActive(false);
            btn_quit.SetActive(false);
            this.isDeleting = false;
            if (this.content.gameObject.activeSelf)
            {
                RefreshFriends();
            } 
        }
    }
}
