// The two tabs of the seven-day window: the day's tasks and the daily diamond offers.
namespace IxdeZo.UI
{
    public enum SevenPageType
    {
        Normal,
        Daily
    }
}
