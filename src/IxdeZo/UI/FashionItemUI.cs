// A fashion item icon: its sprite and frame and its name; a click shows the item on a model.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The sprite of this object is the icon. A click opens FashionShowPopup with the fashion last
    /// set.
    /// </summary>
    public class FashionItemUI : MonoBehaviour
    {
        private FashionInfo thisFashion;
        private UISprite icon;
        private UISprite frame;
        private UILabel label_name;

        private void Awake()
        {
            icon = GetComponent<UISprite>();
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            // The handler reads thisFashion at click time, not when it is bound.
            UIEventListener.Get(gameObject).onClick = go =>
                MMUIManager.Instance.OpenWindow("FashionShowPopup", MMUIHelper.Hash("FashionInfo", thisFashion));
        }

        public void SetFashionItemInfo(FashionInfo fashion)
        {
            thisFashion = fashion;
            icon.spriteName = EquipUIUtil.GetFashionSpriteName(fashion);
            frame.spriteName = EquipUIUtil.GetFashionFrameName(fashion);
            // Because of this check the prefab can lack a "label_name" child, and then only the
            // sprite and frame are set.
            if (label_name != null)
            {
                label_name.text = fashion.LocalName;
            }
        }
    }
}
