// First-commit code opens this popup (EquipItemUI in the bag and the melt page, MakeEquipItemUI for a forge offer, with
// "FromWindow" "Store") and no file held it: the equipment it is handed ("EquipInfo"), with its level, points and
// attributes; the hero wears or takes it off, or refines its slot (RefinePopup). A forge offer is only shown.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// A window of MMUIManager: LoadContent finds the labels and buttons, OnInitialize binds the
    /// clicks once, and OnWindowOpen fills the labels and sets which buttons show each time the
    /// popup opens with a hash.
    /// </summary>
    public class EquipDetailPopupUI : MMUIBaseWindow
    {
        /// <summary>
        /// Set on each open from the hash's "EquipInfo". The click handlers read it only when
        /// clicked, so they act on the equipment of the latest open.
        /// </summary>
        private EquipInfo thisEquip;

        private UILabel label_name;
        private UILabel label_level;
        private UILabel label_point;
        private UILabel label_attri;
        private GameObject btn_wear;
        private GameObject btn_takeOff;
        private GameObject btn_refine;
        private GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_point = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_point");
            label_attri = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_attri");
            btn_wear = MMUIHelper.FindDeepChild(gameObject, "btn_wear").gameObject;
            btn_takeOff = MMUIHelper.FindDeepChild(gameObject, "btn_takeOff").gameObject;
            btn_refine = MMUIHelper.FindDeepChild(gameObject, "btn_refine").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_wear).onClick = (GameObject button) =>
            {
                // The popup closes after the call, whatever the call does.
                User.Me.CurHero.WearEquip(thisEquip);
                MMUIManager.Instance.CloseWindow("EquipDetailPopup");
            };
            UIEventListener.Get(btn_takeOff).onClick = (GameObject button) =>
            {
                // Taking off goes by the slot the equipment sits in, not by the item itself.
                User.Me.CurHero.GetOffEquip(thisEquip.EquipPosition);
                MMUIManager.Instance.CloseWindow("EquipDetailPopup");
            };
            UIEventListener.Get(btn_refine).onClick = (GameObject button) =>
            {
                // RefinePopup opens on top and this popup stays open under it.
                MMUIManager.Instance.OpenWindow("RefinePopup", MMUIHelper.Hash("EquipInfo", thisEquip));
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("EquipDetailPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The `as` cast gives null if "EquipInfo" holds another type.
            thisEquip = hash["EquipInfo"] as EquipInfo;
            // A Hashtable gives null for a missing key, so ContainsKey must come first or ToString
            // would throw. Only the exact string "Store" counts as a store offer, and any other
            // value or no key at all shows the hero's buttons.
            bool fromStore = hash.ContainsKey("FromWindow") && hash["FromWindow"].ToString() == "Store";
            label_name.text = thisEquip.LocalName;
            label_level.text = "Lv" + thisEquip.DisplayLevel;
            label_point.text = thisEquip.Point.ToString();
            List<string> attriList = new List<string>();
            // Gives one line per non-empty attribute. The "0" format rounds, so 12.6 reads "+13".
            foreach (KeyValuePair<SLAttri, float> pair in thisEquip.FinalAttribute.GetNonEmptyAttriList())
            {
                attriList.Add(AttributeUIUtil.GetSLAttriString(pair.Key) + " +" + pair.Value.ToString("0"));
            }
            // With no non-empty attribute, the label is left empty.
            label_attri.text = string.Join("\n", attriList.ToArray());
            // Wear shows only for a bag item that is not worn and that matches the current hero. A
            // worn item shows take-off instead, so the two never show together.
            btn_wear.SetActive(!fromStore && !thisEquip.IsEquiped && thisEquip.MatchCurHero);
            btn_takeOff.SetActive(!fromStore && thisEquip.IsEquiped);
            // A store offer hides all three, which leaves only btn_close.
            btn_refine.SetActive(!fromStore);
        }
    }
}
