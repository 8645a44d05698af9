// The game's base for one row of data shown by a LoopScrollView.
namespace FensaVel.UI
{
    public class LoopItemData
    {
    }
}
