// First-commit code opens this popup (InvadeDataManager, on the "invadeResult" reply) and no file held it: the result it
// keeps (InvadeDataManager.WaitingResultInfo): won or lost, the hero's score, the score gained and the other hero's score.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Like the invade info popup, this reads InvadeDataManager.WaitingResultInfo on open instead
    /// of the hash, so that result must be stored before OpenWindow is called.
    /// </summary>
    public class InvadeResultPopupUI : MMUIBaseWindow
    {
        GameObject win;
        GameObject lose;
        UILabel label_myScore;
        UILabel label_deltaScore;
        UILabel label_enemyScore;
        GameObject btn_close;

        /// <summary>
        /// Looks up each widget once, so later opens only rewrite the texts and flags.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            win = MMUIHelper.FindDeepChild(gameObject, "win").gameObject;
            lose = MMUIHelper.FindDeepChild(gameObject, "lose").gameObject;
            label_myScore = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_myScore");
            label_deltaScore = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_deltaScore");
            label_enemyScore = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_enemyScore");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("InvadeResultPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            InvadeResultInfo result = Singleton<InvadeDataManager>.Instance.WaitingResultInfo;
            // The two SetActive calls take opposite flags, so exactly one of the win and lose
            // panels is visible.
            win.SetActive(result.IsWin);
            lose.SetActive(!result.IsWin);
            label_myScore.text = result.MyScore.ToString();
            // The plus sign is always prepended and the number formatted by string concatenation,
            // so a DeltaScore of 12 shows as "+12".
            label_deltaScore.text = "+" + result.DeltaScore;
            // Each score is shown as its plain ToString, with no grouping or localization.
            label_enemyScore.text = result.EnemyScore.ToString();
        }
    }
}
