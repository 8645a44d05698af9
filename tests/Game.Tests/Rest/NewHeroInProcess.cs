// Test helper: the game run in this process against a server of its own, with a new hero made through CreateHeroWindow;
// for jobs no screen reaches, whose methods the test calls in the running game.
using System;
using Game.Tests.Helpers;
using Player;
using UnityEngine;

namespace Game.Tests.Rest
{
    public sealed class NewHeroInProcess : IDisposable
    {
        public readonly ServerHost Server = new ServerHost();
        public readonly GameInProcess Game;
        /// <summary>Whether the pre-game music played at the login panel.</summary>
        public readonly bool PreBgmAtLogin;

        public NewHeroInProcess()
        {
            Game = new GameInProcess(Server.Url, "inproc1");
            // The music volume a settings page would have kept.
            PlayerPrefs.SetFloat("_BgmVolumn", 0.5f);
            Game.RunUntil(() => PlayerHost.FindUI("LoginWindow/btn_quickLogin") != null);
            PreBgmAtLogin = GameObject.Find("BGMManager/Pre_BGM").GetComponent<AudioSource>().isPlaying;
            Game.Click("LoginWindow/btn_quickLogin");
            Game.Click("CreateHeroWindow/Mage");
            Game.RunUntil(() => PlayerHost.FindUI("CreateHeroWindow/input_name") != null);
            PlayerHost.FindUI("CreateHeroWindow/input_name").GetComponent<UIInput>().value = "Inp";
            Game.Click("CreateHeroWindow/btn_create");
            Game.RunUntil(() => PlayerHost.FindUI("MenuFixWindow/btn_castle") != null, 60);
        }

        public void Dispose()
        {
            Application.Quit();
            Game.RunFor(0.1f);
            Game.Dispose();
            Server.Dispose();
        }
    }
}
