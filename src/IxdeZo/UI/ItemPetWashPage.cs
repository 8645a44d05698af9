/*
 * Shows the wash cost panel and sends a wash request for the slots picked in
 * DetailPetWashPage.TempAssistAttri. If any picked slot already carries a refine value, the wash
 * goes ahead only after the player confirms in a popup.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ItemPetWashPage : BasePetItemPage
    {
        GameObject btn_wash;
        UILabel label_washWaterNum;
        UILabel label_num;
        GameObject item;

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(btn_wash).onClick = WashAttri;
        }
        public override void LoadContent()
        {
            btn_wash = gameObject.FindDeepChild("btn_wash").gameObject;
            label_washWaterNum = gameObject.FindDeepChild<UILabel>("label_washWaterNum");
            label_num = gameObject.FindDeepChild<UILabel>("label_num");
            item = gameObject.FindDeepChild("item").gameObject;
        }


        public override void RefreshUI()
        {
            label_washWaterNum.text = ItemManager.Instance.GetItemNumById(23).ToString();
            int payNum = 0;
            // The cost is PetWashNum per selected slot, cast to int before each addition: three
            // slots at 5 give 15.
            for (int i = 0; i < DetailPetWashPage.TempAssistAttri.Count; i++)
            {
                payNum += (int)PetDrawingManager.Instance.PetWashNum;
            }
            label_num.text = payNum.ToString();

            UIEventListener.Get(item).onClick = (GameObject go) =>
            {
                RewardHelper.ShowPetSource(ItemManager.Instance.GetItemInfoByID(23));
            };
        }

        private void WashAttri(GameObject btn)
        {
            // With nothing selected, a message is shown and no request is made.
            if (DetailPetWashPage.TempAssistAttri.Count == 0)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_643"));
                return;
            }

            var hasRefine = false;
            // Looks for a selected slot with a positive CurrentRefineValue. Empty slots are
            // skipped, and the first match is enough.
            foreach (var item in ThisPetInfo.AssistAttriInfoSlot)
            {
                if (item.Value != null && item.Value.CurrentRefineValue > 0 && DetailPetWashPage.TempAssistAttri.Contains(item.Key))
                {
                    hasRefine = true;
                    break;
                }
            }
            if (hasRefine)
            {
                ShowWashMessage();
            }
            else
            {
                PetManager.Instance.WashAttriButes(DetailPetWashPage.TempAssistAttri, ThisPetInfo);
            }
            
        }

        private void ShowWashMessage()
        {
            // The yes action reads TempAssistAttri when the player confirms, so it uses whatever
            // selection the static list holds at that moment.
            System.Action actionYes = () =>
            {
                PetManager.Instance.WashAttriButes(DetailPetWashPage.TempAssistAttri, ThisPetInfo);
            };

            string message = LocalizationHelper.FormatString("LOCAL_TEXT_CS_644");
            // The content and the yes action are passed to NormalMessagePopup as key-value pairs.
            var winHash = MMUIHelper.Hash(new System.Object[]
				    {
					    "content", message,
					    "action_yes", actionYes,
				    }
            );
            MMUIManager.Instance.OpenWindow("NormalMessagePopup", winHash);
        }
    }
}
