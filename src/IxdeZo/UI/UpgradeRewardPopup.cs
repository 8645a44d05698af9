/*
 * Shows an upgrade reward popup that compares the hero before and after an upgrade: title, level
 * cap, pet slots, an optional unlocked skill and the head frame. OnWindowOpen reads the new
 * upgrade level from the hashtable, and RefreshUI derives every before and after value from that
 * level, so the level must be set before RefreshUI runs. LoadContent caches the child widgets
 * beforehand.
 */
using IxdeZo.Data;
using FensaVel.UI;
using System.Collections;
using UnityEngine;

namespace IxdeZo.UI
{
    public class UpgradeRewardPopup : MMUIBaseWindow
    {
        UITexture bg;
        UILabel initialOccupation;
        UILabel currentOccupation;
        UILabel initialLimit;
        UILabel currentLimit;

        GameObject label_petSlot;
        UILabel initialSlot;
        UILabel currentSlot;

        GameObject label_unlockSkill;
        GameObject label_headFrame;
        UILabel label_skillName;
        UISprite skillIcon;
        UISprite headFrame;

        int upgradeLevel;

        public AudioSource Sound;
        public override void OnInitialize()
        {
            base.OnInitialize();
        }

        public override void LoadContent()
        {
            bg = MMUIHelper.FindDeepChild<UITexture>(gameObject, "bg");
            initialOccupation = MMUIHelper.FindDeepChild<UILabel>(gameObject, "initialOccupation");
            currentOccupation = MMUIHelper.FindDeepChild<UILabel>(gameObject, "currentOccupation");
            initialLimit = MMUIHelper.FindDeepChild<UILabel>(gameObject, "initialLimit");
            currentLimit = MMUIHelper.FindDeepChild<UILabel>(gameObject, "currentLimit");

            label_petSlot = (MMUIHelper.FindDeepChild(gameObject, "label_petSlot").gameObject);
            initialSlot = MMUIHelper.FindDeepChild<UILabel>(gameObject, "initialSlot");
            currentSlot = MMUIHelper.FindDeepChild<UILabel>(gameObject, "currentSlot");

            label_skillName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_skillName");
            skillIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "skillIcon");
            headFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headFrame");

            label_unlockSkill = (MMUIHelper.FindDeepChild(gameObject, "label_unlockSkill").gameObject);
            label_headFrame = (MMUIHelper.FindDeepChild(gameObject, "label_headFrame").gameObject);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            // The value is parsed through ToString, so either an int or a numeric string works;
            // without the key, the previous level (or 0 on the first open) is kept.
            if (hash.Contains("UpgradeLevel"))
            {
                upgradeLevel = int.Parse(hash["UpgradeLevel"].ToString());
            }

            RefreshUI();

            Sound.Play();
        }

        void RefreshUI()
        {
            // Nickname levels follow 2*level-1. For upgradeLevel 3, i is 2, so the titles for
            // levels 3 and 5 are shown, and the caps come from UpgradeMaxLevelList entries 2 and
            // 3, which must both exist.
            int i = upgradeLevel - 1;
            initialOccupation.text = UpgradeManager.Instance.GetHeroNickName(User.Me.CurHero.HeroType, 2 * i - 1);
            currentOccupation.text = UpgradeManager.Instance.GetHeroNickName(User.Me.CurHero.HeroType, 2 * upgradeLevel - 1);
            initialLimit.text = LocalData.Instance.UpgradeMaxLevelList[i].MaxLevel.ToString();
            currentLimit.text = LocalData.Instance.UpgradeMaxLevelList[upgradeLevel].MaxLevel.ToString();
            // The pet-slot row appears only up to level 2 and shows the level, then the level plus
            // one, so level 2 reads 2 → 3.
            if (upgradeLevel > 2)
            {
                label_petSlot.SetActive(false);
            }
            else
            {
                label_petSlot.SetActive(true);
                initialSlot.text = upgradeLevel.ToString();
                currentSlot.text = (upgradeLevel + 1).ToString();
            }

            // The current hero type's reward list must hold an entry whose Level equals
            // 2*upgradeLevel-1; only that entry's RewardSkill may be null.
            SkillInfo skillReward = UpgradeManager.Instance.HeroTypeRewardLabelDic[User.Me.CurHero.HeroType].Find((t) => t.Level == 2 * upgradeLevel - 1).RewardSkill;
            if (skillReward != null)
            {
                // With a skill row, the background grows from 605 to 730 and the head-frame row
                // moves down 144 units, from y 18 to y -126.
                label_unlockSkill.gameObject.SetActive(true);
                bg.height = 730;
                skillIcon.spriteName = SkillUIUtil.GetSkillIconSprite(skillReward);
                label_skillName.text = skillReward.LocalName;

                label_headFrame.transform.localPosition = new Vector3(-226, -126, 0);
            }
            else
            {
                label_unlockSkill.SetActive(false);
                bg.height = 605;
                label_headFrame.transform.localPosition = new Vector3(-226, 18, 0);
            }

            headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(upgradeLevel);
        }
    }
}
