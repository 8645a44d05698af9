// First-commit code opens this popup (FightWindowUI, the next-boss icon) and no file held it: the boss of the next boss
// stage, and the button that challenges the boss.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ChallengeBossPopupUI : MMUIBaseWindow
    {
        UILabel label_name;
        UILabel label_level;
        UILabel label_stage;
        GameObject btn_challenge;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_stage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_stage");
            btn_challenge = MMUIHelper.FindDeepChild(gameObject, "btn_challenge").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        /// <summary>
        /// The challenge button starts the boss fight of the current stage when no other fight
        /// refuses it (StageShell shows why), and closes the popup.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_challenge).onClick = (GameObject button) =>
            {
                if (!StageShell.Instance.GetChallengeAvailable())
                {
                    return;
                }
                StageShell.Instance.StartBossFight();
                MMUIManager.Instance.CloseWindow("ChallengeBossPopup");
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("ChallengeBossPopup");
            };
        }

        /// <summary>
        /// "BossInfo" is the boss (a MonsterInfo at its stage's level), "BOSSStage" the ID of its
        /// stage.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            MonsterInfo boss = hash["BossInfo"] as MonsterInfo;
            int stageId = (int)hash["BOSSStage"];
            label_name.text = boss.Name;
            label_level.text = "Lv" + (int)boss.MonsterLevel;
            label_stage.text = StageManager.Instance.StageInfoList.Find(t => t.ID == stageId).LocalName;
        }
    }
}
