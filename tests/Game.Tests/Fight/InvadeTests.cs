using System.Threading;
using Game.Tests.Helpers;
using GameServer;
using LitJson;
using Xunit;

namespace Game.Tests.Fight
{
    /// <summary>J121: a hero at stage 11 (invasions need a stage beyond 10), online for the class, invaded by other heroes of the store.</summary>
    public class InvadeTests : IClassFixture<InvadeTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public readonly PlayerProcess Player;

            public Hero() : base("defender", 11)
            {
                Player = Enter();
            }

            /// <summary>
            /// Another hero of the store invades ("invaded", as the server pushes it when that hero sends invadePlayer); the
            /// defence is fought on the stage; returns InvadeResultPopup's listing once it shows that text, and closes it.
            /// </summary>
            public string Invaded(HeroRecord invader, string result)
            {
                Server.App.Push("invaded", GameSession.FightRow(invader));
                var popup = Player.ShowWith("InvadeResultPopup", result, 60);
                Player.Send("click InvadeResultPopup/btn_close");
                return popup;
            }

            public override void Dispose()
            {
                Player.Dispose();
                base.Dispose();
            }
        }

        private readonly Hero hero;

        public InvadeTests(Hero hero)
        {
            this.hero = hero;
        }

        private HeroRecord Invader(string name)
        {
            bool created;
            return hero.Server.App.Store.AddHero(hero.Server.App.Store.GetOrCreateAccount("0@" + name, out created), "Warrior", name);
        }

        /// <summary>The defence is won: the server gives the defender the win and 10 score, the invader the loss.</summary>
        [Fact]
        public void AWonDefenceGivesTheDefenderItsScore()
        {
            var invader = Invader("Invader");
            Assert.Contains("label: +10", hero.Invaded(invader, "label: You won"));
            Assert.True(SpinWait.SpinUntil(() => hero.Record.WinCount == 1, 5000));
            Assert.Equal(1, invader.LoseCount);
        }

        /// <summary>
        /// An invader whose saved total attributes far outmatch the defender wins: the server gives the invader the win and
        /// 10 score, the defender the loss.
        /// </summary>
        [Fact]
        public void ALostDefenceGivesTheInvaderItsScore()
        {
            var invader = Invader("Raider");
            invader.Saved["heroTotalAttri"] = JsonMapper.ToObject("{\"Strength\":5000,\"Agility\":5000,\"Intelligence\":5000,\"Stamina\":50000,\"Spirit\":5000,\"Luck\":5000}");
            hero.Invaded(invader, "label: You lost");
            Assert.True(SpinWait.SpinUntil(() => invader.BonusScore == 10, 5000));
            Assert.Equal(1, invader.WinCount);
            Assert.Equal(1, hero.Record.LoseCount);
        }
    }
}
