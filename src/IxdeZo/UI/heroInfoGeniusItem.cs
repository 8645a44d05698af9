// A talent shown on a player's profile: its icon, frame and level (the empty slot prefab has no talent).
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class heroInfoGeniusItem : MonoBehaviour
    {
        public void RefreshUI(GeniusInfo genius)
        {
            if (genius == null)
            {
                return;
            }
            UISprite icon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "icon");
            icon.spriteName = GeniusUIUtil.GetGeniusIconSprite(genius);
            MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame").spriteName = GeniusUIUtil.GetGeniusFrameSprite(genius);
            MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level").text = "Lv" + genius.CurrentLevel;
        }
    }
}
