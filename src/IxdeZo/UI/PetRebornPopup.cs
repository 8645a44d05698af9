/*
 * Confirms rebirth of a pet by spending item 45, and shows how many of that item the player holds.
 * OnWindowOpen stores the pet from the "Pet" hash entry and refreshes the count. Confirming checks
 * the count against useNum. If enough are held, it consumes the item, asks PetManager to rebirth
 * the pet and closes the popup; otherwise it shows a localized notice and stays open.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class PetRebornPopup : MMUIBaseWindow
    {
        private GameObject btn_confirm;
        private GameObject btn_cancel;
        private UILabel label_rebornPrice;

        private PetInfo curPet;

        /// <summary>
        /// ObscuredInt keeps this value masked in memory. It compares directly with an int but
        /// needs an explicit cast when passed to UseItem.
        /// </summary>
        private ObscuredInt useNum = 1;//重生需要的原石数

        public override void LoadContent()
        {
            btn_confirm = MMUIHelper.FindDeepChild(gameObject, "btn_confirm").gameObject;
            btn_cancel= MMUIHelper.FindDeepChild(gameObject, "btn_cancel").gameObject;
            label_rebornPrice= MMUIHelper.FindDeepChild<UILabel>(btn_confirm, "label_rebornPrice");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_confirm).onClick = RebornPet;
            UIEventListener.Get(btn_cancel).onClick = (go) => { MMUIManager.Instance.CloseWindow("PetRebornPopup"); };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            if (hash.ContainsKey("Pet"))
            {
                curPet = hash["Pet"] as PetInfo;
            }
            RefreshUI();
        }

        void RefreshUI()
        {
            // Shows the owned count over a fixed one, e.g. "3/1" when three are held.
            label_rebornPrice.text = string.Format("{0}/1", (ItemManager.Instance.GetItemNumById(45)).ToString());
        }

        void RebornPet(GameObject btn)
        {
            // The item is consumed before the rebirth call. The window closes only in this branch,
            // so a failed check leaves it open behind the notice.
            if (ItemManager.Instance.GetItemNumById(45) >= useNum)
            {
                ItemManager.Instance.UseItem(45, (int)useNum);
                PetManager.Instance.RebornPetByItem(curPet);
                MMUIManager.Instance.CloseWindow("PetRebornPopup");
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_641"));
            }
        }
    }
}
