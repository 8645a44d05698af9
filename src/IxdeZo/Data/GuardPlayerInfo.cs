// One guard standing in a guild war building, read from a "guardDataList" entry of the server.
using LitJson;

namespace IxdeZo.Data
{
    public class GuardPlayerInfo
    {
        public string HeroUUID;
        public string UserHeroName;
        public int FightPower;
        public HeroType HeroType;
        public int FrameID;
        public bool IsDefeated;

        public GuardPlayerInfo(JsonData data)
        {
            HeroUUID = data["HeroUUID"].ToString();
            UserHeroName = data["Name"].ToString();
            FightPower = int.Parse(data["Power"].ToString());
            HeroType = (HeroType)System.Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
            FrameID = int.Parse(data["UpgradeLevel"].ToString());
            IsDefeated = bool.Parse(data["IsDefeated"].ToString());
        }
    }
}
