/*
 * Holds two localized status strings, looked up once when the class is first used.
 */
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public static class UILabelConfig
    {
        public static string READY_TO_CHALLENGE = LocalizationHelper.FormatString("LOCAL_TEXT_CS_455");
        public static string CHALLENGING = LocalizationHelper.FormatString("LOCAL_TEXT_CS_456");
    }

}
