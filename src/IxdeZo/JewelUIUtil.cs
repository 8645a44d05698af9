// The game's jewel sprites for the UI.
using IxdeZo.Data;

namespace IxdeZo
{
    public static class JewelUIUtil
    {
        public static string GetJewelSpriteName(JewelBaseInfo jewel)
        {
            return "bs_" + jewel.Id;
        }

        /// <summary>
        /// A frame per jewel level, capped at the gold frame.
        /// </summary>
        public static string GetJewelFrameName(JewelBaseInfo jewel)
        {
            return "kuang_" + System.Math.Min(jewel.Level, (int)EquipColor.Gold);
        }
    }
}
