// The outfit a hero model wears: the body (upgrade level) and the item id of each fashion slot (0 = none).
namespace IxdeZo.Fashion
{
    public class FashionCptData
    {
        public int bodyID;
        public int helmetID;
        public int maskID;
        public int bracerID;
        public int weaponID;
        public int beltID;
        public int wingID;
    }
}
