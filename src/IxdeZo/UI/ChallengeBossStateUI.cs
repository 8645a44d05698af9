// The boss panel of the fight window: the monsters killed on the current stage and the button that challenges its boss.
using System.Collections;
using IxdeZo.Data;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ChallengeBossStateUI : MonoBehaviour
    {
        private UILabel label_kill;
        private GameObject btn_challenge;

        /// <summary>
        /// Monsters killed since the last stage clear.
        /// </summary>
        private int killCount;

        private void Awake()
        {
            label_kill = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_kill");
            Transform challenge = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_challenge");
            if (challenge != null)
            {
                btn_challenge = challenge.gameObject;
                UIEventListener.Get(btn_challenge).onClick = ChallengeBoss;
            }
            Singleton<MessageManager>.Instance.AddListener(StageEventHandler, "Stage");
        }

        private void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(StageEventHandler, "Stage");
        }

        private void StageEventHandler(string key, Hashtable hash)
        {
            if (key == "NormalMonsterKill")
            {
                killCount++;
                RefreshKillLabel();
            }
            if (key == "StageClear")
            {
                killCount = 0;
                RefreshKillLabel();
            }
        }

        /// <summary>
        /// The challenge button shows only on a normal stage with a boss, while no fight is being
        /// prepared or fought.
        /// </summary>
        public void RefreshState()
        {
            if (btn_challenge != null)
            {
                bool canChallenge = StageStateManager.Instance.CurStageState == StageState.Normal
                    && StageManager.Instance.CurrentStage != null
                    && StageManager.Instance.CurrentStage.IsBossStage;
                btn_challenge.SetActive(canChallenge);
            }
            RefreshKillLabel();
        }

        private void RefreshKillLabel()
        {
            if (label_kill != null)
            {
                label_kill.text = killCount.ToString();
            }
        }

        /// <summary>
        /// Replays the kill label's scale tween from its start.
        /// </summary>
        public void ShakeKillLabel()
        {
            if (label_kill == null)
            {
                return;
            }
            TweenScale shake = label_kill.GetComponent<TweenScale>();
            if (shake != null)
            {
                shake.ResetToBeginning();
                shake.PlayForward();
            }
        }

        private void ChallengeBoss(GameObject btn)
        {
            StageShell shell = IxdeZo.Utils.Singleton<StageShell>.Instance;
            if (!shell.GetChallengeAvailable())
            {
                return;
            }
            shell.StartBossFight();
        }
    }
}
