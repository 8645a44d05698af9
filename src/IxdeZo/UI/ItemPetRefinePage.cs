/*
 * Shows the refine cost panel: the owned count of item 24 and the number of slots selected in
 * DetailPetRefinePage.TempAssistAttri. Its button sends that selection to
 * PetManager.RefineAttributes for the current pet.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ItemPetRefinePage : BasePetItemPage
    {
        GameObject btn_refine;
        UILabel label_refineNum;
        UILabel label_num;
        GameObject item;

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(btn_refine).onClick = RefineAttri;
        }

        public override void LoadContent()
        {
            btn_refine = gameObject.FindDeepChild("btn_refine").gameObject;
            label_refineNum = gameObject.FindDeepChild<UILabel>("label_refineNum");
            label_num = gameObject.FindDeepChild<UILabel>("label_num");
            item = gameObject.FindDeepChild("item").gameObject;
        }


        public override void RefreshUI()
        {
            label_refineNum.text = ItemManager.Instance.GetItemNumById(24).ToString();

            // The cost shown is one per selected slot, so three selected slots show 3.
            int payNum = DetailPetRefinePage.TempAssistAttri.Count;
            label_num.text = payNum.ToString();

            // Reassigned on every refresh; tapping the item shows where item 24 comes from.
            UIEventListener.Get(item).onClick = (GameObject go) =>
            {
                RewardHelper.ShowPetSource(ItemManager.Instance.GetItemInfoByID(24));
            };
        }

        private void RefineAttri(GameObject btn)
        {
            // With nothing selected, a message is shown and no request is made.
            if (DetailPetRefinePage.TempAssistAttri.Count == 0)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_643"));
                return;
            }
            PetManager.Instance.RefineAttributes(DetailPetRefinePage.TempAssistAttri, ThisPetInfo);
        }
    }
}
