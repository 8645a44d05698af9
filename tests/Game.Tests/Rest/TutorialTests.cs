using System.Linq;
using System.Threading;
using Game.Tests.Helpers;
using Game.Tests.Start;
using LitJson;
using Xunit;

namespace Game.Tests.Rest
{
    public class TutorialTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public TutorialTests(ServerHost server)
        {
            this.server = server;
        }

        /// <summary>
        /// J164: a new hero's first castle opens the stage guide of the guider data (SoftGuider 2 on CastleWindow): GuiderPanel
        /// shows step 1, its btn_next brings step 2, whose castle button btn_signIn ends the guide; "guiderData" saves it finished.
        /// </summary>
        [Fact]
        public void ANewHerosFirstCastleRunsTheGuideStepsAndSavesThem()
        {
            using (var player = new PlayerProcess(server.Url, "tut1"))
            {
                StartSteps.CreateHero(player, "Tut");
                player.Send("click MenuFixWindow/btn_castle");
                player.ShowWith("GuiderPanel", "Welcome to your castle! Its buildings open as you clear stages.");
                // A step hooks its buttons a second after it shows (StepInfo.HandleButtonEvent), as a person reads first.
                Thread.Sleep(1500);
                player.Send("click GuiderPanel/btn_next");
                player.ShowWith("GuiderPanel", "Tap Sign-in each day for a prize.");
                Thread.Sleep(1500);
                player.Send("click CastleWindow/btn_signIn");
                Assert.DoesNotContain("[GuiderPanel]", player.Show("SignUpWindow"));
                var saved = JsonMapper.ToObject(server.WaitForEvent("guiderData")["GuiderData"].ToString());
                Assert.True((bool)saved.Cast<JsonData>().Single(g => (int)g["GuiderId"] == 2)["IsFinished"]);
            }
        }
    }
}
