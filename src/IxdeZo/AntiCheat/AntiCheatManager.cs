// The game's cheat watch: reports suspicions to the server and checks that the diamond count only changes through its setter.
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Data;
using LitJson;
using UnityEngine;

namespace IxdeZo.AntiCheat
{
    public class AntiCheatManager : MonoSingleton<AntiCheatManager>
    {
        private bool isDetecting;
        /// <summary>The hero whose diamond count is known; another hero (after a reload) starts unknown.</summary>
        private HeroInfo cachedHero;
        private int cachedDiamond;

        /// <summary>
        /// Starts listening on the "AntiCheat" channel: "StartGame" takes the played hero's
        /// diamonds as the known count, "CacheDiamond" records each value the setter writes, and
        /// "CheckDiamond" reports a count that differs from the last known one (changed in memory
        /// without the setter).
        /// </summary>
        public void EnableCheatDetection()
        {
            if (isDetecting)
            {
                return;
            }
            isDetecting = true;
            Singleton<MessageManager>.Instance.AddListener(AntiCheatEventHandler, "AntiCheat");
        }

        private void AntiCheatEventHandler(string key, Hashtable hash)
        {
            switch (key)
            {
                case "StartGame":
                    cachedHero = User.Me.CurHero;
                    if (cachedHero != null)
                    {
                        cachedDiamond = (int)cachedHero.Diamond;
                    }
                    break;
                case "CheckDiamond":
                    if (cachedHero != null && cachedHero == User.Me.CurHero && (int)cachedHero.Diamond != cachedDiamond)
                    {
                        SendSuspection("DiamondCheating: " + cachedDiamond + " -> " + (int)cachedHero.Diamond);
                    }
                    break;
                case "CacheDiamond":
                    if (cachedHero != null && cachedHero == User.Me.CurHero && hash != null && hash["Value"] != null)
                    {
                        object value = hash["Value"];
                        cachedDiamond = value is ObscuredInt ? (int)(ObscuredInt)value : System.Convert.ToInt32(value);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reports a suspicion to the server ("cheatSuspection" with the hero's id and the text);
        /// it is logged only while no hero is played, since the server files reports by hero.
        /// </summary>
        public void SendSuspection(string suspection)
        {
            Debug.LogWarning("cheat suspection: " + suspection);
            if (User.Me.CurHero == null)
            {
                return;
            }
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["suspection"] = suspection;
            MonoSingleton<ServerManager>.Instance.Send("cheatSuspection", data);
        }
    }
}
