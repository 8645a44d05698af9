// The game's server district states, as the district list sends them (ints; 0 is a district running normally).
namespace IxdeZo.Data
{
    public enum DistrictState
    {
        Smooth = 0,
        Busy = 1,
        Full = 2,
        Maintain = 3,
    }
}
