/*
 * Shows one first-purchase activity entry and a button that leads to the purchase window, and
 * refreshes the entry from message events. Awake wires the button and subscribes EventHandler
 * under the "Data" key, and OnDestroy removes that subscription.
 */
namespace IxdeZo.UI
{
    using System;
    using System.Collections;
    using IxdeZo.Data;
    using FensaVel.UI;
    using UnityEngine;
    using XLua;
    using Object = UnityEngine.Object;

    [LuaCallCSharp(GenFlag.No)]
    public class FirstBuyPageUI : BaseSecondPage
    {
        private GameObject btn_go;

        private GameObject fristbuyItem;

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(this.EventHandler), type);
        }

        public void Obsolete()
        {
        }

        /// <summary>
        /// Messages are ignored while the page's GameObject is inactive; only the four listed keys
        /// trigger RefreshUI, and any other key does nothing.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (base.gameObject.activeSelf)
            {
                if (key == "PurchaseSuccesss" || key == "purchaseMonthCard" || key == "purchaseUltraCard" || key == "GetFirstBuyReward")
                {
                    this.RefreshUI();
                }
            }
        }

        private void Awake()
        {
            // btn_go is only assigned in LoadContent, so this call must run before the click
            // handler is attached.
            this.LoadContent();
            UIEventListener.Get(this.btn_go).onClick = delegate (GameObject go)
            {
                // Opens the purchase popup first, then closes the activity popup.
                Singleton<MMUIManager>.Instance.OpenWindow("EDPurchasePopup");
                Singleton<MMUIManager>.Instance.CloseWindow("EDActivityPopup");
            };
            this.Register("Data");
            this.ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_473");
        }

        private void OnDestroy()
        {
            // Uses the same "Data" key that Awake passes to Register, so the subscription ends
            // when the page is destroyed.
            Singleton<MessageManager>.Instance.RemoveListener(new MessageDelegate(this.EventHandler), "Data");
        }

        private void LoadContent()
        {
            this.btn_go = MMUIHelper.FindDeepChild(base.gameObject, "btn_go").gameObject;
            this.fristbuyItem = MMUIHelper.FindDeepChild(base.gameObject, "fristbuyItem").gameObject;
            this.label_timecount = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "label_timecount");
        }

        public override void RefreshUI()
        {
            ActivityDetailInfo _fristbuy = null;
            // Takes the first non-null value the dictionary yields and stops there; with no such
            // value, the item keeps whatever it showed before.
            foreach (var i in this.Activity.DetailDic.Values)
            {
                if (i != null) { _fristbuy = i; break; }
            }
            if (_fristbuy != null)
                this.fristbuyItem.GetComponent<SingleActivityItemUI>().SetThisActivity(_fristbuy);
        }
    }
}
