// First-commit code opens this popup (RewardHelper.ShowChooseReward for a many-choice box, with "RewardList" and
// "ItemInfo") and no file held it: the box's name and the rewards it offers. The project holds no logic for choosing
// several of them, so it shows them and btn_close.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ChooseManyRewardPopupUI : MMUIBaseWindow
    {
        private UILabel label_itemName;
        private RewardPanelHelper rewardPanel;
        private GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_itemName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_itemName");
            rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(gameObject, "rewardPanel");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("ChooseManyRewardPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            label_itemName.text = (hash["ItemInfo"] as ItemInfo).LocalName;
            rewardPanel.SetCurrentReward(hash["RewardList"] as List<CommonRewardData>);
        }
    }
}
