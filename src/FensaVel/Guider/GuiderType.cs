// The game's kinds of guide: by stage, on a window's first open, on a game event.
namespace FensaVel.Guider
{
    public enum GuiderType
    {
        Soft,
        FirstOpen,
        EventTrigger,
    }
}
