using System.Threading;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.Fight
{
    /// <summary>J118 and J119: the secret areas and the teammate list of a hero at stage 16, from the castle's btn_team.</summary>
    public class SecretTests : IClassFixture<SecretTests.Hero>
    {
        public sealed class Hero : FightHero
        {
            public Hero() : base("secret", 16)
            {
                Common["CurLevel"] = 12;
            }
        }

        private readonly Hero hero;

        public SecretTests(Hero hero)
        {
            this.hero = hero;
        }

        /// <summary>
        /// TeamWindow lists the areas (the second opens at level 30); btn_Team shows the hero in TeamPlayerPopup with no
        /// teammate yet; choosing the first area fights its first layer in FightWindow, which the server keeps
        /// (teamSecretData), and btn_quitSecret brings the hero back to its stage.
        /// </summary>
        [Fact]
        public void AChosenAreaIsFoughtAndQuit()
        {
            using (var player = hero.Enter())
            {
                player.Send("click MenuFixWindow/btn_castle");
                player.Show("CastleWindow");
                player.Send("click CastleWindow/btn_team");
                Assert.Contains("label: Opens at level 30", player.ShowWith("TeamWindow", "label: Goblin Cave"));
                player.Send("click TeamWindow/btn_Team");
                Assert.Contains("label: No teammate chosen", player.ShowWith("TeamPlayerPopup", "label: secret"));
                player.Send("click TeamPlayerPopup/btn_close");
                int saves = StartSteps.Events(hero.Server, "teamSecretData").Count;
                player.Send("click TeamWindow/SecretItemList/SecretChooseItem(Clone)");
                player.Send("click MenuFixWindow/btn_fight");
                player.ShowWith("FightWindow", "label: Goblin Cave 1");
                player.ShowWith("FightWindow", "label: Goblin Cave 2", 60);
                Assert.True(SpinWait.SpinUntil(() => StartSteps.Events(hero.Server, "teamSecretData").Count > saves, 5000));
                player.Send("click FightWindow/btn_quitSecret");
                player.ShowWith("FightWindow", "label: Forest 16", 30);
            }
        }
    }
}
