// The game's hero texts for the UI (class names).
using IxdeZo.Data;

namespace IxdeZo
{
    public static class HeroUIUtil
    {
        /// <summary>The class's name: the Name of its HeroData row, through the localization tables.</summary>
        public static string GetHeroTypeDes(HeroType type)
        {
            HeroData heroData = MonoSingleton<LocalData>.Instance.HeroDataList.Find(hd => hd.HeroType == type.ToString());
            return heroData == null ? type.ToString() : LocalizationHelper.FormatString(heroData.Name);
        }

        /// <summary>
        /// The class's title at a combined upgrade/rebirth level: the nickname of the highest
        /// level reached that has one, else the class's name.
        /// </summary>
        public static string GetHeroTypeDes(HeroType type, int totalLevel)
        {
            string nickName = Singleton<UpgradeManager>.Instance.GetHeroNickName(type, totalLevel);
            return string.IsNullOrEmpty(nickName) ? GetHeroTypeDes(type) : nickName;
        }

        /// <summary>The class name a fashion item is made for; an item for every class has none.</summary>
        public static string GetMatchTypeDes(MatchedHeroType type)
        {
            return type == MatchedHeroType.NONE ? string.Empty : GetHeroTypeDes((HeroType)System.Enum.Parse(typeof(HeroType), type.ToString()));
        }

        /// <summary>The head sprite of a class.</summary>
        public static string GetHeroHeadIconName(HeroType type)
        {
            switch (type)
            {
                case HeroType.Knight:
                    return "ding_2_1";
                case HeroType.Warrior:
                    return "ding_2_2";
                case HeroType.Archer:
                    return "ding_2_3";
                default:
                    return "ding_2_4";
            }
        }

        /// <summary>The head frame sprite of an upgrade level.</summary>
        public static string GetHeadFrameSpriteName(int upgradeLevel)
        {
            return "ding_1_" + upgradeLevel;
        }
    }
}
