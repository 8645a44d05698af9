// Fight-wide buffs on the player's hero: the PVP HP bonus, guild war and boss encouragements, and skill cooldown refresh.
using IxdeZo.Data;
using IxdeZo.Role;
using IxdeZo.Skill;

namespace IxdeZo
{
    public class RoleSkillAndTalentManager : IxdeZo.Utils.Singleton<RoleSkillAndTalentManager>
    {
        private float pvpHPBonus;
        private float encourageHPBonus;
        private float encourageAtkBonus;
        private float bossEncourageBonus;

        /// <summary>
        /// Every skill of the player's hero is ready again.
        /// </summary>
        public void RefreshHeroSkillCD()
        {
            Hero hero = IxdeZo.Utils.Singleton<RoleManager>.Instance.MyHero();
            if (hero == null)
            {
                return;
            }
            foreach (RoleSkillData skill in hero.RoleBehaviorData.Skills)
            {
                skill.SkillCDRemain = 0f;
            }
        }

        /// <summary>
        /// In PVP-like fights the hero gets the same extra HP as the opponent and, like the opponent, starts the fight
        /// with full HP rather than what the stage left it.
        /// </summary>
        public void DealPVPHPBuff()
        {
            pvpHPBonus = (float)Singleton<CommonData>.Instance.PVPDefenceHPBonus;
            Apply();
            IxdeZo.Utils.Singleton<RoleManager>.Instance.MyHero().RestoreHP(1f);
        }

        public void CancelPVPHPBuff()
        {
            pvpHPBonus = 0f;
            Apply();
        }

        public void DealBattleEncourageBuff(float hpBonus, float atkBonus)
        {
            encourageHPBonus = hpBonus;
            encourageAtkBonus = atkBonus;
            Apply();
        }

        public void CancelBattleEncourageBuff()
        {
            encourageHPBonus = 0f;
            encourageAtkBonus = 0f;
            Apply();
        }

        /// <summary>
        /// A boss fight's attack bonus for the number of encouragements bought: the bonus of the
        /// encourage cost row of that count.
        /// </summary>
        public void DealEncourageBuff(int encourageCount)
        {
            EncourageCostData row = MonoSingleton<LocalData>.Instance.GuildBossEncourageCostDataList.Find(t => t.EncourageTime == encourageCount);
            bossEncourageBonus = row == null ? 0f : row.BonusValue;
            Apply();
        }

        public void CancelEncourageBuff()
        {
            bossEncourageBonus = 0f;
            Apply();
        }

        private void Apply()
        {
            Hero hero = IxdeZo.Utils.Singleton<RoleManager>.Instance.MyHero();
            if (hero == null)
            {
                return;
            }
            hero.HPMultiplier = (1f + pvpHPBonus) * (1f + encourageHPBonus);
            hero.AttackMultiplier = (1f + encourageAtkBonus) * (1f + bossEncourageBonus);
        }
    }
}
