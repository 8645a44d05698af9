namespace IxdeZo.Data
{
    /// <summary>
    /// What a progression level gives a hero type: its title, a description, a skill and a genius.
    /// </summary>
    public class UpgradeHeroTypeRewardInfo
    {
        public int Level;
        public string NickNameTag;
        public string RewardLabelTag;
        /// <summary>
        /// The skill the level unlocks, or null.
        /// </summary>
        public SkillInfo RewardSkill;
        public int RewardGeniusId;
        public int ExtraAttri;

        public UpgradeHeroTypeRewardInfo(UpgradeHeroTypeRewardData data)
        {
            Level = data.Level;
            NickNameTag = data.NickNameTag;
            RewardLabelTag = data.RewardLabelTag;
            RewardGeniusId = data.RewardGeniusId;
            ExtraAttri = data.ExtraAttri;
            if (data.RewardSkillId > 0)
            {
                RewardSkill = Singleton<SkillManager>.Instance.AllSkillList.Find(s => s.Id == data.RewardSkillId);
            }
        }
    }
}
