/*
 * Shows a popup telling the player where one item comes from: its name, owned count, icon and
 * frame, diamond price, and a hint about its source. The buttons let the player buy one with
 * diamonds, jump to the window that supplies the item, or open the month card popup, and each jump
 * first closes this popup. The window listens on the "Data" message channel from OnInitialize
 * until OnDestroy, and redraws on "ItemChange" while it is active. Opening it requires an ItemInfo
 * under "ItemInfo". The item with ID 1 gets its own layout, hint and route.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class ItemFromDetailPopupUI : MMUIBaseWindow
    {
        private UISprite outBg;
        private UISprite inBg;
        private GameObject btn_close;

        private UISprite itemIcon;
        private UISprite itemFrame;
        private UILabel itemName;
        private UILabel itemNum;

        private UILabel label_diamondPrice;
        private UILabel label_commonTip;//获取途径tips
        private GameObject btn_commonTip;//a按钮
        private GameObject fromDiamondTip;
        private GameObject fromUltraCard;

        private GameObject btn_ultraCard;
        private GameObject btn_diamondTip;

        /// <summary>
        /// Assigned only when the open hashtable holds "ItemInfo"; RefreshUI and the button
        /// handlers all read it.
        /// </summary>
        private ItemInfo thisItemInfo;

        public override void LoadContent()
        {
            base.LoadContent();
            outBg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "bg");
            // Most lookups search under outBg, the frame lookup searches under itemIcon, and the
            // buttons and source sections are found from the window root.
            inBg = MMUIHelper.FindDeepChild<UISprite>(outBg.gameObject, "inBg");
            btn_close = MMUIHelper.FindDeepChild(outBg.gameObject, "btn_close").gameObject;

            itemIcon = MMUIHelper.FindDeepChild<UISprite>(outBg.gameObject, "itemIcon");
            itemFrame = MMUIHelper.FindDeepChild<UISprite>(itemIcon.gameObject, "iFrame");
            itemNum = MMUIHelper.FindDeepChild<UILabel>(outBg.gameObject, "label_curNum");
            itemName = MMUIHelper.FindDeepChild<UILabel>(outBg.gameObject, "label_itemName");
            label_diamondPrice = MMUIHelper.FindDeepChild<UILabel>(outBg.gameObject, "label_diamondTip");
            label_commonTip = MMUIHelper.FindDeepChild<UILabel>(outBg.gameObject, "label_commonTip");
            btn_commonTip = MMUIHelper.FindDeepChild(gameObject, "btn_commonTip").gameObject;
            btn_diamondTip = MMUIHelper.FindDeepChild(gameObject, "btn_diamondTip").gameObject;
            fromDiamondTip = MMUIHelper.FindDeepChild(gameObject, "fromDiamondTip").gameObject;
            fromUltraCard = MMUIHelper.FindDeepChild(gameObject, "fromUltraCard").gameObject;
            btn_ultraCard = MMUIHelper.FindDeepChild(gameObject, "btn_ultraCard").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Subscribes to the "Data" channel; OnDestroy removes the same handler from the same
            // channel.
            Register("Data");
            UIEventListener.Get(btn_close).onClick = ClosePage;
            UIEventListener.Get(btn_commonTip).onClick = CommonTipGo;
            UIEventListener.Get(btn_diamondTip).onClick = DiamondTipGo;

            UIEventListener.Get(btn_ultraCard).onClick = OpenUltraCard;


        }

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        /// <summary>
        /// Messages that arrive while the window is inactive are ignored, and of the keys checked,
        /// only "ItemChange" triggers a refresh.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (this.gameObject.activeSelf)
            {
                switch (key)
                {
                    case "ItemChange":
                        RefreshUI();
                        break;
                }
            }
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Without the key, the previous thisItemInfo is kept and the UI is not redrawn, so the
            // popup shows its earlier contents.
            if (hash.ContainsKey("ItemInfo"))
            {
                thisItemInfo = hash["ItemInfo"] as ItemInfo;
                RefreshUI();
            }
        }

        public override void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        private void RefreshUI()
        {
            itemName.text = thisItemInfo.LocalName;
            // The owned count is read from the current hero's ItemInfoList, keyed by the ItemInfo
            // object itself.
            int itemCount = User.Me.CurHero.ItemInfoList[thisItemInfo];
            itemNum.text = itemCount.ToString();
            itemIcon.spriteName = ItemUIUtil.GetItemSpriteName(thisItemInfo);
            itemFrame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisItemInfo);

            // Item 1 shows the ultra card section, and every other item shows the diamond purchase
            // section; exactly one of the two is active.
            if (thisItemInfo.ID == 1)
            {
                fromUltraCard.SetActive(true);
                fromDiamondTip.SetActive(false);
            }
            else
            {
                fromUltraCard.SetActive(false);
                fromDiamondTip.SetActive(true);
            }

            // The price text is the number, a space, and then a localized suffix.
            label_diamondPrice.text = MMUIHelper.BuildString(thisItemInfo.CommonDiamondPrice.ToString(), " ", LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_79"));

            // The hint is chosen in order: item 1 first, then items not from a dungeon, and
            // otherwise the dungeon hint, with FromDungeonId passed as the format argument.
            if (thisItemInfo.ID == 1)
            {
                label_commonTip.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_101");
            }
            else if (thisItemInfo.FromType == ItemFromType.NotFromDungeon)
            {
                label_commonTip.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_75");
            }
            else
            {
                label_commonTip.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_76", thisItemInfo.FromDungeonId);
            }
        }

        /// <summary>
        /// Buys one unit. An equal balance is enough, so 50 diamonds at price 50 leaves 0. The
        /// diamonds are deducted, then the item is added, then the purchase is logged.
        /// </summary>
        private void DiamondTipGo(GameObject button)
        {
            if (User.Me.CurHero.Diamond >= thisItemInfo.CommonDiamondPrice)
            {
                User.Me.CurHero.Diamond -= thisItemInfo.CommonDiamondPrice;
                User.Me.CurHero.AddNewItem(thisItemInfo, 1, RewardSourceType.FromItem);

                // The log runs after the deduction, so the balance passed in is the balance after
                // the purchase.
                IxviVexDataLog.LogConsumeMoney(IxviVexDataLog.MoneyType.Diamond, thisItemInfo.CommonDiamondPrice, User.Me.CurHero.Diamond, IxviVexDataLog.ConsumeChangeType.BuyItem);
                // The broadcast key "diamondTipsgo" is not the "ItemChange" case in this window's
                // EventHandler, so on its own it does not trigger this popup's refresh.
                Singleton<MessageManager>.Instance.CastEvent("Data", "diamondTipsgo");
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_80"));
            }
            else
            {
                // When diamonds are short, only a message is shown; the balance and items stay
                // unchanged.
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_62"));
            }

        }


        /// <summary>
        /// The popup closes before the route is chosen. Item 1 and items not from a dungeon both
        /// open the big map. Dungeon items need the Artifact module to be unlocked. If it is not, a
        /// message appears and nothing opens, even though the popup is already closed.
        /// </summary>
        private void CommonTipGo(GameObject button)
        {
            ClosePage(btn_close);
            if (thisItemInfo.ID == 1)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("BigMapWindow");
            }
            else if (thisItemInfo.FromType == ItemFromType.NotFromDungeon)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("BigMapWindow");
            }
            else
            {
                if (!Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Artifact))
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_526"));
                    return;
                }

                // An unlocked source dungeon opens its detail window with DungeonId; a locked one
                // opens the general dungeon window instead.
                if (Singleton<DungeonManager>.Instance.IsDungeonUnlocked(thisItemInfo.FromDungeonId))
                {
                    Singleton<MMUIManager>.Instance.OpenWindow("DungeonDetailWindow", MMUIHelper.Hash("DungeonId", thisItemInfo.FromDungeonId));
                }
                else
                {
                    Singleton<MMUIManager>.Instance.OpenWindow("DungeonWindow");
                }
            }
        }

        private void OpenUltraCard(GameObject button)//打开月卡
        {
            ClosePage(btn_close);
            Singleton<MMUIManager>.Instance.OpenWindow("MonthCardPopup");
        }

        /// <summary>
        /// The button argument is ignored; the popup closes by its window name, which is why other
        /// handlers pass btn_close here.
        /// </summary>
        private void ClosePage(GameObject button)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("ItemFromDetailPopup");
        }
    }
}
