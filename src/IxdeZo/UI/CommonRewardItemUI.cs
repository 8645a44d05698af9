// A reward icon for a currency (gold, honour, diamonds, guild gold, VIP points, courage essence, soul coins): its icon and amount.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class CommonRewardItemUI : MonoBehaviour, IRewardSet
    {
        private UISprite icon;
        private UISprite frame;
        private UILabel label_name;
        private UILabel label_num;

        /// <summary>
        /// The icon is the sprite on this object itself, while the frame and both labels are looked
        /// up among its children by name and may be absent, which is why SetThisRewardInfo checks
        /// each of those three for null but not the icon.
        /// </summary>
        private void Awake()
        {
            icon = GetComponent<UISprite>();
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        }

        /// <summary>
        /// The icon, frame and name all come from RewardIconHelper using reward.RewardType alone;
        /// only the amount label uses reward.Value.
        /// </summary>
        public void SetThisRewardInfo(CommonRewardData reward)
        {
            icon.spriteName = RewardIconHelper.GetCurrencySpriteName(reward.RewardType);
            if (frame != null)
            {
                frame.spriteName = RewardIconHelper.GetCurrencyFrameName(reward.RewardType);
            }
            if (label_name != null)
            {
                label_name.text = RewardIconHelper.GetCurrencyName(reward.RewardType);
            }
            if (label_num != null)
            {
                label_num.text = MMUIHelper.BuildString("x", reward.Value);
            }
        }
    }
}
