/*
 * Shows a reborn result popup. It takes the reward passed in the open hashtable, fills its labels
 * from the upgrade manager and the current hero, and plays a sound. LoadContent caches the child
 * widgets that OnWindowOpen and RefreshUI later write to, so it must run before the window opens.
 */
using IxdeZo.Data;
using FensaVel.UI;
using System.Collections;
using UnityEngine;

namespace IxdeZo.UI
{
    public class RebornPopup : MMUIBaseWindow
    {
        UITexture bg;
        UILabel Occupation;

        GameObject label_petSlot;
        UILabel initialSlot;
        UILabel currentSlot;

        GameObject label_unlockGenius;
        RewardGeniusItemUI GeniusIcon;

        int rebornLevel;
        CommonRewardData GeniusReward;

        public AudioSource Sound;

        public override void LoadContent()
        {
            bg = MMUIHelper.FindDeepChild<UITexture>(gameObject, "bg");
            Occupation = MMUIHelper.FindDeepChild<UILabel>(gameObject, "Occupation");

            label_petSlot = (MMUIHelper.FindDeepChild(gameObject, "label_petSlot").gameObject);
            initialSlot = MMUIHelper.FindDeepChild<UILabel>(gameObject, "initialSlot");
            currentSlot = MMUIHelper.FindDeepChild<UILabel>(gameObject, "currentSlot");

            label_unlockGenius = (MMUIHelper.FindDeepChild(gameObject, "label_unlockGenius").gameObject);
            GeniusIcon = MMUIHelper.FindDeepChild<RewardGeniusItemUI>(gameObject, "GeniusIcon");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Without a "Reward" key, GeniusReward keeps whatever the previous open set, or null
            // on the first open.
            if (hash.ContainsKey("Reward"))
            {
                GeniusReward = hash["Reward"] as CommonRewardData;
            }

            RefreshUI();
            // The OnReborn flag is cleared and saved once the popup has been shown, so later reads
            // of the flag, including after a reload, see false.
            if (UpgradeManager.Instance.OnReborn)
            {
                UpgradeManager.Instance.OnReborn = false;
                UpgradeManager.Instance.Save();
            }

            Sound.Play();
        }

        void RefreshUI()
        {
            rebornLevel = (int)(UpgradeManager.Instance.ReBornLevel);
            Occupation.text = UpgradeManager.Instance.GetHeroNickName(User.Me.CurHero.HeroType, (int)UpgradeManager.Instance.TargetLevel);
            // These are fixed layout values: every open resets the background height, shows the
            // pet-slot row and places the genius row at the same spot.
            bg.height = 605;
            label_petSlot.SetActive(true);
            label_unlockGenius.transform.localPosition = new Vector3(-226, 18, 0);

            // The slot row shows one fewer before than after: with 3 genius slots unlocked it
            // reads 2 → 3.
            int unlockNum = User.Me.CurHero.UnlockedGeniusNum;
            currentSlot.text = unlockNum.ToString();
            initialSlot.text = (unlockNum - 1).ToString();

            GeniusIcon.SetThisRewardInfo(GeniusReward);
        }

    }
}
