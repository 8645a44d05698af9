// The guild a player belongs to, as shown on their profile.
namespace IxdeZo.Data
{
    public class SimpleGuildData
    {
        public bool IsInGuild;
        public string GuildID;
        public string GuildName;
        public int GuildIconID;
        public int GuildLevel;
    }
}
