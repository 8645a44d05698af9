/*
 * Item kinds: a normal item or one of several box kinds.
 */
namespace IxdeZo.Data
{
    public enum ItemType
    {
        Normal,
        JewelBox,
        JewelChooseBox,
        ChooseBox,
        RandomBox,
        ManyChooseBox
    }
}
