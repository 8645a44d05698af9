/*
 * One row of the unlock-skill list. It shows a skill's icon, rank badge, name, description and
 * unlock requirements, and covers the row with a mask unless the skill can be unlocked.
 * UnlockSkillData carries the skill and an IsLast flag set by UnlockSkillPopupUI, which hides the
 * connector arrow under the final row. The unlock button hands the hero an unlocked copy of the
 * skill through GainSkill.
 */
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class UnlockSkillItemUI : MonoBehaviour
    {
        public class UnlockSkillData : FensaVel.UI.LoopItemData
        {
            public SkillInfo SkillData;
            /// <summary>
            /// True only for the final entry of the list; it hides bottomSprite.
            /// </summary>
            public bool IsLast;

            public UnlockSkillData(SkillInfo sInfo)
            {
                SkillData = sInfo;
            }
        }


		#region UI COMPONENTS
		private UISprite skillIcon;
		private UILabel label_honourLevel;
		private GameObject sprite_honour;
		private UILabel label_name;
		private UILabel label_des;
		private GameObject btn_unlock;
		private GameObject bottomSprite;
		private GameObject mask_lockedSkill;
        private UISprite SkillRankIcon;
        private GameObject haveNew;
        #endregion

        private SkillInfo thisSkillInfo;

        private void Awake()
		{
			LoadContent();
		}

		private void Start()
		{
		}

		private void Update()
		{
		}

		private void LoadContent()
		{
			skillIcon           = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(gameObject, "skillIcon");
            SkillRankIcon       = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(gameObject, "SkillRankIcon");
			label_honourLevel   = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
			sprite_honour       = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "sprite_honour").gameObject;
			label_name          = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_sName");
			label_des           = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
			btn_unlock          = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_unlock").gameObject;
			bottomSprite        = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "bottomArrow").gameObject;
			mask_lockedSkill    = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "mask_locked").gameObject;

            // haveNew sits under the icon, so it is looked up after skillIcon is found.
            haveNew             = FensaVel.UI.MMUIHelper.FindDeepChild(skillIcon.gameObject, "haveNew").gameObject;
		}

		public void SetSkillInfo(SkillInfo sInfo, bool isLast)
		{
			thisSkillInfo = sInfo;
			RefreshUI();

			// Rebound on each bind so a reused row unlocks its current skill. Unlock and GainSkill
			// act on the object returned by GetCopy, not on thisSkillInfo itself.
			UIEventListener.Get(btn_unlock).onClick = (GameObject a) =>
			{
				SkillInfo skillToUnlock = thisSkillInfo.GetCopy();
				skillToUnlock.Unlock();
				User.Me.CurHero.GainSkill(skillToUnlock);
            };

			if(isLast)
			{
				bottomSprite.SetActive(false);
			}
			else
			{
				bottomSprite.SetActive(true);
			}
		}

		private void RefreshUI()
		{
			skillIcon.spriteName    = SkillUIUtil.GetSkillIconSprite(thisSkillInfo);
            SkillRankIcon.spriteName = SkillUIUtil.GetSkillRankSprite(thisSkillInfo);

			// There are three label layouts: level requirement only, honour plus level, or honour
			// with a fixed Lv1 text. The last branch takes every case where NeedUpgradeLevel is
			// not positive.
			if (thisSkillInfo.UnlockHonourNum == 0 && thisSkillInfo.NeedUpgradeLevel > 0)
			{
				sprite_honour.SetActive(false);

				// modResult + divResult is half the level rounded up. NeedUpgradeLevel 5 gives 1 +
				// 2 = 3 with the odd-level key, and 4 gives 0 + 2 = 2 with the even-level key.
				int modResult   = thisSkillInfo.NeedUpgradeLevel % 2;
				int divResult   = thisSkillInfo.NeedUpgradeLevel / 2;

				if (modResult > 0)
				{
					label_honourLevel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_239", (modResult + divResult).ToString());
				}
				else
				{
					label_honourLevel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_240", (divResult).ToString());
				}
			}
			else if(thisSkillInfo.UnlockHonourNum > 0 && thisSkillInfo.NeedUpgradeLevel > 0)
			{
				sprite_honour.SetActive(true);
				// Progress is shown as TotalHonour over UnlockHonourNum.
				label_honourLevel.text = FensaVel.UI.MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_53"), "(", User.Me.CurHero.TotalHonour, "/", thisSkillInfo.UnlockHonourNum, ")");

                // Same halving as above, but appended after the honour text with its own pair of
                // keys.
                int modResult = thisSkillInfo.NeedUpgradeLevel % 2;
                int divResult = thisSkillInfo.NeedUpgradeLevel / 2;

                if (modResult > 0)
                {
					label_honourLevel.text += LocalizationHelper.FormatString("LOCAL_TEXT_CS_657", (modResult + divResult).ToString());
                }
                else
                {
					label_honourLevel.text += LocalizationHelper.FormatString("LOCAL_TEXT_CS_658", (divResult).ToString());
                }
			}
			else
			{
				sprite_honour.SetActive(true);
				label_honourLevel.text = FensaVel.UI.MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_53"), "Lv1 (", User.Me.CurHero.TotalHonour, "/", thisSkillInfo.UnlockHonourNum, ")");
			}

			label_name.text         = thisSkillInfo.LocalName;
			label_des.text          = thisSkillInfo.LocalDes;

			// The mask and the haveNew badge are opposites: an unlockable skill drops the mask and
			// shows the badge.
			if (thisSkillInfo.CanUnlock)
			{
				mask_lockedSkill.SetActive(false);
                haveNew.SetActive(true);

                
			}
			else
			{
				mask_lockedSkill.SetActive(true);
                haveNew.SetActive(false);

			}
		}
	}
}
