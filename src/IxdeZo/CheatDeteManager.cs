/*
 * Reports suspected cheating to AntiCheatManager, with one suspicion name per handler. Only the
 * obscured-type case also sets GameManager.BlockGame. The alteration handler is attached to the
 * ObscuredPrefs detection event in Start.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.AntiCheat;

namespace IxdeZo
{
    public class CheatDeteManager : UnityEngine.MonoBehaviour
    {
        void Start()
        {
            ObscuredPrefs.onAlterationDetected += HandleAlterationCheating;
        }

        public void HandleObscuredCheating()
        {
            MonoSingleton<AntiCheatManager>.Instance.SendSuspection("ObscuredCheating");
            GameManager.BlockGame = true;
        }

        public void HandleSpeedCheating()
        {
            MonoSingleton<AntiCheatManager>.Instance.SendSuspection("SpeedCheating");
        }

        public void HandleInjectCheating()
        {
            MonoSingleton<AntiCheatManager>.Instance.SendSuspection("InjectCheating");
        }

        private void HandleAlterationCheating()
        {
            MonoSingleton<AntiCheatManager>.Instance.SendSuspection("AlterationCheating");
        }
    }
}
