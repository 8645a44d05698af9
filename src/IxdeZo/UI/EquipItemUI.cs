// An equipment icon: its sprite and colour frame, its level, and the new mark; a click shows its details.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The sprite of this object is the icon itself. A click opens EquipDetailPopup with no
    /// "FromWindow", so the popup shows its wear, take-off and refine buttons.
    /// </summary>
    public class EquipItemUI : MonoBehaviour
    {
        private EquipInfo thisEquip;
        private UISprite icon;
        private UISprite frame;
        private UILabel label_level;
        private GameObject isNew;

        private void Awake()
        {
            icon = GetComponent<UISprite>();
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            isNew = MMUIHelper.FindDeepChild(gameObject, "isNew").gameObject;
            // The handler reads thisEquip at click time, so before SetEquipItemInfo it passes
            // null.
            UIEventListener.Get(gameObject).onClick = go =>
                MMUIManager.Instance.OpenWindow("EquipDetailPopup", MMUIHelper.Hash("EquipInfo", thisEquip));
        }

        /// <summary>
        /// Awake must have run first, because this only fills the fields Awake found.
        /// </summary>
        public void SetEquipItemInfo(EquipInfo equip)
        {
            thisEquip = equip;
            icon.spriteName = EquipUIUtil.GetEquipSpriteName(equip);
            frame.spriteName = EquipUIUtil.GetEquipFrameSpriteName(equip);
            label_level.text = "Lv" + equip.DisplayLevel;
            isNew.SetActive(equip.IsNew);
        }

        /// <summary>
        /// Stacks the three widgets in order: depth 10 gives icon 10, frame 11, label 12. The isNew
        /// mark keeps its own depth.
        /// </summary>
        public void SetDepth(int depth)
        {
            icon.depth = depth;
            frame.depth = depth + 1;
            label_level.depth = depth + 2;
        }
    }
}
