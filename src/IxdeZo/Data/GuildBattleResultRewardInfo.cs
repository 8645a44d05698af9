// The rewards of one guild war result.
namespace IxdeZo.Data
{
    public class GuildBattleResultRewardInfo
    {
        public int ID;
        public int PrizeValue1;
        public int PrizeValue2;

        /// <summary>
        /// Copies the three int fields of a result reward row, so later edits to that row do not
        /// reach this object.
        /// </summary>
        public GuildBattleResultRewardInfo(GuildBattleResultRewardData data)
        {
            ID = data.ID;
            PrizeValue1 = data.PrizeValue1;
            PrizeValue2 = data.PrizeValue2;
        }
    }
}
