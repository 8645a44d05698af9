/*
 * Shows a purchase confirmation popup whose title, two content lines, price and purchase action
 * all come from the Hashtable given when the window opens. LoadContent caches the child widgets,
 * OnInitialize binds the buttons, and each OnWindowOpen fills the widgets through
 * RefreshUI(Hashtable). If the window is opened again while IsThisOpen is set, it skips the base
 * open, and when AutoSetDepth is on it raises its panel above the current UI. The window closes
 * from its close button or when an "Adventure" message reports "RecoverThrowTime" or
 * "UseRecoverItem".
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class NormalPurchasePopup : MMUIBaseWindow
    {
        private UILabel label_title;
        private UILabel label_content1;
        private UILabel label_content2;
        private GameObject btn_close;

        private GameObject btn_purchase;
        private UILabel label_price;
        private UISprite spriteIcon;

        /// <summary>
        /// Set from the hash on each open and invoked only by the purchase button, which does not
        /// close the popup itself.
        /// </summary>
        private System.Action PurchaseCallBack;

        /// <summary>
        /// Tells a second OnWindowOpen to take the re-layer path instead of the base open; it is
        /// cleared in ClosePage and in OnDisable.
        /// </summary>
        private bool IsThisOpen;

        private ItemInfo theItem;

        public NormalPurchasePopup() { }

        public override void LoadContent()
        {
            label_title = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "label_title");
            label_content1 = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "label_content1");
            label_content2 = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "label_content2");
            btn_close = MMUIHelper.FindDeepChild(base.gameObject, "btn_close").gameObject;

            btn_purchase = MMUIHelper.FindDeepChild(base.gameObject, "btn_purchase").gameObject;
            label_price = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "label_price");
            spriteIcon = MMUIHelper.FindDeepChild<UISprite>(base.gameObject, "spriteIcon");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_purchase).onClick = PurchaseTimes;
            UIEventListener.Get(btn_close).onClick = ClosePage;

        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            if (IsThisOpen)
            {
                if (AutoSetDepth)
                {
                    //记录一下上次的层级
                    int preDepth = this.Panel.depth;

                    //为了以防万一先清0，然后重新设置层级
                    Panel.depth = 0;
                    //此处的设置理论上只可以改变本UIPanel的层级，不会改变子UIPanel的层级
                    Panel.depth = Singleton<MMUIManager>.Instance.GetCurUIMaxDepth() + 15;
                    // Depth and sorting order are both set 15 above the highest values currently
                    // in use, so this popup draws over the windows already shown.
                    Panel.sortingOrder = Singleton<MMUIManager>.Instance.GetMaxUISortOrder() + 15;


                    //如果是短的弹窗，那么把层级变大
                    if (windowInfoData.AssetName == "ShortPopUpWindow")
                    {
                        // Example: with a previous depth of 20 and a current max of 100, depth
                        // becomes 115, or 165 for ShortPopUpWindow, so child panels are shifted by
                        // 95 or 145.
                        Panel.depth = Panel.depth + 50;
                    }


                    //知道差值
                    int diffValue = Panel.depth - preDepth;

                    //将子层级UIPanel名depth也同样加上这个差值
                    UpdateChildPanels(diffValue);

                    //将子UIPanelSortOrder设置为当前的层级
                    UpdateChildSortOrder(Panel.sortingOrder);
                }
                // The re-open path still refreshes, so a second caller's title, price and callback
                // replace those of the first.
                RefreshUI(hash);
                return;
            }

            base.OnWindowOpen(hash, windowInfoData);
            IsThisOpen = true;

            RefreshUI(hash);
        }

        public override void InitEventListener()
        {
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Adventure");
        }

        void DataEventHandler(string key, Hashtable hash)
        {
            // Only these two keys close the popup; other keys on the "Adventure" channel are
            // ignored.
            if (key == "RecoverThrowTime" || key == "UseRecoverItem")
            {
                ClosePage(null);
            }
        }

        public void RefreshUI()
        {

        }

        /// <summary>
        /// Unity calls this when the object is deactivated, so IsThisOpen is reset even if the
        /// window is hidden without going through ClosePage.
        /// </summary>
        void OnDisable()
        {
            IsThisOpen = false;
        }

        public void ClosePage(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("NormalPurchasePopup");
            IsThisOpen = false;
        }

        public void PurchaseTimes(GameObject btn)
        {
            if (PurchaseCallBack != null)
                PurchaseCallBack();
        }


        /// <summary>
        /// Title, Content, ContentTips and PurchaseCallBack are read without a check, so the hash
        /// must hold all four. Price is needed unless Item is given and the hero holds some of that
        /// item.
        /// </summary>
        public void RefreshUI(Hashtable hash)
        {
            label_title.text = hash["Title"].ToString();
            label_content1.text = hash["Content"].ToString();
            label_content2.text = hash["ContentTips"].ToString();
            PurchaseCallBack = (System.Action)hash["PurchaseCallBack"];

            //改变价格上的图标
            if (hash.Contains("Item"))
            {
                theItem = hash["Item"] as ItemInfo;

                // If the hero owns at least one of the item, the icon shows that item and the
                // price label shows the owned count instead of the price.
                if (User.Me.CurHero.ItemInfoList[theItem] > 0)
                {
                    spriteIcon.spriteName = ItemUIUtil.GetItemName(theItem);
                    label_price.text = User.Me.CurHero.ItemInfoList[theItem].ToString();
                }
                else
                {
                    // The fixed icon and the hash's Price are used when the owned count is zero or
                    // when no Item was passed.
                    spriteIcon.spriteName = "ding_5_2";
                    label_price.text = hash["Price"].ToString();
                }
            }
            else
            {
                spriteIcon.spriteName = "ding_5_2";
                label_price.text = hash["Price"].ToString();
            }


        }
    }
}
