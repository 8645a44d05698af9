/*
 * Displays a jewel reward as an icon, frame, name and "xN" count. SetThisRewardInfo stores the
 * reward and redraws immediately, and RefreshUI reads everything from the reward's jewel.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class RewardJewelItemUI : MonoBehaviour, IRewardSet
    {
        CommonRewardData thisJewelInfo;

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
            thisJewelInfo = reward;
            RefreshUI();
        }
        #endregion

        public void LoadContent()
        {
            // The icon is this object's own sprite; the two labels are optional and are
            // null-checked when drawn.
            equipIcon = gameObject.GetComponent<UISprite>();
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
        }

        public void RefreshUI()
        {
            equipIcon.spriteName = JewelUIUtil.GetJewelSpriteName(thisJewelInfo.jewel);
            frame.spriteName = JewelUIUtil.GetJewelFrameName(thisJewelInfo.jewel);
            // Skipped when the prefab has no name label, and the same holds for the count label
            // below.
            if (label_name != null)
            {
                label_name.text = thisJewelInfo.jewel.LocalName;
            }

            if (label_num != null)
            {
                // A value of 3 reads "x3".
                label_num.text = MMUIHelper.BuildString("x", thisJewelInfo.Value);
            }
        }
    }
}
