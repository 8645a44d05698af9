/*
 * Registers a skill and a monster template, both with ID 901, in the shared managers, then builds
 * a guild boss on them and fetches it twice. It checks that the boss has one skill and the
 * template none, and removes both entries afterwards.
 */
using IxdeZo.Data;
using Xunit;

namespace Game.Tests.Guild
{
    /// <summary>
    /// The managers are static singletons, so this test shares the collection that runs such tests
    /// one at a time.
    /// </summary>
    [Collection("Game in this process")]
    public class GuildBossSkillTests
    {
        /// <summary>J100: each guild boss fight adds the Ultra skill to its own copy of the monster, not to the template.</summary>
        [Fact]
        public void AGuildBossFoughtTwiceKeepsOneUltraSkill()
        {
            var skills = Singleton<MonsterSkillManager>.Instance.MSkillDic;
            var monsters = Singleton<MonsterManager>.Instance.MonsterList;
            skills[901] = new MonsterSkillInfo(new MonsterSkillData { ID = 901, SkillType = default(SkillType).ToString(), RoleSkillEffect = default(RoleSkillEffect).ToString() });
            var template = new MonsterInfo(new MonsterData { ID = 901 }, new MonsterAttriData { HeroType = "Warrior" });
            monsters.Add(template);
            try
            {
                var boss = new GuildBossInfo(new GuildBossData { BOSSID = 901, BOSSLevel = 20, UltraID = 901, FashionData = "1" });
                // This call's result is dropped; only the second call can show whether the Ultra
                // skill piles up across calls.
                boss.GetGuildBoss();
                Assert.Single(boss.GetGuildBoss().MySkillList);
                Assert.Empty(template.MySkillList);
            }
            finally
            {
                // The entries are removed even on failure, so later tests see the managers without
                // ID 901.
                monsters.Remove(template);
                skills.Remove(901);
            }
        }
    }
}
