using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero skill catalogue (SkillDataList) and the fight power of the hero's skills.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class SkillManager : Singleton<SkillManager>
    {
        /// <summary>
        /// Every skill of the table, in table order (templates: copy before changing).
        /// </summary>
        public List<SkillInfo> AllSkillList = new List<SkillInfo>();

        [SingletonData("Init")]
        public override void InitLocalData()
        {
            AllSkillList.Clear();
            LocalData.Instance.SkillDataList.ForEach(delegate (SkillData sData)
            {
                AllSkillList.Add(new SkillInfo(sData));
            });
        }

        /// <summary>
        /// The skills of a hero type, in table order (the first three are a new hero's skills).
        /// </summary>
        public List<SkillInfo> GetHeroAllSkillList(HeroType type)
        {
            return AllSkillList.FindAll(s => s.SkillHeroType == type);
        }

        /// <summary>
        /// The fight power of the current hero's equipped skills: 10 per skill level, times the
        /// skill's rank (at least 1).
        /// </summary>
        public int GetAllSkillFightPower()
        {
            int power = 0;
            foreach (SkillInfo skill in User.Me.CurHero.SkillList)
            {
                if (skill.IsSelect)
                {
                    power += (int)skill.CurrentLevel * 10 * System.Math.Max(1, skill.SkillRank);
                }
            }
            return power;
        }
    }
}
