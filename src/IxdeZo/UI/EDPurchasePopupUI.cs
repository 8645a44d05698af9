// First-commit code opens this window (CastleWindow btn_purchase, FirstBuyPageUI, diamondPageUI, PrivilegePopupUI btn_buy,
// PriGiftItemUI, RewardHelper and SevenDayDiamondActivity when diamonds are short) and no file held it: a PurchaseItemUI row
// for each diamond product of PurchaseManager (the cards are MonthCardPopup's), and the VIP button that opens PrivilegePopup.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class EDPurchasePopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject btn_privilege;
        Transform content;
        public GameObject itemPrefab;

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_privilege = MMUIHelper.FindDeepChild(gameObject, "btn_privilege").gameObject;
            content = MMUIHelper.FindDeepChild(gameObject, "content");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("EDPurchasePopup");
            };
            UIEventListener.Get(btn_privilege).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.OpenWindow("PrivilegePopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            MMUIHelper.DestroyAllChildren(content);
            foreach (PurchaseInfo purchase in Singleton<PurchaseManager>.Instance.ProductDic.Values)
            {
                if (!string.IsNullOrEmpty(purchase.CardType))
                {
                    continue;
                }
                GameObject item = (GameObject)Instantiate(itemPrefab);
                item.name = "PurchaseItem" + purchase.PurchaseID;
                item.transform.parent = content;
                item.transform.localScale = Vector3.one;
                item.GetComponent<PurchaseItemUI>().SetThisPurchaseInfo(purchase);
            }
        }
    }
}
