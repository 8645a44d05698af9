// The enum pushers the generated wraps call on ObjectTranslator (xLua generates them into the game's assembly).
using RealStatePtr = System.IntPtr;

namespace XLua
{
    /// <summary>
    /// Every method passes its enum value for the Lua state L to the translator's Push, which
    /// decides how the value appears in Lua. The typed signatures give callers one method per enum
    /// type, so no cast or lookup is needed at the call site.
    /// </summary>
    public static class ObjectTranslatorGameExtensions
    {
        public static void PushIxdeZoDataEquipColor(this ObjectTranslator translator, RealStatePtr L, IxdeZo.Data.EquipColor val)
        {
            translator.Push(L, val);
        }

        public static void PushIxdeZoDataEquipPos(this ObjectTranslator translator, RealStatePtr L, IxdeZo.Data.EquipPos val)
        {
            translator.Push(L, val);
        }

        public static void PushIxdeZoDataJewelEffectType(this ObjectTranslator translator, RealStatePtr L, IxdeZo.Data.JewelEffectType val)
        {
            translator.Push(L, val);
        }

        public static void PushIxdeZoDataJewelType(this ObjectTranslator translator, RealStatePtr L, IxdeZo.Data.JewelType val)
        {
            translator.Push(L, val);
        }

        public static void PushIxdeZoDataMatchedHeroType(this ObjectTranslator translator, RealStatePtr L, IxdeZo.Data.MatchedHeroType val)
        {
            translator.Push(L, val);
        }
    }
}
