// One member of the player's guild, read from the server's member list.
using System;
using IxdeZo.Utils;
using LitJson;

namespace IxdeZo.Data
{
    public class GuildMemberInfo
    {
        public string HeroUUID;
        public string UserHeroName;
        public HeroType HeroType;
        public int CurLevel;
        public int FightPower;
        public GuildAuthor MemberAuthor;
        public DateTime OffLineTime;
        public int CardType;
        public int Privilege;
        public long GuildBossDamage;
        /// <summary>
        /// The constructor does not set this, so it stays 0 until something assigns it.
        /// </summary>
        public int damageRank;
        /// <summary>
        /// The server's combined level (upgrade and rebirth levels alternate), as for friends.
        /// </summary>
        public int TotalLevel;
        public int CurMaxStage;

        /// <summary>
        /// Reads every field from the server's member JSON by key and converts it from its string
        /// form; int.Parse and long.Parse throw on a non-numeric value, and Enum.Parse throws on a
        /// name the enum lacks.
        /// </summary>
        public GuildMemberInfo(JsonData data)
        {
            HeroUUID = data["HeroUUID"].ToString();
            UserHeroName = data["Name"].ToString();
            HeroType = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
            CurLevel = int.Parse(data["CurLevel"].ToString());
            FightPower = int.Parse(data["Power"].ToString());
            MemberAuthor = (GuildAuthor)Enum.Parse(typeof(GuildAuthor), data["Author"].ToString());
            OffLineTime = TimeHelper.TimeStampToDateTime(data["OfflineTime"].ToString());
            CardType = int.Parse(data["CardType"].ToString());
            Privilege = int.Parse(data["Privilege"].ToString());
            GuildBossDamage = long.Parse(data["GuildBossDamage"].ToString());
            // The server's UpgradeLevel field carries the combined level, which is why it lands in
            // TotalLevel; UpgradeLevel and RebornLevel below are split from it.
            TotalLevel = int.Parse(data["UpgradeLevel"].ToString());
            CurMaxStage = int.Parse(data["CurMaxStage"].ToString());
        }

        /// <summary>
        /// Rounds half of the combined level up: TotalLevel 5 gives 2 + 1 = 3, and TotalLevel 4
        /// gives 2.
        /// </summary>
        public int UpgradeLevel { get { return TotalLevel / 2 + TotalLevel % 2; } }

        /// <summary>
        /// Rounds half down: TotalLevel 5 gives 2. The upgrade level is therefore equal to this or
        /// one higher.
        /// </summary>
        public int RebornLevel { get { return TotalLevel / 2; } }

        public int FrameID { get { return UpgradeLevel; } }
    }
}
