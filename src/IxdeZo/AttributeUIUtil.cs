// The game's attribute names for the UI, through the localization tables ("Attri_" + attribute).
using IxdeZo.Data;

namespace IxdeZo
{
    public static class AttributeUIUtil
    {
        public static string GetFLAttriString(FLAttri attri)
        {
            return LocalizationHelper.FormatString("Attri_" + attri);
        }

        public static string GetSLAttriString(SLAttri attri)
        {
            return LocalizationHelper.FormatString("Attri_" + attri);
        }
    }
}
