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

        public PlayerProcess(string serverUrl, string user, string dataDir = null)
        {
            DataDir = dataDir ?? Directory.CreateTempSubdirectory("player-").FullName;
            var dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory
            };
            foreach (var arg in new[] { dll, "--server", serverUrl, "--user", user, "--data", DataDir })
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

        public void Send(string command)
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
                Send("show");
                try
                {
                    var listing = WaitFor("[", 5);
                    Thread.Sleep(100);
                    lock (output)
                    {
                        listing = output.ToString(mark, output.Length - mark);
                    }
                    if (listing.Contains("[" + window + "]"))
                    {
                        return listing;
                    }
                }
                catch (TimeoutException)
                {
                }
                if (DateTime.UtcNow > until || process.HasExited)
                {
                    throw new TimeoutException("window " + window + " not shown:\n" + Output);
                }
                Thread.Sleep(300);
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
