// One player's share of an opened red pack.
namespace IxdeZo.Data
{
    public class LuckyPackLog
    {
        public string Name;
        public int DiamondNum;
    }
}
