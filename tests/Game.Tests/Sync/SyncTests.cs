using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Game.Tests.Helpers;
using Game.Tests.Lua;
using Game.Tests.Start;
using GameServer;
using IxdeZo;
using IxdeZo.Data;
using LitJson;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests.Sync
{
    /// <summary>
    /// One hero, made by the Player, then put at stage 5 with 1000 diamonds, a used fast fight and four mails in the server's
    /// store, played by the game in this process on a new device.
    /// </summary>
    public sealed class SyncHero : IDisposable
    {
        public readonly ServerHost Server = new ServerHost();
        public readonly HeroRecord Record;
        /// <summary>The data folder of the run that made the hero.</summary>
        public readonly string FirstDevice;
        public readonly GameInProcess Game;

        public SyncHero()
        {
            // Replies keep coming while frames run faster than real time (the client's link check counts game time).
            Server.App.HeartBeatSeconds = 2;
            FirstDevice = StartSteps.NewHeroOnServer(Server, "sync", "Sync");
            Record = Server.App.Store.FindAccount("0@sync").Heroes.Single();
            var common = JsonMapper.ToObject(Record.Saved["heroCommonData"].ToJson());
            common["CurMaxStage"] = 5;
            common["Diamond"] = 1000;
            Record.Saved["heroCommonData"] = common;
            Record.Saved["gameStatisticData"] = GameSession.Obj("GameStatisticData", "{\"MaxStage\":5}");
            Record.Saved["dailyResetData"] = GameSession.Obj("DailyResetData", "{\"FastFightTime_Num\":3}");
            Record.DailyResetDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
            Record.Mails.Add(Mail("m1", "Normal", "Diamond", 50));
            Record.Mails.Add(Mail("m2", "Normal", "Gold", 500));
            Record.Mails.Add(Mail("m3", "Purchase", "Diamond", 300));
            Record.Mails.Add(Mail("m4", "Compensate", "Diamond", 20));
            Game = new GameInProcess(Server.Url, "sync");
            Game.Click("LoginWindow/btn_quickLogin");
            Game.Click("SelectHeroWindow/startButton");
            Game.RunUntil(() => PlayerHost.FindUI("FightWindow") != null, 60);
        }

        private static MailRecord Mail(string id, string tag, string type, int value)
        {
            var mail = new MailRecord { MailId = id, MailTitle = "Mail " + id, MailText = "For you", SenderName = "GM", SendTime = "2026-01-01", Tag = tag };
            mail.Rewards.Add(GameSession.Obj("Type", type, "Value", value, "ID", 0).ToJson());
            return mail;
        }

        public void Dispose()
        {
            Server.Dispose();
            Game.Dispose();
        }
    }

    /// <summary>J146-J154, J166, J167: saves and their flush, local saves, recovery, the daily refresh, rename and mail.</summary>
    [Collection("Game in this process")]
    public class SyncTests : IClassFixture<SyncHero>
    {
        private readonly SyncHero hero;
        private readonly ServerHost server;
        private readonly GameInProcess game;

        public SyncTests(SyncHero hero)
        {
            this.hero = hero;
            server = hero.Server;
            game = hero.Game;
        }

        private List<JsonData> Events(string eventName)
        {
            return StartSteps.Events(server, eventName);
        }

        private static HeroInfo Me
        {
            get { return User.Me.CurHero; }
        }

        /// <summary>J146: the managers' saves reach the server, the throttled ones (CacheDataHandler) too, with the hero's data.</summary>
        [Fact]
        public void TheManagersSavesReachTheServer()
        {
            game.RunFor(2);
            foreach (var name in new[] { "heroCommonData", "heroEquipData", "taskData", "petSlot", "dailyResetData", "guiderData" })
            {
                Assert.True(SpinWait.SpinUntil(() => Events(name).Count > 0, 5000), name);
            }
            Assert.Equal(5, (int)Events("heroCommonData").Last()["CurMaxStage"]);
        }

        /// <summary>J147: going to the background sends the cached saves at once, before "switchOut".</summary>
        [Fact]
        public void PausingSendsTheCachedSavesAtOnce()
        {
            int mark = server.App.Store.ReceivedSnapshot().Count;
            EngineHost.SetPaused(true);
            server.WaitForEvent("switchOut");
            var sent = server.App.Store.ReceivedSnapshot().Skip(mark).Select(e => e.Key).TakeWhile(e => e != "switchOut").ToList();
            EngineHost.SetPaused(false);
            Assert.Subset(new HashSet<string>(sent), new HashSet<string> { "heroCommonData", "heroEquipData", "taskData", "petSlot", "gameStatisticData" });
        }

        /// <summary>J149: the save tick stamps every per-hero key with one tick, and the server is told it ("setDataTick").</summary>
        [Fact]
        public void TheSaveTickStampsTheLocalKeysAndTellsTheServer()
        {
            int before = Events("setDataTick").Count;
            // SaveTick runs every CacheTickInterval (60 s of game time).
            game.RunUntil(() => Events("setDataTick").Count > before, 60);
            string tick = Events("setDataTick").Last()["tick"].ToString();
            string uuid = hero.Record.HeroUUID;
            var keys = PlayerPrefsX.GetStringArray(uuid + "_CacheKeyList");
            Assert.Contains(uuid + "_CommonSaveData", keys);
            foreach (var key in keys)
            {
                Assert.True(PlayerPrefs.HasKey(key), key);
                Assert.Equal(tick, PlayerPrefs.GetString(uuid + key + "_SaveTime"));
            }
            Assert.True(SpinWait.SpinUntil(() => hero.Record.Tick == tick, 5000));
        }

        /// <summary>J151: a device whose save tick is not the server's last asks for its local data, and is given all the server's.</summary>
        [Fact]
        public void ADeviceBehindTheServersTickGetsAllData()
        {
            hero.Record.Tick = "1";
            using (var player = new PlayerProcess(server.Url, "sync", hero.FirstDevice))
            {
                var listing = StartSteps.EnterWithFirstHero(player);
                Assert.False((bool)server.WaitForEvent("selectHero")["NeedAllData"]);
                Assert.Contains("label: Forest 5", listing);
            }
        }

        /// <summary>J152: on a new device the selectHero reply's recoveryData fills the managers.</summary>
        [Fact]
        public void TheSelectReplyFillsTheManagersOnANewDevice()
        {
            Assert.True((bool)Events("selectHero").First()["NeedAllData"]);
            Assert.Equal(5, (int)Me.CurMaxStage);
            Assert.Equal(4, Singleton<MailBoxManager>.Instance.CurrentMailDataList.Count);
        }

        /// <summary>J153: Lua's SendServerDataRequest asks for the hero's data; the reply ends the wait.</summary>
        [Fact]
        public void LuaAsksTheServerForTheHerosData()
        {
            int before = Events("recoveryData").Count;
            GameLua.Call("function(m) m:SendServerDataRequest() end", Singleton<ServerDataManager>.Instance);
            game.RunUntil(() => Events("recoveryData").Count > before && !MonoSingleton<ServerManager>.Instance.IsWaiting);
            Assert.Equal(hero.Record.HeroUUID, Events("recoveryData").Last()["myUUID"].ToString());
        }

        /// <summary>
        /// J154: a new day for the hero in play is pushed once: the client resets its daily counters, confirms ("confirmRefresh")
        /// and refreshes; the server does not push it again that day.
        /// </summary>
        [Fact]
        public void ANewDayResetsTheDailyCountersOnce()
        {
            var daily = Singleton<DailyDataManager>.Instance;
            daily.FastFightTime_Num = 3;
            int refreshes = Events("refresh").Count;
            string yesterday = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd");
            hero.Record.DailyResetDay = yesterday;
            game.RunUntil(() => Events("refresh").Count > refreshes);
            Assert.Equal(1, (int)daily.FastFightTime_Num);
            Assert.True(SpinWait.SpinUntil(() => hero.Record.DailyResetDay != yesterday, 5000));
            // Once a day: even an unconfirmed day is not pushed again.
            hero.Record.DailyResetDay = yesterday;
            var until = DateTime.UtcNow.AddSeconds(3);
            game.RunUntil(() => DateTime.UtcNow > until);
            Assert.Equal(refreshes + 1, Events("refresh").Count);
            hero.Record.DailyResetDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
        }

        /// <summary>A save sent while the link is down (a waited one, kept by ServerManager) is sent again once the game has reconnected.</summary>
        [Fact]
        public void ASaveSentWhileTheLinkIsDownIsSentAfterReconnect()
        {
            server.App.DropGameSockets();
            game.RunUntil(() => !MonoSingleton<ServerManager>.Instance.EDWebSocket.IsOpen);
            Singleton<ServerDataManager>.Instance.SendPetActivityResult("PetActivityOnce", new List<CommonRewardData>(), 0, 77, 1000, 1000, true);
            game.RunFor(1);
            EngineHost.SetPaused(true);
            EngineHost.SetPaused(false);
            game.RunUntil(() => hero.Record.PetActivityScore == 77);
        }

        /// <summary>J166: a new name the server takes costs the rename price in diamonds; a taken name is refused and costs nothing.</summary>
        [Fact]
        public void RenamingTakesTheDiamonds()
        {
            int diamonds = (int)Me.Diamond;
            Singleton<AccountManager>.Instance.AskForChangeName("Renamed");
            game.RunUntil(() => Me.UserHeroName == "Renamed");
            Assert.Equal(diamonds - 100, (int)Me.Diamond);
            Assert.Equal("Renamed", hero.Record.UserHeroName);
            Singleton<AccountManager>.Instance.AskForChangeName("Renamed");
            game.RunUntil(() => PlayerHost.Show().Contains("This name is taken."));
            Assert.Equal(diamonds - 100, (int)Me.Diamond);
        }

        /// <summary>J167: the mail list; a mail's rewards taken one by one; "receive all" takes the normal ones left, not a purchase mail.</summary>
        [Fact]
        public void MailsAreReceivedOneByOneOrAllTogether()
        {
            var box = Singleton<MailBoxManager>.Instance;
            box.AskForServerData();
            game.RunUntil(() => Events("getMailList").Any() && !MonoSingleton<ServerManager>.Instance.IsWaiting);
            int diamonds = (int)Me.Diamond;
            float gold = Me.Gold;
            box.TryReceiveAMail(box.GetMailDataByID("m1"));
            game.RunUntil(() => box.GetMailDataByID("m1").IsReceived);
            Assert.Equal(diamonds + 50, (int)Me.Diamond);
            box.TryReceiveAllMails();
            game.RunUntil(() => box.GetMailDataByID("m2").IsReceived);
            Assert.True(Me.Gold >= gold + 500);
            Assert.Equal(diamonds + 50, (int)Me.Diamond);
            Assert.True(hero.Record.Mails.Single(m => m.MailId == "m2").IsReceived);
            Assert.False(hero.Record.Mails.Single(m => m.MailId == "m3").IsReceived);
        }

        /// <summary>A mail already received is refused by the server when asked for again, and gives nothing more.</summary>
        [Fact]
        public void AMailIsReceivedOnlyOnce()
        {
            var box = Singleton<MailBoxManager>.Instance;
            var refused = new List<bool>();
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += (name, data) =>
            {
                if (name == "receiveMailReward" && !(bool)data["isSuccess"])
                {
                    refused.Add(true);
                }
            };
            var mail = box.GetMailDataByID("m4");
            int diamonds = (int)Me.Diamond;
            box.TryReceiveAMail(mail);
            game.RunUntil(() => mail.IsReceived);
            // A claim of the same mail is let through again after 5 s.
            game.RunFor(6);
            box.TryReceiveAMail(mail);
            game.RunUntil(() => refused.Count > 0);
            Assert.Equal(diamonds + 20, (int)Me.Diamond);
        }
    }
}
