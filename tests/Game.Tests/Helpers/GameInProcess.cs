// Test helper: the game run inside the test process, with the Player's scenes and commands, its frames run by the test;
// for game methods no screen calls. The game keeps static state: one such game per test process, in the collection
// "Game in this process".
using System;
using System.IO;
using System.Reflection;
using IxdeZo;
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
            ForgetManagers();
            EngineHost.ContentRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", ".."));
            DataDir = Directory.CreateTempSubdirectory("game-").FullName;
            EngineHost.PersistentDataPath = DataDir;
            host = new PlayerHost { ServerUrl = serverUrl, UserName = user };
            host.Boot();
        }

        /// <summary>
        /// The game's managers are static singletons (Singleton&lt;T&gt;, MonoSingleton&lt;T&gt;): a game run before in this
        /// process would leave them holding its destroyed windows and their listeners, and the game marked as started, as a new
        /// app start does not.
        /// </summary>
        private static void ForgetManagers()
        {
            foreach (Type type in typeof(GameManager).Assembly.GetTypes())
            {
                for (Type t = type.BaseType; t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && !t.ContainsGenericParameters && t.GetGenericArguments()[0] == type)
                    {
                        foreach (FieldInfo field in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                        {
                            if (field.FieldType == type)
                            {
                                field.SetValue(null, null);
                            }
                        }
                    }
                }
            }
            GameManager.IsGameStart = false;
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
