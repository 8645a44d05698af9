using System;
using System.Linq;
using Game.Tests.Helpers;
using Game.Tests.Start;
using LitJson;
using Xunit;

namespace Game.Tests.Castle
{
    public class CastleTests : IClassFixture<ServerHost>
    {
        private readonly ServerHost server;

        public CastleTests(ServerHost server)
        {
            this.server = server;
        }

        /// <summary>J30: MenuFixWindow btn_castle opens CastleWindow with its buttons; at stage 1 each module lock shows its unlock stage and takes the touch.</summary>
        [Fact]
        public void TheCastleListsItsButtonsAndTheLocksOfAStageOneHero()
        {
            using (var player = new PlayerProcess(server.Url, "cas1"))
            {
                StartSteps.CreateHero(player, "Cas");
                player.Send("click MenuFixWindow/btn_castle");
                var castle = player.ShowWith("CastleWindow", "btn_consorita");
                foreach (var stage in new[] { 5, 10, 12, 15, 20, 25, 30 })
                {
                    Assert.Contains("label: Unlocks at stage " + stage + "\n", castle.Replace("\r", ""));
                }
                Assert.Contains("buttons: btn_weapon, btn_store, btn_dungeon, btn_signIn, btn_map, btn_pvp, btn_friend, btn_genius, btn_activity, "
                    + "btn_purchase, btn_monthcard, btn_team, btn_rank, btn_offLineReward, btn_sevenDay, btn_adventure, btn_worldBoss, btn_consorita", castle);
                // A locked button's touch lands on its lock: the arena is not asked for; an open one still works.
                int asked = StartSteps.Events(server, "getPvpOpponents").Count;
                player.Send("click CastleWindow/btn_pvp");
                player.Send("click CastleWindow/btn_signIn");
                player.Show("SignUpWindow");
                Assert.Equal(asked, StartSteps.Events(server, "getPvpOpponents").Count);
            }
        }

        /// <summary>
        /// J31-J35 at a hero whose best stage is 30 (the server's gameStatisticData, loaded on a new device) and whose idle reward
        /// is due: no lock shows; btn_signIn, btn_map and btn_monthcard open their windows, btn_offLineReward claims the first
        /// reward tier, btn_worldBoss opens WorldBossWindow (WorldBossManager.OpenBaseWindow) and btn_pvp asks the server for
        /// the arena (PvpManager.EnterPvp).
        /// </summary>
        [Fact]
        public void AtStageThirtyTheCastleButtonsReachTheirWindowsAndManagers()
        {
            StartSteps.NewHeroOnServer(server, "cas30", "Cas30");
            var hero = server.App.Store.FindAccount("0@cas30").Heroes.Single();
            hero.Saved["gameStatisticData"] = GameServer.GameSession.Obj("GameStatisticData", "{\"MaxStage\":30}");
            hero.Saved["offlineRewardData"] = GameServer.GameSession.Obj("OfflineRewardData",
                "{\"LastGetTime\":\"" + DateTime.Now.AddDays(-1).ToString("s") + "\",\"TodayGetTimes\":0}");
            // Today's reset is done, so the login does not restart the idle reward's hour.
            hero.DailyResetDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
            using (var player = new PlayerProcess(server.Url, "cas30"))
            {
                StartSteps.EnterWithFirstHero(player);
                player.Send("click MenuFixWindow/btn_castle");
                var castle = player.ShowWith("CastleWindow", "label: Claim now");
                Assert.DoesNotContain("Unlocks at stage", castle);
                foreach (var (button, window, close) in new[] { ("btn_signIn", "SignUpWindow", "SignUpWindow/btn_close"),
                    ("btn_map", "BigMapWindow", "BigMapWindow/btn_close"), ("btn_monthcard", "MonthCardPopup", "MonthCardPopup/btn_close") })
                {
                    player.Send("click CastleWindow/" + button);
                    player.Show(window);
                    player.Send("click " + close);
                    player.ShowWithout(window);
                }
                player.Send("click CastleWindow/btn_offLineReward");
                var until = DateTime.UtcNow.AddSeconds(30);
                while (!StartSteps.Events(server, "offlineRewardData").Any(e => (int)JsonMapper.ToObject(e["OfflineRewardData"].ToString())["TodayGetTimes"] == 1))
                {
                    Assert.True(DateTime.UtcNow < until, "no idle reward claim reached the server");
                    System.Threading.Thread.Sleep(100);
                }
                player.Send("click CastleWindow/btn_worldBoss");
                player.Show("WorldBossWindow");
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_pvp");
                server.WaitForEvent("getPvpOpponents");
            }
        }

        /// <summary>
        /// J32 and J28: btn_store opens StoreWindow on its first page; gear that drops on the stage meanwhile (the hero fights
        /// from the first FightWindow on) is offered in
        /// NormalMessagePopup, whose btn_yes goes on to ChangeEquipPopup and closes the offer.
        /// </summary>
        [Fact]
        public void TheStoreOpensAndGearDroppedMeanwhileIsOffered()
        {
            using (var player = new PlayerProcess(server.Url, "cas2"))
            {
                StartSteps.CreateHero(player, "Cas2");
                // The hero starts fighting once FightWindow has opened.
                player.Send("click MenuFixWindow/btn_fight");
                player.Show("FightWindow");
                player.Send("click MenuFixWindow/btn_castle");
                player.Send("click CastleWindow/btn_store");
                Assert.Contains("buttons: btn_Genius, btn_Pet, btn_Battle, btn_World", player.Show("StoreWindow"));
                player.ShowWith("NormalMessagePopup", "label: Better gear has dropped. Wear it now?", 90);
                player.Send("click NormalMessagePopup/btn_yes");
                Assert.Contains("[StoreWindow]", player.ShowWithout("NormalMessagePopup"));
            }
        }
    }
}
