// Stand-in for the Unity player: `dotnet run --project stubs/Player [--server URL] [--user NAME] [--data DIR] [--sdk AndroidSDKType]`.
// Reads commands from standard input: click <path>, type <path> <text>, key <KeyCode>, pause, resume, sdk login|logout, show, quit.
// A URL the game opens (Application.OpenURL) is printed as "open url: <url>", a role report to QuickSDK as "quicksdk: <call>",
// and a call a channel SDK's bridge makes into Java (AndroidJavaObject) as "channel: <call>".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new PlayerHost();
            for (int i = 0; i + 1 < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--server":
                        host.ServerUrl = args[++i];
                        break;
                    case "--user":
                        host.UserName = args[++i];
                        break;
                    case "--sdk":
                        host.Sdk = args[++i];
                        break;
                    case "--data":
                        EngineHost.PersistentDataPath = args[++i];
                        break;
                }
            }
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();

            host.Boot();
            int urlsShown = 0;
            int reportsShown = 0;
            int channelCallsShown = 0;
            var clock = Stopwatch.StartNew();
            while (true)
            {
                var start = clock.Elapsed.TotalSeconds;
                // The frame after Application.Quit sends OnApplicationQuit and saves PlayerPrefs.
                host.Frame();
                urlsShown = PrintNew("open url: ", EngineHost.OpenedUrls, urlsShown);
                reportsShown = PrintNew("quicksdk: ", quicksdk.QuickSDK.RecordedCalls, reportsShown);
                channelCallsShown = PrintNew("channel: ", AndroidJavaObject.RecordedCalls, channelCallsShown);
                if (EngineHost.QuitRequested)
                {
                    break;
                }
                string command;
                while (lines.TryTake(out command))
                {
                    var output = host.Command(command);
                    if (output.Length > 0)
                    {
                        Console.WriteLine(output.TrimEnd());
                    }
                }
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                var wait = 1.0 / rate - (clock.Elapsed.TotalSeconds - start);
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
        }

        /// <summary>Prints, one a line after the prefix, the entries added since the first shown ones; returns how many are shown now.</summary>
        private static int PrintNew(string prefix, IReadOnlyList<string> entries, int shown)
        {
            while (shown < entries.Count)
            {
                Console.WriteLine(prefix + entries[shown++]);
            }
            return shown;
        }
    }
}
