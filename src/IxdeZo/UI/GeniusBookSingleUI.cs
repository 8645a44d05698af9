// A talent of the talent handbook: its icon, frame and name; talents the player has not got are greyed with a lock.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// A click opens GeniusGeneratePopup with this talent, locked or not.
    /// </summary>
    public class GeniusBookSingleUI : MonoBehaviour
    {
        private GeniusInfo thisGenius;
        private UISprite icon;
        private UISprite frame;
        private UILabel label_name;
        private GameObject lockMark;

        private void Awake()
        {
            // Unlike the item icons, the icon here is a child named "icon", not this object's own
            // sprite.
            icon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "icon");
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            lockMark = MMUIHelper.FindDeepChild(gameObject, "lock").gameObject;
            // Reads thisGenius when clicked, so before SetGeniusInfo it passes null.
            UIEventListener.Get(gameObject).onClick = go =>
                MMUIManager.Instance.OpenWindow("GeniusGeneratePopup", MMUIHelper.Hash("GeniusInfo", thisGenius));
        }

        public void SetGeniusInfo(GeniusInfo genius)
        {
            thisGenius = genius;
            icon.spriteName = GeniusUIUtil.GetGeniusIconSprite(genius);
            frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(genius);
            label_name.text = genius.LocalName;
            // The lock is worked out only here. After the hero gains the talent, the lock stays
            // until SetGeniusInfo is called again.
            lockMark.SetActive(!User.Me.CurHero.ContainsGenius(genius));
        }
    }
}
