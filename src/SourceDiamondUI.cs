/*
 * Offers one item for diamonds. SetDiamond shows the item's diamond price and wires the button.
 * When the cost check passes, pressing the button gives the current hero one of the item, casts a
 * "BuyFeed" event on the "Data" channel and shows a localized message.
 */
using IxdeZo;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

public class SourceDiamondUI : MonoBehaviour
{
    GameObject btn_diamondTip;
    UILabel label_diamondTip;
    ItemInfo thisItem;

    void Awake()
    {
        btn_diamondTip = MMUIHelper.FindDeepChild(gameObject, "btn_diamondTip").gameObject;
        label_diamondTip = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_diamondTip");
    }

    public void SetDiamond(ItemInfo item)
    {
        thisItem = item;
        label_diamondTip.text = IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_217", item.DiamondPrice.ToString());
        // Assigning onClick on each call replaces the previous handler rather than adding another.
        UIEventListener.Get(btn_diamondTip).onClick = AddItem;
    }

    void AddItem(GameObject btn)
    {
        // The item is granted only when IsCostAvailable returns true. Otherwise the method does
        // nothing and shows no message.
        if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, (int)thisItem.DiamondPrice, "purchase", IxviVexDataLog.ConsumeChangeType.Other))
        {
            User.Me.CurHero.AddNewItem(thisItem, 1, RewardSourceType.DiamondBuy);

            MessageManager.Instance.CastEvent("Data", "BuyFeed");

            MessageHelper.ShowShortMessage(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_269"));
        }

    }
}
