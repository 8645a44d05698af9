// A talent reward icon: the talent's icon and quality frame, its name and the number of fragments.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The sprite on this same object is the talent icon; the frame, name and count are looked up
    /// among its children.
    /// </summary>
    public class RewardGeniusItemUI : MonoBehaviour, IRewardSet
    {
        private UISprite icon;
        private UISprite frame;
        private UILabel label_name;
        private UILabel label_num;

        private void Awake()
        {
            icon = GetComponent<UISprite>();
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
        }

        public void SetThisRewardInfo(CommonRewardData reward)
        {
            icon.spriteName = GeniusUIUtil.GetGeniusIconSprite(reward.Genius);
            // The frame, name and count children are optional; any that are missing are skipped,
            // so this one script serves icon prefabs that lack some of them.
            if (frame != null)
            {
                frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(reward.Genius);
            }
            if (label_name != null)
            {
                label_name.text = reward.Genius.LocalName;
            }
            if (label_num != null)
            {
                // Count label built from "x" and the reward's value.
                label_num.text = MMUIHelper.BuildString("x", reward.Value);
            }
        }
    }
}
