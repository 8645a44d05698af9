// A material needed to raise a refine rank: the item's icon and frame, and how many the player has of how many needed.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class rankUpItemUI : MonoBehaviour
    {
        public void SetItemInfo(ItemInfo item, int needCount)
        {
            GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemSpriteName(item);
            MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame").spriteName = ItemUIUtil.GetItemFrameSpriteName(item);
            int have = (int)User.Me.CurHero.ItemInfoList[item];
            string color = have >= needCount ? "[FFFFFF]" : "[FF0000]";
            MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num").text = MMUIHelper.BuildString(color, have, "[-]/", needCount);
        }
    }
}
