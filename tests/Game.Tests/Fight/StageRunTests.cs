using System.Threading;
using Xunit;

namespace Game.Tests.Fight
{
    /// <summary>J114 and J125: the battle HUD over the stage run of a hero at stage 9 (auto skill opens beyond stage 8).</summary>
    public class StageRunTests : IClassFixture<StageRunTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public Hero() : base("runner", 9)
            {
            }
        }

        private readonly Hero hero;

        public StageRunTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// FightWindow shows the stage with its skill and auto-skill buttons, no lock on auto skill; the hero fights the
        /// stage's monsters by itself, and their gold and exp reach the server in heroCommonData; the level the exp brings is
        /// logged (logLevelUp).
        /// </summary>
        [Fact]
        public void TheHeroFightsTheStageAndItsDropsReachTheServer()
        {
            hero.WaitForLastRun();
            hero.Common["Gold"] = 0;
            // One kill's exp takes the hero past level 1's 100.
            hero.Common["CurExp"] = 99.0;
            using (var player = hero.Enter())
            {
                var fight = player.ShowWith("FightWindow", "label: Forest 9");
                Assert.Contains("btn_skill1, btn_skill2, btn_skill3, btn_ChatRoom, btn_autoSkill", fight);
                Assert.DoesNotContain("Unlocks at stage 8", fight);
                player.Send("click FightWindow/btn_autoSkill");
                Assert.True(SpinWait.SpinUntil(() => double.Parse(hero.Common["Gold"].ToString()) > 0 && int.Parse(hero.Common["CurLevel"].ToString()) > 1, 60000));
                Assert.Equal("1", hero.Server.WaitForEvent("logLevelUp")["from"].ToString());
            }
        }
    }
}
