using System.Threading;
using GameServer;
using LitJson;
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

        /// <summary>
        /// An invader whose saved total attributes far outmatch the defender wins the defence fought on the stage:
        /// InvadeResultPopup shows the loss, and the server gives the invader the win and 10 score, the defender the loss.
        /// </summary>
        [Fact]
        public void ALostDefenceGivesTheInvaderItsScore()
        {
            bool created;
            var invader = hero.Server.App.Store.AddHero(hero.Server.App.Store.GetOrCreateAccount("0@raider", out created), "Warrior", "Raider");
            invader.Saved["heroTotalAttri"] = JsonMapper.ToObject("{\"Strength\":5000,\"Agility\":5000,\"Intelligence\":5000,\"Stamina\":50000,\"Spirit\":5000,\"Luck\":5000}");
            using (var player = hero.Enter())
            {
                hero.Server.App.Push("invaded", GameSession.FightRow(invader));
                player.ShowWith("InvadeResultPopup", "label: You lost", 60);
                Assert.True(SpinWait.SpinUntil(() => invader.BonusScore == 10, 5000));
                Assert.Equal(1, invader.WinCount);
                Assert.Equal(1, hero.Record.LoseCount);
            }
        }
    }
}
