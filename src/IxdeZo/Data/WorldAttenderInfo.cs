// A player on the world boss damage leaderboard.
using System;
using LitJson;

namespace IxdeZo.Data
{
    public class WorldAttenderInfo
    {
        public string HeroUUID;
        public string UserHeroName;
        public HeroType HeroType;
        public int CurLevel;
        public int FightPower;
        public int CardType;
        public int Privilege;
        public string guildName;
        /// <summary>
        /// Parsed with long.Parse, so damage values beyond the int range are kept.
        /// </summary>
        public long WorldBossDamage;
        public int damageRank;
        /// <summary>
        /// The server's combined level (upgrade and rebirth levels alternate), as for friends.
        /// </summary>
        public int TotalLevel;

        /// <summary>
        /// Every value is read as text through ToString and then parsed, so a value that int.Parse
        /// or long.Parse rejects throws. Several JSON keys differ from the field names: Name,
        /// Power, Damage, Rank and UpgradeLevel.
        /// </summary>
        public WorldAttenderInfo(JsonData data)
        {
            HeroUUID = data["HeroUUID"].ToString();
            UserHeroName = data["Name"].ToString();
            HeroType = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
            CurLevel = int.Parse(data["CurLevel"].ToString());
            FightPower = int.Parse(data["Power"].ToString());
            CardType = int.Parse(data["CardType"].ToString());
            Privilege = int.Parse(data["Privilege"].ToString());
            guildName = data["GuildName"].ToString();
            WorldBossDamage = long.Parse(data["Damage"].ToString());
            damageRank = int.Parse(data["Rank"].ToString());
            TotalLevel = int.Parse(data["UpgradeLevel"].ToString());
        }

        /// <summary>
        /// Integer division, so a TotalLevel of 5 gives 2.
        /// </summary>
        public int RebornLevel { get { return TotalLevel / 2; } }

        /// <summary>
        /// Half of TotalLevel rounded up: 5 gives 2 + 1 = 3, and 4 gives 2.
        /// </summary>
        public int FrameID { get { return TotalLevel / 2 + TotalLevel % 2; } }
    }
}
