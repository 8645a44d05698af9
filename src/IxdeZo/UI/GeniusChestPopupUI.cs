// First-commit code opens this popup (RewardHelper.ShowStageChest, from FightWindow's stage chest button, with
// "StageChest": the first chest of EDStageChestManager) and no file held it: the chest's rewards in a row of reward icons;
// btn_open takes them (EDStageChestManager.UseStageChest) and closes it, btn_close only closes it.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class GeniusChestPopupUI : MMUIBaseWindow
    {
        private EDStageChestInfo chest;

        private RewardPanelHelper rewardPanel;
        private GameObject btn_open;
        private GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(gameObject, "rewardPanel");
            btn_open = MMUIHelper.FindDeepChild(gameObject, "btn_open").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_open).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("GeniusChestPopup");
                Singleton<EDStageChestManager>.Instance.UseStageChest(chest);
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("GeniusChestPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            chest = hash["StageChest"] as EDStageChestInfo;
            rewardPanel.SetCurrentReward(chest.RewardList);
        }
    }
}
