// The game's equipment and fashion sprites and texts for the UI.
using IxdeZo.Data;

namespace IxdeZo
{
    public static class EquipUIUtil
    {
        public static string GetEquipSpriteName(EquipInfo equip)
        {
            return equip.ID.ToString();
        }

        /// <summary>
        /// "kuang_0" (white) to "kuang_4" (gold).
        /// </summary>
        public static string GetEquipFrameSpriteName(EquipInfo equip)
        {
            return "kuang_" + (int)equip.EquipColor;
        }

        public static string GetFashionSpriteName(FashionInfo fashion)
        {
            return "sz_" + fashion.FasionId;
        }

        /// <summary>
        /// Fashion items all wear the gold frame.
        /// </summary>
        public static string GetFashionFrameName(FashionInfo fashion)
        {
            return "kuang_" + (int)EquipColor.Gold;
        }

        /// <summary>
        /// The name of the slot the fashion item is worn on.
        /// </summary>
        public static string GetFashionPosString(FashionInfo fashion)
        {
            return LocalizationHelper.FormatString("FashionPos_" + fashion.FaPosition);
        }

        /// <summary>
        /// The NGUI colour code (RRGGBB) of an equipment colour.
        /// </summary>
        public static string GetColorValue(EquipColor color)
        {
            switch (color)
            {
                case EquipColor.Green:
                    return "2FD52F";
                case EquipColor.Blue:
                    return "2F9AFF";
                case EquipColor.Purple:
                    return "C24BFF";
                case EquipColor.Gold:
                    return "FFB400";
                default:
                    return "FFFFFF";
            }
        }

        /// <summary>
        /// The text in the colour: "[RRGGBB]text[-]".
        /// </summary>
        public static string GetColoredString(string colorValue, string text)
        {
            return "[" + colorValue + "]" + text + "[-]";
        }
    }
}
