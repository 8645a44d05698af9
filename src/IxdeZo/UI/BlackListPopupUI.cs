/*
 * Popup that lists the player's blocked users as a scrollable column of rows and shows how many
 * slots are used out of 100. It listens on the "Data" channel for the key "RefreshBlackListPopup",
 * which the rows send after a delete. It rebuilds every row from ChatRoomDataManager's black list
 * each time it opens or that event arrives. OnDestroy removes the listener that was added at
 * initialization.
 */
using System.Collections.Generic;
using System.Collections;
using FensaVel.UI;
using UnityEngine;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class BlackListPopupUI : MMUIBaseWindow
    {
        [SerializeField]
        public GameObject BannedBarPrefeb;

        GameObject closebtn;

        public UIScrollView Scroll;

        UILabel countLabel;

        List<GameObject> bannerBarList=new List<GameObject>();

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register("Data");

            // Depends on LoadContent having already found closebtn.
            UIEventListener.Get(closebtn).onClick = OnCloseBtnClick;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Rows are built only while the scroll view is active.
            if (Scroll.gameObject.activeSelf == true)
            {
                RefreshUI();
            }
        }

        public override void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void LoadContent()
        {
            closebtn = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            Scroll = MMUIHelper.FindDeepChild(gameObject, "banedScroll").gameObject.GetComponent<UIScrollView>();
            countLabel = MMUIHelper.FindDeepChild(gameObject, "countLabel").gameObject.GetComponent<UILabel>();
        }

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // Events that arrive while the popup is hidden are ignored, and the list is rebuilt on
            // the next open instead.
            if (gameObject.activeSelf && key == "RefreshBlackListPopup")
            {
                RefreshUI();
            }
        }

        //UI
        public void RefreshUI()
        {
            // All old rows are destroyed before new ones are made, so each refresh shows exactly
            // the current list.
            MMUIHelper.DestroyAllChildren(Scroll.transform.FindChild("itemParent"));
            bannerBarList.Clear();

            for (int i = 0; i < Singleton<ChatRoomDataManager>.Instance.MyBlackList.Count; i++)
            {
                GameObject bar = Object.Instantiate(BannedBarPrefeb) as GameObject;
                bar.transform.parent = Scroll.transform.FindChild("itemParent");
                bar.transform.localScale = new Vector3(1, 1, 1);
                // Rows stack downward 130 units apart, so the third row (i = 2) sits at y = -260.
                bar.transform.localPosition = new Vector3(0, -130 * i, 0);
                bar.GetComponent<BannedBarUI>().InitializeUI(Singleton<ChatRoomDataManager>.Instance.MyBlackList[i]);
                bannerBarList.Add(bar);
            }
            // Shows, for example, "7/100" when seven users are blocked.
            countLabel.text = Singleton<ChatRoomDataManager>.Instance.MyBlackList.Count.ToString() + "/100";
        }

        //itself event
        private void OnCloseBtnClick(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("BlackListPopup");
        }
    }
}
