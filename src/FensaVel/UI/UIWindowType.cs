// The game's kinds of UI window (a UIWindowData column).
namespace FensaVel.UI
{
    public enum UIWindowType
    {
        Normal = 0,
        PopUp = 1,
        /// <summary>Stays on screen while the normal windows change (MenuFixWindow).</summary>
        Fixed = 2,
    }
}
