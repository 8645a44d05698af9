// The game's guide tags (a guide row's "Tag"); the game code looks guides up by them.
namespace FensaVel.Guider
{
    public enum GuiderTag
    {
        Welcome,
    }
}
