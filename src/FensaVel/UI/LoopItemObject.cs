// The game's row object of a LoopScrollView: the widget made from the item prefab and the data it shows.
namespace FensaVel.UI
{
    public class LoopItemObject
    {
        public UIWidget widget;
        public LoopItemData itemData;
        public int dataIndex;
    }
}
