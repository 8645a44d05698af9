// Test helper: the Player's host run in this process against a server of its own, frames driven by the test, with a new
// hero made through CreateHeroWindow; for jobs no screen reaches, whose methods the test calls in the running game.
using System;
using System.IO;
using System.Threading;
using Game.Tests.Helpers;
using Player;
using UnityEngine;

namespace Game.Tests.Rest
{
    public sealed class GameInProcess : IDisposable
    {
        public readonly ServerHost Server = new ServerHost();
        private readonly PlayerHost host;
        /// <summary>Whether the pre-game music played at the login panel.</summary>
        public readonly bool PreBgmAtLogin;

        public GameInProcess()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("inproc-").FullName;
            // The music volume a settings page would have kept.
            PlayerPrefs.SetFloat("_BgmVolumn", 0.5f);
            host = new PlayerHost { ServerUrl = Server.Url, UserName = "inproc1" };
            host.Boot();
            Until(() => PlayerHost.FindUI("LoginWindow/btn_quickLogin") != null);
            PreBgmAtLogin = GameObject.Find("BGMManager/Pre_BGM").GetComponent<AudioSource>().isPlaying;
            Click("LoginWindow/btn_quickLogin");
            Click("CreateHeroWindow/Mage");
            Until(() => PlayerHost.FindUI("CreateHeroWindow/input_name") != null);
            host.Command("type CreateHeroWindow/input_name Inp");
            Click("CreateHeroWindow/btn_create");
            Until(() => PlayerHost.FindUI("MenuFixWindow/btn_castle") != null);
        }

        /// <summary>Runs frames (at 30 a second) until the condition holds.</summary>
        public void Until(Func<bool> done, int seconds = 60)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.UtcNow > until)
                {
                    throw new TimeoutException("not reached; on screen:\n" + PlayerHost.Show());
                }
                host.Frame();
                Thread.Sleep(33);
            }
        }

        /// <summary>Runs frames for that many seconds.</summary>
        public void Wait(double seconds)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            Until(() => DateTime.UtcNow > until);
        }

        /// <summary>Waits until the object is on screen and touches it.</summary>
        public void Click(string path)
        {
            Until(() => PlayerHost.FindUI(path) != null);
            host.Command("click " + path);
            host.Frame();
        }

        public void Dispose()
        {
            Application.Quit();
            host.Frame();
            Server.Dispose();
            EngineHost.Reset();
        }
    }
}
