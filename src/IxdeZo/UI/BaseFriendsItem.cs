// Base of the friend list rows: the friend shown with head, name plate and power, and the friends' order.
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Holds one friend and draws its head icon, frame, name plate and power. Subclasses extend
    /// LoadContent and RefreshUI, and callers show a friend through SetFriendInfo. The nested
    /// FriendComparer gives the order for sorting a friend list.
    /// </summary>
    public class BaseFriendsItem : MonoBehaviour
    {
        /// <summary>
        /// Friends with more likability first, then more power.
        /// </summary>
        public class FriendComparer : IComparer<FriendInfo>
        {
            public int Compare(FriendInfo x, FriendInfo y)
            {
                if (x.Likability != y.Likability)
                {
                    // Comparing y to x sorts in descending order, e.g. likability 5 against 3
                    // returns a negative value, so the friend with 5 comes first.
                    return y.Likability.CompareTo(x.Likability);
                }
                // Power is only compared on equal likability; equal on both, the result is 0 and
                // the pair keeps no set order.
                return y.Power.CompareTo(x.Power);
            }
        }

        public FriendInfo thisFriendInfo;

        protected UISprite headIcon;
        protected UISprite headFrame;
        protected GameObject HeroName;
        protected UILabel label_power;

        protected virtual void Awake()
        {
            // Awake calls the virtual LoadContent, so an override that skips base leaves these
            // four fields unset.
            LoadContent();
        }

        protected virtual void LoadContent()
        {
            headIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headIcon");
            headFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headFrame");
            HeroName = MMUIHelper.FindDeepChild(gameObject, "HeroName").gameObject;
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
        }

        public void SetFriendInfo(FriendInfo friend)
        {
            thisFriendInfo = friend;
            RefreshUI();
        }

        /// <summary>
        /// Reads thisFriendInfo without a null check, so a friend must be set (as SetFriendInfo
        /// does) before this runs.
        /// </summary>
        public virtual void RefreshUI()
        {
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(thisFriendInfo.HType);
            headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(thisFriendInfo.FrameId);
            HeroName.GetComponent<HeroNameUI>().RefreshName(thisFriendInfo.Name, thisFriendInfo.RebornLevel, thisFriendInfo.CardType, thisFriendInfo.CurLevel);
            label_power.text = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ": ", thisFriendInfo.Power);
        }
    }
}
