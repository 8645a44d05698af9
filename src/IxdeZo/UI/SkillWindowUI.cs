/*
 * Runs the skill window: three SelectedSkillUI slots, the hero's current honour, and buttons for
 * going back, unlocking skills and getting honour. LoadContent finds the widgets, OnInitialize
 * binds the buttons and subscribes to NewLogicManager, and each OnWindowOpen refills the slots,
 * the honour label and the unlock badge. While listening, Data messages keep the window current:
 * equip and gain events refill the slots, and honour events redraw the label. OnDestroy drops the
 * NewLogicManager subscription that OnInitialize made.
 */
using System;
using System.Collections;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class SkillWindowUI : FensaVel.UI.MMUIBaseWindow
    {
        #region UI COMPONENTS
        private GameObject btn_back;
        private GameObject btn_unlockSkill;

        private SelectedSkillUI selectedSkill1;
        private SelectedSkillUI selectedSkill2;
        private SelectedSkillUI selectedSkill3;

        private UILabel label_curHonour;
        private GameObject btn_addHonour;

        /// <summary>
        /// Badge on the unlock button, shown while NewLogicManager lists skills waiting to be
        /// unlocked.
        /// </summary>
        private GameObject haveNew;
        #endregion

        public SkillWindowUI()
        {

        }

        public void HandleNewLogicChange(string key)
        {
            if (key == "NewSkillLogicDataChange")
            {
                RefreshNewLogic();
            }
        }

        private void RefreshNewLogic()
        {
            // Reset to hidden first, so the badge clears once HaveNewSkill is false or
            // SkillToUnlock is empty.
            haveNew.SetActive(false);

            if (Singleton<NewLogicManager>.Instance.HaveNewSkill && Singleton<NewLogicManager>.Instance.SkillToUnlock.Count > 0)
            {
                haveNew.SetActive(true);
            }

        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Children are searched under their panels (bottomBtn, skillPanel, honourBg). haveNew
            // is looked up under the unlock button, so that lookup must come after btn_unlockSkill
            // is set.
            GameObject bottomBtn = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "bottomBtn").gameObject;

            btn_back        = FensaVel.UI.MMUIHelper.FindDeepChild(bottomBtn, "btn_back").gameObject;
            btn_unlockSkill    = FensaVel.UI.MMUIHelper.FindDeepChild(bottomBtn, "btn_unlock").gameObject;

            GameObject selectedSkillPanel   = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "skillPanel").gameObject;

            selectedSkill1                  = FensaVel.UI.MMUIHelper.FindDeepChild<SelectedSkillUI>(selectedSkillPanel, "skill1");
            selectedSkill2                  = FensaVel.UI.MMUIHelper.FindDeepChild<SelectedSkillUI>(selectedSkillPanel, "skill2");
            selectedSkill3                  = FensaVel.UI.MMUIHelper.FindDeepChild<SelectedSkillUI>(selectedSkillPanel, "skill3");

            GameObject honourBg             = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "honourBg").gameObject;
            label_curHonour                 = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(honourBg, "label_honour");
            btn_addHonour      = FensaVel.UI.MMUIHelper.FindDeepChild(honourBg, "btn_honour").gameObject;

            haveNew      = FensaVel.UI.MMUIHelper.FindDeepChild(btn_unlockSkill, "haveNew").gameObject;

        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            // Paired with the removal in OnDestroy.
            Singleton<IxdeZo.Data.NewLogicManager>.Instance.NewLogicEvent += HandleNewLogicChange;

            // Back closes this window and returns to HeroDetailWindow.
            UIEventListener.Get(btn_back).onClick = (GameObject a) =>
            {
                FensaVel.UI.MMUIManager.Instance.CloseWindow("SkillWindow");
                FensaVel.UI.MMUIManager.Instance.OpenWindow("HeroDetailWindow");
            };

            UIEventListener.Get(btn_unlockSkill).onClick = (GameObject a) =>
            {
                FensaVel.UI.MMUIManager.Instance.OpenWindow("UnlockSkillPopup");
            };

            UIEventListener.Get(btn_addHonour).onClick = (GameObject btn)=>
            {
                FensaVel.UI.MMUIManager.Instance.OpenWindow("HonourTipsPopup");
            };
        }

        public override void InitEventListener()
        {
            base.InitEventListener();
            MessageManager.Instance.AddListener(EventHandler, "Data");
        }

        public override void RemoveEventListener()
        {
            base.RemoveEventListener();
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
        }

        public override void OnWindowOpen(Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Slots are refilled on every open, because the message handler below skips slot
            // updates while the window is inactive.
            SetSelectSkillInfo();
            RefreshWindowUI();

            RefreshNewLogic();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Singleton<IxdeZo.Data.NewLogicManager>.Instance.NewLogicEvent -= HandleNewLogicChange;
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // Slot refreshes run only while the window is active; an inactive window catches up in
            // OnWindowOpen.
            if (key == "EquipSkill" && gameObject.activeSelf)
            {
                SetSelectSkillInfo();
            }

            if (key == "GainSkill" && gameObject.activeSelf)
            {
                SetSelectSkillInfo();
            }

            // Honour changes redraw the label even when the window is inactive.
            if (key == "CurrentHonourChange" || key == "TotalHonourChange")
            {
                RefreshWindowUI();
            }

        }

        public void SetSelectSkillInfo()
        {
            // SkillSlotInfo is indexed from 1, matching slots 1 to 3. Any count other than 1 or 2,
            // including 0, takes the last branch and fills all three slots.
            if (User.Me.CurHero.UnlockedSkillSlotNum == 1)
            {
                // SetSkillInfo accepts a null entry and shows that slot as empty.
                selectedSkill1.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[1]);
                selectedSkill2.SetLocked();
                selectedSkill3.SetLocked();
            }
            else if (User.Me.CurHero.UnlockedSkillSlotNum == 2)
            {
                selectedSkill1.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[1]);
                selectedSkill2.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[2]);
                selectedSkill3.SetLocked();

            }
            else
            {
                selectedSkill1.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[1]);
                selectedSkill2.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[2]);
                selectedSkill3.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[3]);
            }
        }

        public void RefreshWindowUI()
        {
            // Shows CurrentHonour, the value SelectedSkillUI.UpgradeSkill compares with the
            // level-up cost; the unlock list shows TotalHonour instead.
            label_curHonour.text = User.Me.CurHero.CurrentHonour.ToString();
        }
    }
}
