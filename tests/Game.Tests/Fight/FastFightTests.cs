using System.Linq;
using System.Threading;
using Game.Tests.Start;
using LitJson;
using Xunit;

namespace Game.Tests.Fight
{
    /// <summary>J116: FightWindow's btn_quickFight at stage 5, for a hero with 100 diamonds.</summary>
    public class FastFightTests : IClassFixture<FastFightTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public Hero() : base("fast", 5, 100)
            {
            }
        }

        private readonly Hero hero;

        public FastFightTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>FastFightPopup offers two hours of stage rewards for 20 diamonds; confirm grants them in OfflineBonusPopup and the server keeps the count.</summary>
        [Fact]
        public void AFastFightGrantsItsBonus()
        {
            using (var player = hero.Enter("\"FastFightTime_Num\":1"))
            {
                player.Send("click FightWindow/btn_quickFight");
                Assert.Contains("label: 2h 0min", player.Show("FastFightPopup"));
                player.Send("click FastFightPopup/btn_confirm");
                player.ShowWith("OfflineBonusPopup", "label: 2h 0min");
                Assert.True(SpinWait.SpinUntil(() => StartSteps.Events(hero.Server, "dailyResetData")
                    .Any(e => (int)JsonMapper.ToObject(e["DailyResetData"].ToString())["FastFightTime_Num"] == 2), 10000));
            }
        }

        /// <summary>
        /// With no fast fight left today, confirm grants nothing and shows the used-up notice, whose yes offers the VIP
        /// privileges (PrivilegePopup, btn_buy) that buy more fast fights.
        /// </summary>
        [Fact]
        public void WithNoFastFightLeftTheNoticeOffersThePrivileges()
        {
            using (var player = hero.Enter("\"FastFightTime_Num\":3"))
            {
                player.Send("click FightWindow/btn_quickFight");
                player.Send("click FastFightPopup/btn_confirm");
                player.ShowWith("NormalMessagePopup", "label: No fast fights are left today.");
                player.Send("click NormalMessagePopup/btn_yes");
                var offer = player.ShowWith("PrivilegePopup", "btn_buy");
                Assert.DoesNotContain("[OfflineBonusPopup]", offer);
            }
        }
    }
}
