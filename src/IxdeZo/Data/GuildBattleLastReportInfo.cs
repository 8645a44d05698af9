// The summary of the last guild war: both sides, the result and the best players.
namespace IxdeZo.Data
{
    public class GuildBattleLastReportInfo
    {
        public BattleBrief LastBattleBrief = new BattleBrief();
        public int MyGuildMMRDelta;
        public string BestName;
        public int BestScore;
        public string EncName;
        public int EncCost;
        public BattleResultEnum Result;
    }
}
