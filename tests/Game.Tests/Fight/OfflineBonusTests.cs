using System.Threading;
using GameServer;
using Xunit;

namespace Game.Tests.Fight
{
    /// <summary>J124: the offline bonus when the app comes back after a time away.</summary>
    public class OfflineBonusTests : IClassFixture<OfflineBonusTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public Hero() : base("away", 5)
            {
            }
        }

        private readonly Hero hero;

        public OfflineBonusTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// The link drops and the hero was last seen two hours ago: on resume the client reconnects, and the refresh
        /// (its "lastTime") grants the two hours of stage rewards in OfflineBonusPopup; btn_ok closes it.
        /// </summary>
        [Fact]
        public void TwoHoursAwayGrantTheOfflineBonus()
        {
            using (var player = hero.Enter())
            {
                hero.Server.App.DropGameSockets();
                SpinWait.SpinUntil(() => hero.Server.App.OpenGameSockets == 0, 5000);
                Thread.Sleep(200);
                hero.Record.LastTime = Clock.Now() - 2 * 3600;
                player.Send("pause");
                player.Send("resume");
                Assert.Contains("label: 2h 0min", player.Show("OfflineBonusPopup"));
                player.Send("click OfflineBonusPopup/btn_ok");
                player.ShowWithout("OfflineBonusPopup");
            }
        }
    }
}
