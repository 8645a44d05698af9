// The game's server district states, as the district list sends them (ints).
namespace IxdeZo.Data
{
    public enum DistrictState
    {
        Maintain = 0,
        Smooth = 1,
        Busy = 2,
        Full = 3,
    }
}
