// A totem card: its name and level, the pets placed in it and the attribute bonus it gives.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Fills one totem card from a TotemInfo: the name and level, the total bonus, and a pet head
    /// for each slot.
    /// </summary>
    public class TotemItemUI : MonoBehaviour
    {
        private UILabel label_name;
        private UILabel label_level;
        private UILabel label_bonus;
        private AccountPetHeadHelper[] pets;

        private void Awake()
        {
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_bonus = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_bonus");
            // Includes inactive children; array index i is matched to the totem's pet slot i.
            pets = GetComponentsInChildren<AccountPetHeadHelper>(true);
        }

        public void SetTotemInfo(TotemInfo totem)
        {
            label_name.text = totem.LocalName;
            label_level.text = "Lv" + totem.Level;
            // Sums every non-empty bonus value into one number shown after the attribute name:
            // 12.4 and 3.3 make 15.7, shown as "+16".
            float bonus = 0f;
            foreach (System.Collections.Generic.KeyValuePair<SLAttri, float> pair in totem.GetCurBonusAttri().GetNonEmptyAttriList())
            {
                bonus += pair.Value;
            }
            label_bonus.text = MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(totem.AttriType), "+", bonus.ToString("0"));
            // For an empty slot, TryGetValue leaves pet null, and that null is passed to Refresh.
            for (int i = 0; i < pets.Length; i++)
            {
                PetInfo pet;
                totem.InsidePetList.TryGetValue(i, out pet);
                pets[i].Refresh(pet);
            }
        }
    }
}
