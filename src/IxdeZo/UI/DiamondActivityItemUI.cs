// The diamond reward icon of the diamond wheel: the diamond icon and the amount.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class DiamondActivityItemUI : MonoBehaviour, IRewardSet
    {
        private UISprite icon;
        private UILabel label_num;

        private void Awake()
        {
            icon = GetComponent<UISprite>();
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        }

        public void SetThisRewardInfo(CommonRewardData reward)
        {
            icon.spriteName = RewardIconHelper.GetCurrencySpriteName(CommonRewardType.Diamond);
            label_num.text = MMUIHelper.BuildString("x", reward.Value);
        }
    }
}
