// First-commit code opens this window (ActivityChestHelper, for a chest that cannot be claimed yet) and no file held it:
// it shows the chest's rewards it is handed ("RewardList").
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ChestHintPopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        RewardPanelHelper rewardPanel;

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(gameObject, "rewardPanel");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("ChestHintPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            rewardPanel.SetCurrentReward(hash["RewardList"] as List<CommonRewardData>);
        }
    }
}
