// The player's guild as the server describes it: membership, rank, level and experience, members, donations, bosses and technology.
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class GuildStatusInfo
    {
        public bool IsInGuild;
        public GuildAuthor MyAuthor;
        public SimpleGuildData BasicGuildData = new SimpleGuildData();
        public int CurrentGuildEXP;
        public int EXPNeeded;
        public bool IsMaxLevel;
        public List<GuildMemberInfo> GuildMemberList = new List<GuildMemberInfo>();
        public GuildDonateInfo DonateInfo = new GuildDonateInfo();
        public GuildBossStatusInfo BossInfo = new GuildBossStatusInfo();
        public GuildTechInfo TechInfo = new GuildTechInfo();
    }
}
