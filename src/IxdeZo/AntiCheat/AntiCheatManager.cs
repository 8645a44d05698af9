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
        private bool hasCachedDiamond;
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
                    if (User.Me.CurHero != null)
                    {
                        cachedDiamond = (int)User.Me.CurHero.Diamond;
                        hasCachedDiamond = true;
                    }
                    break;
                case "CheckDiamond":
                    if (hasCachedDiamond && User.Me.CurHero != null && (int)User.Me.CurHero.Diamond != cachedDiamond)
                    {
                        SendSuspection("DiamondCheating: " + cachedDiamond + " -> " + (int)User.Me.CurHero.Diamond);
                    }
                    break;
                case "CacheDiamond":
                    if (hasCachedDiamond && hash != null && hash["Value"] != null)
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
