// Test helper: the steps of the start that several Start tests take on the real views (login panel, new hero, hero selection).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Game.Tests.Helpers;

namespace Game.Tests.Start
{
    internal static class StartSteps
    {
        /// <summary>Waits until the SDK sign-in and the district list have shown the login panel (btn_quickLogin); returns that listing.</summary>
        public static string LoginPanel(PlayerProcess player)
        {
            return player.ShowWith("LoginWindow", "btn_quickLogin");
        }

        /// <summary>A new user's way into the game: quick login, CreateHeroWindow (Mage, the name), btn_create, until the main scene has started.</summary>
        public static void CreateHero(PlayerProcess player, string heroName)
        {
            LoginPanel(player);
            player.Send("click LoginWindow/btn_quickLogin");
            player.Show("CreateHeroWindow");
            player.Send("click CreateHeroWindow/Mage");
            player.Send("type CreateHeroWindow/input_name " + heroName);
            player.Send("click CreateHeroWindow/btn_create");
            player.ShowWithout("CreateHeroWindow", "LoadingPopup");
        }

        /// <summary>Runs the Player once to create the hero on the server and quits, until the server has handled its saves; returns that run's data folder (the device).</summary>
        public static string NewHeroOnServer(ServerHost server, string user, string heroName)
        {
            using (var player = new PlayerProcess(server.Url, user))
            {
                CreateHero(player, heroName);
                player.Send("quit");
                player.WaitForExit();
                // The saves the quit sent are all handled once the server has closed the hero's session.
                var hero = server.App.Store.FindAccount("0@" + user).Heroes.Single();
                SpinWait.SpinUntil(() => server.App.SessionOf(hero) == null, 10000);
                return player.DataDir;
            }
        }

        /// <summary>Quick login with a hero on the account, then the start button of SelectHeroWindow, until FightWindow is open; returns that listing.</summary>
        public static string EnterWithFirstHero(PlayerProcess player)
        {
            LoginPanel(player);
            player.Send("click LoginWindow/btn_quickLogin");
            player.Show("SelectHeroWindow");
            player.Send("click SelectHeroWindow/startButton");
            return player.Show("FightWindow");
        }

        /// <summary>The progress steps (TWLogProgress values) the client has logged, in order.</summary>
        public static List<string> ProgressSteps(ServerHost server)
        {
            return HttpRequests(server, "log/log-game-progress").Select(fields => fields["step"]).ToList();
        }

        /// <summary>Waits until the client has logged that progress step.</summary>
        public static void WaitForProgress(ServerHost server, string step)
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            while (!ProgressSteps(server).Contains(step))
            {
                if (DateTime.UtcNow > until)
                {
                    throw new TimeoutException("no progress step " + step);
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>The form fields of every HTTP request the server got on that path, in order.</summary>
        public static List<Dictionary<string, string>> HttpRequests(ServerHost server, string path)
        {
            lock (server.App.HttpReceived)
            {
                return server.App.HttpReceived.Where(r => r.Key == path).Select(r => r.Value).ToList();
            }
        }

        /// <summary>The data of every WebSocket event of that name the server got, in order.</summary>
        public static List<LitJson.JsonData> Events(ServerHost server, string eventName)
        {
            return server.App.Store.ReceivedSnapshot().Where(e => e.Key == eventName).Select(e => e.Value).ToList();
        }

        /// <summary>The PlayerPrefs the run saved (PlayerPrefs.json in its data folder).</summary>
        public static LitJson.JsonData SavedPrefs(PlayerProcess player)
        {
            return LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(player.DataDir, "PlayerPrefs.json")));
        }
    }
}
