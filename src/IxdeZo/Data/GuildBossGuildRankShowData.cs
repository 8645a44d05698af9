// One guild on the guild boss damage leaderboard.
using LitJson;

namespace IxdeZo.Data
{
    public class GuildBossGuildRankShowData
    {
        public int Rank;
        public string GuildName;
        public int GuildIconID;
        public long TotalDamage;

        /// <summary>
        /// Reads each field by name through ToString and parses it, so a non-numeric value makes
        /// int.Parse or long.Parse throw; TotalDamage is a long so large damage sums fit.
        /// </summary>
        public GuildBossGuildRankShowData(JsonData data)
        {
            Rank = int.Parse(data["Rank"].ToString());
            GuildName = data["GuildName"].ToString();
            GuildIconID = int.Parse(data["GuildIconID"].ToString());
            TotalDamage = long.Parse(data["TotalDamage"].ToString());
        }
    }
}
