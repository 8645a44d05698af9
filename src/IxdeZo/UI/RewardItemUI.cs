/*
 * Displays one reward as an item icon with a frame, a name and an "xN" count. SetThisRewardInfo
 * stores the reward and redraws at once. RefreshUI gives a SoulCoin reward a fixed icon and a
 * localized name, and otherwise takes the icon and name from the reward's item.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class RewardItemUI : MonoBehaviour, IRewardSet
    {
        CommonRewardData thisItemInfo;

        UISprite equipIcon;
        UILabel label_name;
        UILabel label_num;
        UISprite frame;

        void Awake()
        {
            LoadContent();
        }

        void Start()
        {

        }

        void Update()
        {

        }

        #region IRewardSet

        public void SetThisRewardInfo(CommonRewardData reward)
        {
            thisItemInfo = reward;
            RefreshUI();
        }
        #endregion

        public void LoadContent()
        {
            // The icon sprite is on this object itself; the name and count labels may be absent,
            // and later steps check for that.
            equipIcon = gameObject.GetComponent<UISprite>();
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
        }

        public void RefreshUI()
        {
            if (thisItemInfo.RewardType == CommonRewardType.SoulCoin)
            {
                equipIcon.spriteName = "5.10_dj_2";
                frame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisItemInfo.Item);
                // These null checks let prefabs without a name or count label reuse this
                // component.
                if (label_name != null)
                {
                    label_name.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_HYPNUS_3");
                }

                if (label_num != null)
                {
                    // A value of 5 reads "x5".
                    label_num.text = MMUIHelper.BuildString("x", thisItemInfo.Value);
                }

                // Returning here keeps the item branch below from overwriting the soul-coin icon
                // and name.
                return;
            }

            equipIcon.spriteName = ItemUIUtil.GetItemSpriteName(thisItemInfo.Item);
            frame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisItemInfo.Item);
            if (label_name != null)
            {
                label_name.text = thisItemInfo.Item.LocalName;
            }

            if (label_num != null)
            {
                label_num.text = MMUIHelper.BuildString("x", thisItemInfo.Value);
            }
        }
    }
}
