using System.Threading;
using GameServer;
using Xunit;

namespace Game.Tests.Fight
{
    /// <summary>J121: a hero at stage 11 (invasions need a stage beyond 10) invaded by another hero of the store.</summary>
    public class InvadeTests : IClassFixture<InvadeTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public Hero() : base("defender", 11)
            {
            }
        }

        private readonly Hero hero;

        public InvadeTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// Another hero invades ("invaded", as the server pushes it when that hero sends invadePlayer): the defence is fought
        /// on the stage and won, InvadeResultPopup shows it, and the server gives the defender the win and 10 score and the
        /// invader the loss.
        /// </summary>
        [Fact]
        public void AWonDefenceGivesTheDefenderItsScore()
        {
            bool created;
            var invader = hero.Server.App.Store.AddHero(hero.Server.App.Store.GetOrCreateAccount("0@invader", out created), "Warrior", "Invader");
            using (var player = hero.Enter())
            {
                hero.Server.App.Push("invaded", GameSession.FightRow(invader));
                Assert.Contains("label: You won", player.ShowWith("InvadeResultPopup", "label: +10", 60));
                Assert.True(SpinWait.SpinUntil(() => hero.Record.BonusScore == 10, 5000));
                Assert.Equal(1, hero.Record.WinCount);
                Assert.Equal(1, invader.LoseCount);
            }
        }
    }
}
