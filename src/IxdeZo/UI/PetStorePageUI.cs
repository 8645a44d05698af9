// StoreWindow's "Pet" page, which no first-commit file held: the draws (btn_once, btn_tence: PetDrawingManager.PurchaseOnce
// and PurchaseTence, paid in diamonds at the price the data sets) and the pet store's stock (PetStoreManager, paid in pet
// coins, item 22), a row each with its reward, price and btn_buy.
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Fills the pet page of the store: Awake finds the labels, hooks the two draw buttons and
    /// builds one row per pet store item; OnEnable and every purchase call RefreshUI to reread the
    /// draw prices and the coin count.
    /// </summary>
    public class PetStorePageUI : MonoBehaviour
    {
        /// <summary>
        /// Prefab copied once for each pet store row, assigned in the inspector.
        /// </summary>
        [SerializeField]
        GameObject storeItem;
        GameObject btn_once;
        GameObject btn_tence;
        UILabel label_oncePrice;
        UILabel label_tencePrice;
        UILabel label_petCoin;
        Transform storeGrid;

        void Awake()
        {
            btn_once = MMUIHelper.FindDeepChild(gameObject, "btn_once").gameObject;
            btn_tence = MMUIHelper.FindDeepChild(gameObject, "btn_tence").gameObject;
            label_oncePrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_oncePrice");
            label_tencePrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_tencePrice");
            label_petCoin = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_petCoin");
            storeGrid = MMUIHelper.FindDeepChild(gameObject, "storeGrid");
            UIEventListener.Get(btn_once).onClick = PurchaseOnce;
            UIEventListener.Get(btn_tence).onClick = PurchaseTence;
            // Row counter that places each row 60 units below the one before: row 0 at y 0, row 2
            // at y -120.
            int i = 0;
            // The rows are built only here, in the order of the dictionary's Values, so they show
            // the stock as it was when the page first woke.
            foreach (PetStoreItemInfo item in PetStoreManager.Instance.PetStoreItemList.Values)
            {
                GameObject row = RewardHelper.AddPrefab(storeGrid, Instantiate(storeItem), Vector3.one, new Vector3(0, -60 * i++, 0));
                StoreItemIconHelper.ShowReward(item, MMUIHelper.FindDeepChild<UISprite>(row, "icon"), MMUIHelper.FindDeepChild<UISprite>(row, "frame"),
                    MMUIHelper.FindDeepChild<UILabel>(row, "label_name"));
                MMUIHelper.FindDeepChild<UILabel>(row, "label_num").text = MMUIHelper.BuildString("x", item.Value);
                MMUIHelper.FindDeepChild<UILabel>(row, "label_price").text = item.Price.ToString();
                // Local copy captured by the click handler so that each btn_buy sells the item of
                // its own row.
                PetStoreItemInfo thisItem = item;
                UIEventListener.Get(MMUIHelper.FindDeepChild(row, "btn_buy").gameObject).onClick = (GameObject button) =>
                {
                    PetStoreManager.Instance.SellItem(thisItem);
                    // Rereads the coin count after the sale; the row's own labels are not touched.
                    RefreshUI();
                };
            }
        }

        /// <summary>
        /// Runs after Awake on the first showing, so the labels are already found, and again each
        /// time the page is shown.
        /// </summary>
        void OnEnable()
        {
            RefreshUI();
        }

        /// <summary>
        /// Updates only the two draw prices and the count held of item 22; the store rows keep the
        /// text set in Awake.
        /// </summary>
        public void RefreshUI()
        {
            label_oncePrice.text = PetDrawingManager.Instance.PetOncePrice.ToString();
            label_tencePrice.text = PetDrawingManager.Instance.PetTencePrice.ToString();
            label_petCoin.text = ItemManager.Instance.GetItemNumById(22).ToString();
        }

        void PurchaseOnce(GameObject btn)
        {
            // A draw is made only when this cost check returns true; the strings and the consume
            // type name the spend for the data log.
            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, PetDrawingManager.Instance.PetOncePrice, "PetOnce", IxviVexDataLog.ConsumeChangeType.PetDrawingOne))
            {
                PetDrawingItemInfo result = PetDrawingManager.Instance.PurchaseOnce();
                // The popup gets a one-reward list and a callback that calls PurchaseOnce again,
                // so drawing again from the popup goes through the same diamond check.
                RewardHelper.ShowPetDrawingPopUp(new List<CommonRewardData> { result.Reward }, () => PurchaseOnce(btn), "PetOnce");
                RefreshUI();
            }
        }

        void PurchaseTence(GameObject btn)
        {
            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, PetDrawingManager.Instance.PetTencePrice, "PetTence", IxviVexDataLog.ConsumeChangeType.PetDrawingTen))
            {
                List<CommonRewardData> rewardList = new List<CommonRewardData>();
                // Collects the reward of every draw PurchaseTence returns, keeping their order,
                // for the popup.
                PetDrawingManager.Instance.PurchaseTence().ForEach(t => rewardList.Add(t.Reward));
                RewardHelper.ShowPetDrawingPopUp(rewardList, () => PurchaseTence(btn), "PetTence");
                // Refreshed after the draws so the price and coin labels show the manager's
                // current values.
                RefreshUI();
            }
        }
    }
}
