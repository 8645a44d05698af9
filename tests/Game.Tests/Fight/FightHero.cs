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
            WaitForLastRun();
            Record.Saved["dailyResetData"] = GameSession.Obj("DailyResetData", "{" + dailyFields + "}");
            var player = new PlayerProcess(Server.Url, user);
            StartSteps.EnterWithFirstHero(player);
            return player;
        }

        /// <summary>Waits until the server has handled the saves of the last run's quit: they are all in once its session is closed.</summary>
        public void WaitForLastRun()
        {
            System.Threading.SpinWait.SpinUntil(() => Server.App.SessionOf(Record) == null, 10000);
        }

        public virtual void Dispose()
        {
            Server.Dispose();
        }
    }
}
