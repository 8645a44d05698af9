using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row per hero type and progression level: the title, its description, the skill, genius and attribute points it gives.
    /// </summary>
    [Serializable]
    public class UpgradeHeroTypeRewardData
    {
        public string HeroType;
        public int Level;
        public string NickNameTag;
        public string RewardLabelTag;
        public int RewardSkillId;
        public int RewardGeniusId;
        public int ExtraAttri;
    }
}
