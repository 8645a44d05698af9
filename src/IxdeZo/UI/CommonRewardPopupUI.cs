// First-commit code opens this popup (RewardHelper.ShowCommonRewardPopup, with "RewardList" and "Title" or "Content",
// and a "CallBack") and no file held it: the rewards in a row of reward icons; btn_close closes it and runs the
// callback. A tap on a reward shows its details (RewardHelper.AddButtonEvent, EDCommonTipsPopup).
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class CommonRewardPopupUI : MMUIBaseWindow
    {
        private System.Action callBack;

        private UILabel label_title;
        private UILabel label_content;
        private RewardPanelHelper rewardPanel;
        private GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
            label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
            rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(gameObject, "rewardPanel");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("CommonRewardPopup");
                if (callBack != null)
                {
                    callBack();
                }
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            label_title.text = hash.ContainsKey("Title") ? hash["Title"] as string : LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_97");
            label_content.text = hash.ContainsKey("Content") ? hash["Content"] as string : string.Empty;
            callBack = hash.ContainsKey("CallBack") ? hash["CallBack"] as System.Action : null;
            List<CommonRewardData> rewardList = hash["RewardList"] as List<CommonRewardData>;
            rewardPanel.SetCurrentReward(rewardList);
            for (int i = 0; i < rewardPanel.transform.childCount && i < rewardList.Count; i++)
            {
                RewardHelper.AddButtonEvent(rewardPanel.transform.GetChild(i).gameObject, rewardList[i]);
            }
        }
    }
}
