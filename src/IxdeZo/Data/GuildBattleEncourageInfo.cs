// The n-th guild war encouragement: what it costs and the bonus it gives.
namespace IxdeZo.Data
{
    public class GuildBattleEncourageInfo
    {
        public int CurEncourageTime;
        public int CurCost;
        public float BonusValue;

        public GuildBattleEncourageInfo(GuildBattleEncourageData data)
        {
            CurEncourageTime = data.EncourageTime;
            CurCost = data.Cost;
            BonusValue = data.BonusValue;
        }
    }
}
