// A cell of the guild war store: the reward, its soul coin price, purchases left, and buying it.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

/// <summary>
/// Shows one guild war store item and passes buy clicks to GuildBattleStoreManager. Call
/// SetStoreItem before the first click or RefreshUI, because both read thisItem.
/// </summary>
public class BattleStoreItemUI : MonoBehaviour
{
    private UISprite icon;
    private UISprite frame;
    private UILabel label_name;
    private UILabel label_num;
    private UILabel label_price;
    private UILabel label_times;
    private GameObject btn_buy;
    private GameObject soldOut;
    private BattleStoreItemInfo thisItem;

    private void Awake()
    {
        icon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "icon");
        frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
        label_times = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_times");
        btn_buy = MMUIHelper.FindDeepChild(gameObject, "btn_buy").gameObject;
        soldOut = MMUIHelper.FindDeepChild(gameObject, "soldOut").gameObject;
        // The lambda reads thisItem when the button is clicked, not when it is wired, so it buys
        // whatever item the latest SetStoreItem call gave.
        UIEventListener.Get(btn_buy).onClick = go => Singleton<GuildBattleStoreManager>.Instance.PurchaseItem(thisItem);
    }

    public void SetStoreItem(BattleStoreItemInfo item)
    {
        thisItem = item;
        StoreItemIconHelper.ShowReward(item, icon, frame, label_name);
        label_num.text = MMUIHelper.BuildString("x", item.Value);
        label_price.text = item.Price.ToString();
        RefreshUI();
    }

    /// <summary>
    /// Purchases left and the sold-out mark.
    /// </summary>
    public void RefreshUI()
    {
        // Shows purchases left over the maximum. For example, a maximum of 5 with 2 bought gives
        // "3/5".
        label_times.text = MMUIHelper.BuildString((int)thisItem.MaxPurchaseTimes - (int)thisItem.PurchaseTimes, "/", thisItem.MaxPurchaseTimes);
        bool isSoldOut = thisItem.IsSoldOut;
        // Only one of the sold-out mark and the buy button is shown at a time.
        soldOut.SetActive(isSoldOut);
        btn_buy.SetActive(!isSoldOut);
    }
}
