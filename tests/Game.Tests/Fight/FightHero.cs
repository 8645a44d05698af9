// Test helper: one server per test class with one hero on it, prepared in the server's store at the stage a module needs.
using System;
using System.Linq;
using Game.Tests.Helpers;
using Game.Tests.Start;
using GameServer;
using LitJson;

namespace Game.Tests.Fight
{
    public abstract class FightHero : IDisposable
    {
        public readonly ServerHost Server = new ServerHost();
        public readonly HeroRecord Record;
        private readonly string user;

        /// <summary>Creates the hero through the Player, then puts it on that stage with that many diamonds; today's reset is done.</summary>
        protected FightHero(string user, int stage, int diamonds = 0)
        {
            this.user = user;
            StartSteps.NewHeroOnServer(Server, user, user);
            Record = Server.App.Store.FindAccount("0@" + user).Heroes.Single();
            Record.Saved["gameStatisticData"] = GameSession.Obj("GameStatisticData", "{\"MaxStage\":" + stage + "}");
            Common["CurMaxStage"] = stage;
            Common["Diamond"] = diamonds;
            Record.DailyResetDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
        }

        /// <summary>The hero's common data as the server keeps it.</summary>
        public JsonData Common
        {
            get { return Record.Saved["heroCommonData"]; }
        }

        /// <summary>Sets the day's counters (the client's DailyResetData fields given) and enters the game on a new device.</summary>
        public PlayerProcess Enter(string dailyFields = "")
        {
            // The saves of the last run's quit are all handled once its session is closed.
            System.Threading.SpinWait.SpinUntil(() => Server.App.SessionOf(Record) == null, 10000);
            Record.Saved["dailyResetData"] = GameSession.Obj("DailyResetData", "{" + dailyFields + "}");
            var player = new PlayerProcess(Server.Url, user);
            StartSteps.EnterWithFirstHero(player);
            return player;
        }

        public virtual void Dispose()
        {
            Server.Dispose();
        }
    }
}
