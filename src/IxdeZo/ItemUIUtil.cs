// The game's item sprites for the UI: the item's own icon and a frame of its colour.
using IxdeZo.Data;

namespace IxdeZo
{
    public static class ItemUIUtil
    {
        public static string GetItemSpriteName(ItemInfo item)
        {
            return item.ItemIconName;
        }

        /// <summary>
        /// The item's icon (some windows take the icon under this name).
        /// </summary>
        public static string GetItemName(ItemInfo item)
        {
            return item.ItemIconName;
        }

        /// <summary>
        /// "kuang_0" (white) to "kuang_4" (gold), the frames equipment of the same colour uses.
        /// </summary>
        public static string GetItemFrameSpriteName(ItemInfo item)
        {
            return "kuang_" + (int)item.ItemColor;
        }
    }
}
