// Test helper: the game run inside the test process, with the Player's scenes and commands, its frames run by the test;
// for game methods no screen calls. The game keeps static state: one such game per test process, in the collection
// "Game in this process".
using System;
using System.IO;
using System.Threading;
using Player;
using UnityEngine;

namespace Game.Tests.Helpers
{
    public sealed class GameInProcess : IDisposable
    {
        private readonly PlayerHost host;

        public string DataDir { get; }

        public GameInProcess(string serverUrl, string user)
        {
            EngineHost.Reset();
            EngineHost.ContentRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", ".."));
            DataDir = Directory.CreateTempSubdirectory("game-").FullName;
            EngineHost.PersistentDataPath = DataDir;
            host = new PlayerHost { ServerUrl = serverUrl, UserName = user };
            host.Boot();
        }

        private static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "")
        {
            return path;
        }

        /// <summary>Runs frames (each one frame step of game time, faster than real time) until done says so.</summary>
        public void RunUntil(Func<bool> done, int seconds = 30)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.UtcNow > until)
                {
                    throw new TimeoutException("the game did not get there:\n" + PlayerHost.Show());
                }
                host.Frame();
                Thread.Sleep(1);
            }
        }

        /// <summary>Runs frames for that much game time.</summary>
        public void RunFor(float gameSeconds)
        {
            float end = Time.time + gameSeconds;
            RunUntil(() => Time.time >= end, 60);
        }

        /// <summary>Clicks the object at that path (as the Player's click) once it shows.</summary>
        public void Click(string path)
        {
            RunUntil(() => PlayerHost.FindUI(path) != null);
            host.Command("click " + path);
        }

        public void Dispose()
        {
            EngineHost.Reset();
        }
    }
}
