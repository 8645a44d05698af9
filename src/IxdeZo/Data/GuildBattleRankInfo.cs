// One row of the guild war leaderboard, read from the server's JSON by field name.
namespace IxdeZo.Data
{
    public class GuildBattleRankInfo
    {
        public string GuildName;
        public int GuildIcon;
        public int GuildDistrict;
        public int GuildMMR;
        public int Rank;
    }
}
