// A player on the chat black list (hero type kept as its name: "Archer", "Knight", "Mage", "Warrior").
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class BannedUserInfo
    {
        public string HeroUUID;
        public string HeroName;
        public string HeroType;
    }
}
