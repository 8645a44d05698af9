/*
 * Shows one candidate-teammate row. Awake caches the child widgets and wires the attribute-info
 * button. SetThisFriendInfo binds a FriendInfo, draws it, and wires the row and its go button. The
 * nested TeamPlayerItemData wraps a FriendInfo for a LoopScrollView, and FriendComparer sets the
 * order the teammate popup uses. Click lambdas read the thisFriendInfo field at click time, so a
 * row reused for another friend acts on its newest binding.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using System.Collections.Generic;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class TeamPlayerItemInfo : MonoBehaviour
    {
        UISprite headIcon;

        UISprite headFrame;
        // 名字
        protected GameObject HeroName;

        protected UILabel label_privilege;

        protected GameObject privilege;

        UILabel label_heroType;

        UILabel label_power;

        UILabel label_likability;

        UILabel label_pro;

        UISprite attr_add;

        GameObject btn_go;

        GameObject btn_attrIntro;

        /// <summary>
        /// Set only by SetThisFriendInfo and read by RefreshUI and every click handler.
        /// </summary>
        FriendInfo thisFriendInfo;

        /// <summary>
        /// Item payload for the looping scroll list; it holds the friend that a recycled row should
        /// show.
        /// </summary>
        public class TeamPlayerItemData : LoopItemData
        {
            public FriendInfo thisFriend;
            public TeamPlayerItemData(FriendInfo friend)
            {
                thisFriend = friend;
            }
        }

        public class FriendComparer : IComparer<FriendInfo>
        {
            /// <summary>
            /// Sorts by Likability descending, then by Power descending. Likability 5 comes before
            /// 3. At equal likability, Power 100 against 200 gives −(−1) = 1, so the row with 200
            /// comes first.
            /// </summary>
            public int Compare(FriendInfo x, FriendInfo y)
            {
                if (x.Likability > y.Likability)
                {
                    return -1;
                }
                else if (x.Likability == y.Likability)
                {
                    return -x.Power.CompareTo(y.Power);
                }
                else
                {
                    return 1;
                }
            }
        }

        // Use this for initialization
        void Awake()
        {
            LoadContent();

            // btn_attrIntro is assigned by LoadContent on the line above, so this wiring must come
            // after it.
            UIEventListener.Get(btn_attrIntro).onClick = ShowAttriIntro;
        }


        void LoadContent()
        {
            headIcon = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "headIcon");
            headFrame = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "headFrame");
            HeroName = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "HeroName").gameObject;
            label_heroType = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_heroType");
            label_power = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_power");
            label_likability = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_likability");

            attr_add = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "attr_add");

            btn_go = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "btn_go").gameObject;
            btn_attrIntro = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "btn_attrIntro").gameObject;

            label_pro = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_pro");

            label_privilege = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_privilege");
            privilege = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "privilege").gameObject;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetThisFriendInfo(FriendInfo friend)
        {
            thisFriendInfo = friend;
            RefreshUI();
            // Only rows that carry a UIButton open the friend's info when the body is clicked.
            // Rows without one ignore taps on the body.
            if (this.GetComponent<UIButton>() != null)
            {
                UIEventListener.Get(this.gameObject).onClick = (GameObject go) =>
                {
                    FriendsManager.Instance.ShowSimpleInfo(thisFriendInfo);
                };
            }

            // The spr_rec marker is optional. When present, it shows for anyone who is not in
            // FriendsManager's FriendsList.
            var spr_rec = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "spr_rec");
            if (spr_rec != null)
            {
                spr_rec.gameObject.SetActive(!FriendsManager.Instance.FriendsList.Contains(thisFriendInfo));
            }

            // Assigning onClick replaces the previous handler, so a reused row selects only its
            // current friend.
            UIEventListener.Get(btn_go).onClick = (GameObject go) =>
            {
                SecretStageManager.Instance.SelectTeamMate(thisFriendInfo);
            };
        }

        public void RefreshUI()
        {
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(thisFriendInfo.HType);
            headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(thisFriendInfo.FrameId);
            HeroName.GetComponent<HeroNameUI>().RefreshName(thisFriendInfo.Name, thisFriendInfo.RebornLevel, thisFriendInfo.CardType, thisFriendInfo.CurLevel);
            // The hero type text takes UpgradeLevel plus RebornLevel as its level argument.
            label_heroType.text = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_99"), ": ", HeroUIUtil.GetHeroTypeDes(thisFriendInfo.HType, thisFriendInfo.UpgradeLevel + thisFriendInfo.RebornLevel));
            label_power.text = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ": ", thisFriendInfo.Power);
            label_likability.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_132", thisFriendInfo.Likability);

            // The same likability ratio drives both the bar fill and the percent text. "0.0%"
            // scales by 100, so 0.125 shows as 12.5%.
            attr_add.fillAmount = LikabilityHelper.LikabilityToPro(thisFriendInfo.Likability);
            label_pro.text = LikabilityHelper.LikabilityToPro(thisFriendInfo.Likability).ToString("0.0%");

            // Privilege 0 still writes "VIP0", but the badge is hidden unless privilege is above
            // zero.
            label_privilege.text = "VIP" + thisFriendInfo.Privilege.ToString();
            privilege.SetActive(thisFriendInfo.Privilege > 0);

        }

        public void ShowAttriIntro(GameObject btn)
        {
            string title = LocalizationHelper.FormatString("LOCAL_TEXT_CS_666");
            string content = LocalizationHelper.FormatString("LOCAL_TEXT_CS_667");
            MessageHelper.ShowNormalText(content, title);
        }
    }
}
