// The game's hook a guide step polls before it binds its buttons (implemented by the windows).
namespace FensaVel.UI
{
    public interface IGuiderLogic
    {
        bool IsReadyForGuider { get; }
    }
}
