// The dress store's page of StoreWindow ("page_Dress"): DressStoreManager's six fashions with their price, each bought while not
// sold out with btn_buy (BuyFashion), and the diamond restock (RefreshDressStoreByDiamond). The store's own code has no caller
// for them in the first commit; the page stands beside the other store pages.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class DressStorePageUI : MonoBehaviour
    {
        private UILabel label_refreshPrice;

        private void Awake()
        {
            label_refreshPrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refreshPrice");
            for (int i = 1; i < 7; i++)
            {
                int slot = i;
                UIEventListener.Get(MMUIHelper.FindDeepChild(MMUIHelper.FindDeepChild(gameObject, "dress_" + i), "btn_buy").gameObject).onClick = (GameObject button) =>
                {
                    StoreItemInfo item = Singleton<DressStoreManager>.Instance.AllDressItemDic[slot];
                    if (item.IsSoldOut)
                    {
                        return;
                    }
                    Singleton<DressStoreManager>.Instance.BuyFashion(item);
                    RefreshUI();
                };
            }
            UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject).onClick = (GameObject button) =>
            {
                Singleton<DressStoreManager>.Instance.RefreshDressStoreByDiamond();
                RefreshUI();
            };
        }

        private void OnEnable()
        {
            RefreshUI();
        }

        private void RefreshUI()
        {
            for (int i = 1; i < 7; i++)
            {
                Transform dress = MMUIHelper.FindDeepChild(gameObject, "dress_" + i);
                StoreItemInfo item = Singleton<DressStoreManager>.Instance.AllDressItemDic.ContainsKey(i) ? Singleton<DressStoreManager>.Instance.AllDressItemDic[i] : null;
                dress.gameObject.SetActive(item != null && item.Dress != null);
                if (item != null && item.Dress != null)
                {
                    MMUIHelper.FindDeepChild<UILabel>(dress.gameObject, "label_name").text = item.Dress.LocalName;
                    MMUIHelper.FindDeepChild<UILabel>(dress.gameObject, "label_price").text = item.Price.ToString();
                    MMUIHelper.FindDeepChild(dress.gameObject, "soldOut").gameObject.SetActive(item.IsSoldOut);
                }
            }
            label_refreshPrice.text = Singleton<DressStoreManager>.Instance.RefreshDressStorePrice.ToString();
        }
    }
}
