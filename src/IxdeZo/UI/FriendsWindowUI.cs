/*
 * The friends window: a row of toggle buttons selects which one of the serialized pages is active,
 * matched by position in the two arrays. On open it selects the first tab and updates the
 * "haveNew" markers on the list and apply buttons. After that, any of a fixed set of
 * friend-related keys on the "Data" channel refreshes whichever page is active. NewLogicManager's
 * "NewFriend" key re-runs the marker update. Both listeners are added in OnInitialize and removed
 * in OnDestroy.
 */
using System;
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class FriendsWindowUI : MMUIBaseWindow
    {
        /// <summary>
        /// toggleButtonList[i] selects PageList[i], so both arrays must be set in the same order.
        /// Every page needs a BaseSecondPage component.
        /// </summary>
        [SerializeField]
        private GameObject[] toggleButtonList;
        [SerializeField]
        private GameObject[] PageList;

		private GameObject btn_list;	
		private GameObject btn_apply;		

        private int PageIndex = 0;

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(this.EventHandler, type);
        }

        public void Obsolete()
        {

        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (this.gameObject.activeSelf )
            {
                // Hidden pages are not refreshed. They get a fresh RefreshUI when their tab is
                // selected.
                if ( key == "sendFriendRequest" || key == "addFriend" || key == "deleteFriend" || key == "searchFriend" || key == "receiveFriendCoin" || key == "sendFriendCoin" || key == "refreshRecFriendList" || key == "ignoreFriend" || key == "getFbFriends" || key == "InviteFbFriend" || key == "GetFbReward")
                {
                    foreach (GameObject page in this.PageList)
                    {
                        if (page.activeSelf)
                        {

                            page.GetComponent<BaseSecondPage>().RefreshUI();
                        }
                    }
                }
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            for(int i =0; i<toggleButtonList.Length ;i++)
            {
                UIEventListener.Get(toggleButtonList[i]).onClick = OnToggleButtonClick;
            }
            Register("Data");            
			Singleton<NewLogicManager>.Instance.NewLogicEvent +=HandleNewLogicChange;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();            
			Singleton<NewLogicManager>.Instance.NewLogicEvent -=HandleNewLogicChange;
            Singleton<MessageManager>.Instance.RemoveListener(this.EventHandler, "Data");
        }

        public override void LoadContent()
        {
            this.btn_list = MMUIHelper.FindDeepChild(this.gameObject, "btn_list").gameObject;
			this.btn_apply = MMUIHelper.FindDeepChild(this.gameObject, "btn_apply").gameObject;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Opening always resets to the first tab, whereas RefreshUI re-selects the tab stored
            // in PageIndex.
            OnToggleButtonClick(this.toggleButtonList[0]);
			RefreshNewLogic();
        }


		public void RefreshUI()
		{
			OnToggleButtonClick(this.toggleButtonList[PageIndex]);
		}

        public void OnToggleButtonClick(GameObject btn)
        {           
            string name = btn.name;
    
            // Tabs are matched by GameObject name. Two buttons with the same name would both be
            // highlighted, and the last one sets PageIndex. If no name matches, index stays 0 and
            // the first page shows with no tab highlighted.
            int index = 0;           
            for (int i = 0; i < toggleButtonList.Length; i++)
            {
                if (toggleButtonList[i].name == name)
                {                    
                    index = i;
                    // Both the current sprite and the UIButton normal sprite are set, so the
                    // button's own state handling keeps the chosen look.
                    toggleButtonList[i].GetComponent<UISprite>().spriteName = "T.1FB_button_1";
					toggleButtonList[i].GetComponent<UIButton>().normalSprite = "T.1FB_button_1";
					PageIndex = i;
                }
                else
                {
                    toggleButtonList[i].GetComponent<UISprite>().spriteName = "T.1FB_button_2";
					toggleButtonList[i].GetComponent<UIButton>().normalSprite = "T.1FB_button_2";
                }
            }

            for (int i = 0; i < PageList.Length; i++ )
            {               
                if (i == index)
				{
                    PageList[i].gameObject.SetActive(true);
                    // Switching tabs always rebuilds the chosen page, even when it was already
                    // shown.
                    PageList[i].GetComponent<BaseSecondPage>().RefreshUI();
				}
                else
                   PageList[i].gameObject.SetActive(false);
            }
        }

		public void HandleNewLogicChange(string key)
		{
			if(key == "NewFriend")
			{
				RefreshNewLogic();
			}
		}

		public void RefreshNewLogic()
		{
			// The "haveNew" child is looked up on every call rather than cached. The apply tab's
			// marker follows HasNewApply, and the list tab's marker follows HasFriendsReward.
			if(Singleton<NewLogicManager>.Instance.HasNewApply)
			{
				MMUIHelper.FindDeepChild(btn_apply, "haveNew").gameObject.SetActive(true);
			}
			else
			{
				MMUIHelper.FindDeepChild(btn_apply, "haveNew").gameObject.SetActive(false);
			}

			if(Singleton<NewLogicManager>.Instance.HasFriendsReward)
			{
				MMUIHelper.FindDeepChild(btn_list, "haveNew").gameObject.SetActive(true);
			}
			else
			{
				MMUIHelper.FindDeepChild(btn_list, "haveNew").gameObject.SetActive(false);
			}
		}
    }
}
