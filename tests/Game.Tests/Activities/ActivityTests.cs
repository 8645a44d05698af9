using System.Linq;
using Game.Tests.Helpers;
using Game.Tests.Start;
using Xunit;

namespace Game.Tests.Activities
{
    public class ActivityTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public ActivityTests(ServerHost server)
        {
            this.server = server;
        }

        /// <summary>
        /// J71 and J73: castle btn_activity opens EDActivityPopup with a button per running activity the server serves and the
        /// first one's page; on the login page a new hero has reached the one-day step only: its btn_get claims it (the server
        /// records it, the row then shows it claimed), the unreached steps offer btn_go and no claim.
        /// </summary>
        [Fact]
        public void TheHubShowsTheLoginStepsAndAReachedStepIsClaimedOnce()
        {
            using (var player = new PlayerProcess(server.Url, "act1"))
            {
                StartSteps.CreateHero(player, "Act1");
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_activity");
                var hub = player.ShowWith("EDActivityPopup", "label: Log in on 7 days");
                Assert.Contains("btnTotalLogin, btnDailyCost, btnTotalCost, btnDailyDiamond, btnSumDiamond, btnTotalPurchase, btnDevelopFund, btnPlate, btn_help, btn_get, btn_go, btn_go", hub);
                player.Send("click EDActivityPopup/singleActivityItem0/btn_get");
                hub = player.ShowWith("EDActivityPopup", "label: Claimed");
                Assert.DoesNotContain("btn_get", hub);
                Assert.Equal(new[] { "1:1" }, server.App.Store.FindAccount("0@act1").Heroes.Single().ActivityReceived);
            }
        }

        /// <summary>
        /// J85: castle btn_sevenDay opens EDSevenDayPopup on day 1; a hero whose best stage is 5 has done its task: btn_get
        /// receives it (the server keeps it in "happySeven"), btn_get of the window (all rewards) is refused while the event runs,
        /// and the day's offer (SevenDayDiamondActivityInfo.FinishTask) asks for the ultra card it needs.
        /// </summary>
        [Fact]
        public void TheSevenDayTaskIsReceivedAndAllRewardsWaitForTheEnd()
        {
            StartSteps.NewHeroOnServer(server, "act7", "Act7");
            var hero = server.App.Store.FindAccount("0@act7").Heroes.Single();
            hero.Saved["gameStatisticData"] = GameServer.GameSession.Obj("GameStatisticData", "{\"MaxStage\":5}");
            using (var player = new PlayerProcess(server.Url, "act7"))
            {
                StartSteps.EnterWithFirstHero(player);
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_sevenDay");
                player.ShowWith("EDSevenDayPopup", "label: 5/5");
                player.Send("click EDSevenDayPopup/contentPanel/SingleSevenDayItem0/btn_get");
                Assert.Contains("label: Tasks done: [FFFF28FF]1[-]", player.ShowWith("EDSevenDayPopup", "label: Claimed"));
                player.Send("click EDSevenDayPopup/btn_get");
                player.ShowWith("ShortPopUpWindow", "The reward can be claimed once the event has ended.");
                // The day's offer (toggle2) needs an ultra card: its btn_buy leads to the cards.
                player.Send("click EDSevenDayPopup/toggle2");
                player.Send("click EDSevenDayPopup/SingleSevenDayItem0/btn_buy");
                player.ShowWith("NormalMessagePopup", "label: This pack needs an ultra card. Get one?");
                player.Send("click NormalMessagePopup/btn_yes");
                player.Show("MonthCardPopup");
                // The client sends its happySeven save within a second.
                var until = System.DateTime.UtcNow.AddSeconds(10);
                while (!hero.Saved["happySeven"]["HappySevenData"].ToString().StartsWith("[{\"Id\":1,\"IsReceived\":true"))
                {
                    Assert.True(System.DateTime.UtcNow < until, "the received task did not reach the server");
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// J86: castle btn_rank opens EDTotalRankPopup on the power board: the server ranks the heroes of its store, the
        /// strongest first; btn_stage asks for the stage board and btn_guild shows the empty guild board.
        /// </summary>
        [Fact]
        public void TheTotalRankingsListTheHeroesOfTheServer()
        {
            StartSteps.NewHeroOnServer(server, "act8", "Strong8");
            server.App.Store.FindAccount("0@act8").Heroes.Single().UserHeroPower = 999999;
            using (var player = new PlayerProcess(server.Url, "act9"))
            {
                StartSteps.CreateHero(player, "Act9");
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_rank");
                var board = player.ShowWith("EDTotalRankPopup", "label: Act9");
                Assert.True(board.IndexOf("label: Strong8") < board.IndexOf("label: Act9"));
                Assert.Contains("label: Power: 999999", board);
                player.Send("click EDTotalRankPopup/btn_stage");
                server.WaitForEvent("getStageRank");
                player.Send("click EDTotalRankPopup/btn_guild");
                Assert.DoesNotContain("PlayerRankItem", player.ShowWith("EDTotalRankPopup", "label: -"));
            }
        }

        /// <summary>
        /// J72 and J74: a level-10 hero with 1500 diamonds who spent 60 diamonds today (logConsumeMoney) claims the daily spend
        /// step; on the growth fund page btn_purchase buys the fund for its diamonds, and its level-10 step is then claimed.
        /// </summary>
        [Fact]
        public void ASpendStepAndTheGrowthFundAreClaimed()
        {
            StartSteps.NewHeroOnServer(server, "actf", "Actf");
            var hero = server.App.Store.FindAccount("0@actf").Heroes.Single();
            hero.Saved["heroCommonData"]["CurLevel"] = 10;
            hero.Saved["heroCommonData"]["Diamond"] = 1500;
            hero.UserHeroLevel = 10;
            hero.DiamondsSpent[System.DateTime.UtcNow.ToString("yyyy-MM-dd")] = 60;
            using (var player = new PlayerProcess(server.Url, "actf"))
            {
                StartSteps.EnterWithFirstHero(player);
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_activity");
                player.Send("click EDActivityPopup/btnDailyCost");
                player.ShowWith("EDActivityPopup", "label: 60/50");
                player.Send("click EDActivityPopup/singleActivityItem0/btn_get");
                player.ShowWith("EDActivityPopup", "label: Claimed");
                player.Send("click EDActivityPopup/btnDevelopFund");
                player.Send("click EDActivityPopup/btn_purchase");
                player.ShowWith("EDActivityPopup", "label: Fund bought");
                player.Send("click EDActivityPopup/singleActivityItem0/btn_get");
                player.ShowWith("EDActivityPopup", "label: Claimed");
                Assert.Equal(new[] { "2:1", "7:1" }, hero.ActivityReceived);
            }
        }
    }
}
