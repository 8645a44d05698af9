// One diamond encouragement a guild member bought during a guild war.
namespace IxdeZo.Data
{
    public class EncourageLog
    {
        public string PlayerName;
        public int DiamondCost;
        public bool IsHPEncourage;
    }
}
