// One reward of a choose-one box: its icon, name and amount; a click picks it and marks it chosen.
using System;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ChooseRewardItem : MonoBehaviour
    {
        /// <summary>
        /// Told the slot id when the player picks this reward.
        /// </summary>
        public Action<int> ChooseCallBack;

        public CommonRewardData currentReward;

        private int slotId;
        private UISprite icon;
        private UISprite frame;
        private UILabel label_name;
        private UILabel label_num;
        private GameObject chosen;

        private void Awake()
        {
            icon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "icon");
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            chosen = MMUIHelper.FindDeepChild(gameObject, "chosen").gameObject;
            UIEventListener.Get(gameObject).onClick = Choose;
        }

        public void RefreshUI(int id, CommonRewardData reward)
        {
            slotId = id;
            currentReward = reward;
            RewardIconHelper.ShowReward(reward, icon, frame, label_name);
            label_num.text = MMUIHelper.BuildString("x", reward.Value);
        }

        /// <summary>
        /// Clears the chosen mark.
        /// </summary>
        public void ResetUI()
        {
            chosen.SetActive(false);
        }

        private void Choose(GameObject btn)
        {
            if (ChooseCallBack != null)
            {
                ChooseCallBack(slotId);
            }
            chosen.SetActive(true);
        }
    }
}
