// The game's shared UI texts and sprite names (district state icons and names).
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public static class CommonUIUtil
    {
        /// <summary>The state icon's sprite name.</summary>
        public static string GetDistrictStateSN(DistrictState state)
        {
            switch (state)
            {
                case DistrictState.Maintain:
                    return "district_state_maintain";
                case DistrictState.Busy:
                    return "district_state_busy";
                case DistrictState.Full:
                    return "district_state_full";
                default:
                    return "district_state_smooth";
            }
        }

        /// <summary>The state's name shown beside its icon.</summary>
        public static string GetDistrictStateDes(DistrictState state)
        {
            switch (state)
            {
                case DistrictState.Maintain:
                    return "維護";
                case DistrictState.Busy:
                    return "繁忙";
                case DistrictState.Full:
                    return "爆滿";
                default:
                    return "流暢";
            }
        }
    }
}
