// Test helper: runs the Player program (stubs/Player) as its own process, the way the README starts it,
// writes its standard-input commands and waits for what it prints.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Game.Tests.Helpers
{
    public sealed class PlayerProcess : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();
        private int mark;

        public string DataDir { get; }

        public PlayerProcess(string serverUrl, string user, string dataDir = null, string sdk = "QuickSDK")
        {
            DataDir = dataDir ?? Directory.CreateTempSubdirectory("player-").FullName;
            var dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                // The checkout (Resources/, AssetBundles/), for a build whose output lies outside it.
                WorkingDirectory = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", ".."))
            };
            foreach (var arg in new[] { dll, "--server", serverUrl, "--user", user, "--data", DataDir, "--sdk", sdk })
            {
                info.ArgumentList.Add(arg);
            }
            process = new Process { StartInfo = info };
            process.OutputDataReceived += (s, e) => Append(e.Data);
            process.ErrorDataReceived += (s, e) => Append(e.Data);
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        private static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "")
        {
            return path;
        }

        private void Append(string line)
        {
            if (line == null)
            {
                return;
            }
            lock (output)
            {
                output.AppendLine(line);
            }
        }

        public string Output
        {
            get
            {
                lock (output)
                {
                    return output.ToString();
                }
            }
        }

        /// <summary>
        /// Writes a command to the Player. A click first waits (up to 10 s) until its target is shown as a button, as a
        /// person waits for a button to appear before tapping it.
        /// </summary>
        public void Send(string command)
        {
            if (command.StartsWith("click "))
            {
                var target = command.Substring(6).Trim();
                target = target.Substring(target.LastIndexOf('/') + 1);
                var until = DateTime.UtcNow.AddSeconds(10);
                while (DateTime.UtcNow < until && !process.HasExited && !ShowsButton(Listing(), target))
                {
                    Thread.Sleep(100);
                }
            }
            Write(command);
        }

        private static bool ShowsButton(string listing, string name)
        {
            foreach (var line in listing.Split('\n'))
            {
                var trimmed = line.Trim();
                if (trimmed.StartsWith("buttons: ") && Array.IndexOf(trimmed.Substring(9).Split(new[] { ", " }, StringSplitOptions.None), name) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private void Write(string command)
        {
            lock (output)
            {
                mark = output.Length;
            }
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
        }

        /// <summary>Waits until the output since the last command holds the text; returns that output.</summary>
        public string WaitFor(string text, int seconds = 30)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until)
            {
                string since;
                lock (output)
                {
                    since = output.ToString(mark, output.Length - mark);
                }
                if (since.Contains(text))
                {
                    return since;
                }
                if (process.HasExited)
                {
                    break;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("no \"" + text + "\" in the player's output:\n" + Output);
        }

        /// <summary>Sends show until the window is listed; returns that listing.</summary>
        public string Show(string window, int seconds = 30)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                var listing = Listing();
                if (listing.Contains("[" + window + "]"))
                {
                    return listing;
                }
                if (DateTime.UtcNow > until || process.HasExited)
                {
                    throw new TimeoutException("window " + window + " not shown:\n" + Output);
                }
                Thread.Sleep(200);
            }
        }

        /// <summary>Sends show until the window is listed with that text (e.g. a label or a button); returns that listing.</summary>
        public string ShowWith(string window, string text, int seconds = 30)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                var listing = Show(window, seconds);
                if (listing.Contains(text))
                {
                    return listing;
                }
                if (DateTime.UtcNow > until || process.HasExited)
                {
                    throw new TimeoutException("window " + window + " not shown with " + text + ":\n" + Output);
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Sends show and returns what it printed: the windows ("[name]" lines), "(no window open)", or "(no UI root)"
        /// before the main scene; empty if nothing came within 5 s.
        /// </summary>
        private string Listing()
        {
            Write("show");
            var listing = "";
            var until = DateTime.UtcNow.AddSeconds(5);
            while (DateTime.UtcNow < until && !listing.Contains("[") && !listing.Contains("(no "))
            {
                Thread.Sleep(20);
                lock (output)
                {
                    listing = output.ToString(mark, output.Length - mark);
                }
            }
            // The rest of a listing follows its first line at once.
            Thread.Sleep(50);
            lock (output)
            {
                return output.ToString(mark, output.Length - mark);
            }
        }

        /// <summary>Sends show until none of the windows is listed (the Player says "(no window open)" when none is); returns that listing.</summary>
        public string ShowWithout(params string[] windows)
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                var listing = Listing();
                if ((listing.Contains("[") || listing.Contains("(no window open)")) && !Array.Exists(windows, w => listing.Contains("[" + w + "]")))
                {
                    return listing;
                }
                if (DateTime.UtcNow > until || process.HasExited)
                {
                    throw new TimeoutException("still shown: " + string.Join(", ", windows) + "\n" + Output);
                }
                Thread.Sleep(200);
            }
        }

        public bool WaitForExit(int seconds = 20)
        {
            return process.WaitForExit(seconds * 1000);
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                try
                {
                    process.StandardInput.WriteLine("quit");
                    process.StandardInput.Flush();
                }
                catch (IOException)
                {
                }
                if (!process.WaitForExit(5000))
                {
                    process.Kill(true);
                }
            }
            process.Dispose();
        }
    }
}
