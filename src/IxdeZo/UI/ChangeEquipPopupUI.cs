// First-commit code opens this popup (FightWindowUI's new-gear button and PopupManager's offer, with "EquipPosition")
// and no file held it: the equipment worn at that position beside the strongest piece in the bag for it, which
// btn_wear puts on.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ChangeEquipPopupUI : MMUIBaseWindow
    {
        /// <summary>
        /// The bag piece that OnWindowOpen picked for the position. The wear button reads it later,
        /// and it is null when nothing in the bag fits.
        /// </summary>
        private EquipInfo newEquip;

        private UILabel label_curName;
        private UILabel label_curPoint;
        private UILabel label_newName;
        private UILabel label_newPoint;
        private GameObject btn_wear;
        private GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_curName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_curName");
            label_curPoint = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_curPoint");
            label_newName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_newName");
            label_newPoint = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_newPoint");
            btn_wear = MMUIHelper.FindDeepChild(gameObject, "btn_wear").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_wear).onClick = (GameObject button) =>
            {
                // This puts on the piece chosen at the last opening. The button is only active
                // when that piece is non-null, so it never wears null.
                User.Me.CurHero.WearEquip(newEquip);
                MMUIManager.Instance.CloseWindow("ChangeEquipPopup");
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("ChangeEquipPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Enum.Parse reads the ToString form of "EquipPosition", so an opener may pass either
            // an EquipPos value or its name as a string. If the key is missing, this line throws.
            EquipPos pos = (EquipPos)System.Enum.Parse(typeof(EquipPos), hash["EquipPosition"].ToString());
            EquipInfo curEquip = User.Me.CurHero.EquipedList[pos];
            // An empty slot gives a null curEquip, which leaves both labels for the worn piece
            // blank.
            label_curName.text = curEquip != null ? curEquip.LocalName : string.Empty;
            label_curPoint.text = curEquip != null ? curEquip.Point.ToString() : string.Empty;
            // Reset before the scan so that a pick from an earlier opening does not carry over
            // when nothing fits now.
            newEquip = null;
            foreach (EquipInfo equip in User.Me.CurHero.BagEquipList)
            {
                // The scan keeps the highest Point among bag pieces at this position that suit the
                // current hero. Because the comparison is strict, the earlier piece wins a tie.
                // For example, with points 30, 50 and 50, the first 50 is kept.
                if (equip.EquipPosition == pos && equip.MatchCurHero && (newEquip == null || equip.Point > newEquip.Point))
                {
                    newEquip = equip;
                }
            }
            label_newName.text = newEquip != null ? newEquip.LocalName : string.Empty;
            label_newPoint.text = newEquip != null ? newEquip.Point.ToString() : string.Empty;
            btn_wear.SetActive(newEquip != null);
        }
    }
}
