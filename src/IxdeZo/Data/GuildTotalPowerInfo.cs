// One row of the guild power leaderboard, read from the server's JSON by field name.
namespace IxdeZo.Data
{
    public class GuildTotalPowerInfo
    {
        public string GuildName;
        public int GuildIcon;
        public int GuildLevel;
        public int GuildMember;
        public int Power;
        public int Rank;
    }
}
