/*
 * Drives one skill slot on the skill window. The slot shows one of three pages: a locked page, an
 * empty page with a select button, or the equipped skill with its icon, rank badge, title,
 * description and upgrade cost. SkillWindowUI calls SetLocked or SetSkillInfo for each slot, and
 * SetSkillInfo stores the skill that RefreshUI, UpgradeSkill and ChooseSkill then read. Clicking
 * the icon or the empty slot opens ChooseSkillPopup for this slot's slotId, and the upgrade button
 * spends honour through SkillInfo.LevelUp. A NewLogicManager event keeps the haveNew badge in step
 * with the skills listed as ready to level up.
 */
using System;
using IxdeZo.Data;
using IxdeZo.Skill;
using UnityEngine;

namespace IxdeZo.UI
{
	public class SelectedSkillUI : MonoBehaviour
	{
		#region UI COMPONENTS
		private GameObject page_locked;
		private GameObject page_unlocked;
		private GameObject page_empty;
		private GameObject page_equiped;

		private GameObject btn_skill;
		private GameObject btn_empty;
		private UILabel label_sTitle;
		private UILabel label_des;

		private GameObject btn_upgrade;
		private UILabel label_honour;
		private GameObject SkillRankIcon;
		#endregion

		/// <summary>
		/// Badge over the skill icon, shown only while the equipped skill is in
		/// NewLogicManager.SkillToLevelUp.
		/// </summary>
		private GameObject haveNew;


		/// <summary>
		/// Skill shown in this slot; null means the slot is unlocked but empty. SetLocked does not
		/// clear it.
		/// </summary>
		private SkillInfo thisSkillInfo;

		/// <summary>
		/// Slot number passed to ChooseSkillPopup; set per instance in the Inspector, since nothing
		/// here assigns it.
		/// </summary>
		[SerializeField]
		private int slotId;

		private void Awake()
		{
			// Must run before the listener lines below, because they read the button fields it
			// fills.
			LoadContent();

			UIEventListener.Get(btn_skill).onClick = ChooseSkill;
			UIEventListener.Get(btn_upgrade).onClick = UpgradeSkill;

			UIEventListener.Get(btn_empty).onClick = ChooseSkill;

			// Held for the component's lifetime; OnDestroy removes it so the singleton keeps no
			// handler pointing at a destroyed slot.
			Singleton<NewLogicManager>.Instance.NewLogicEvent += HandleNewLogicChange;
		}

		private void OnDestroy()
		{
			Singleton<NewLogicManager>.Instance.NewLogicEvent -= HandleNewLogicChange;
		}

		public void HandleNewLogicChange(string key)
		{
			// Other keys are ignored, since only skill changes affect this slot's badge.
			if (key == "NewSkillLogicDataChange")
			{
				RefreshNewLogic();
			}
		}

		private void RefreshNewLogic()
		{
			// Hidden first, so the badge turns off whenever any of the three conditions fails,
			// including an empty slot.
			haveNew.SetActive(false);

			if (Singleton<NewLogicManager>.Instance.HaveNewSkill && thisSkillInfo != null && Singleton<NewLogicManager>.Instance.SkillToLevelUp.Contains(thisSkillInfo))
			{
				haveNew.SetActive(true);
			}
		}

		private void LoadContent()
		{
			// The lookups follow the prefab layout: empty and equiped live under unlocked, and
			// haveNew lives under the skill icon, so hiding a parent page also hides them.
			page_locked         = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "locked").gameObject;
			page_unlocked       = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "unlocked").gameObject;

			page_empty          = FensaVel.UI.MMUIHelper.FindDeepChild(page_unlocked, "empty").gameObject;
			page_equiped        = FensaVel.UI.MMUIHelper.FindDeepChild(page_unlocked, "equiped").gameObject;

			btn_skill           = FensaVel.UI.MMUIHelper.FindDeepChild(page_equiped, "skillIcon").gameObject;
			label_sTitle        = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(page_equiped, "label_sTitle");
			label_des           = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(page_equiped, "label_des");

			btn_upgrade         = FensaVel.UI.MMUIHelper.FindDeepChild(page_equiped, "btn_upgrade").gameObject;
			label_honour        = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(page_equiped, "label_honour");

			btn_empty           = FensaVel.UI.MMUIHelper.FindDeepChild(page_empty, "btn_selectSkill").gameObject;
			haveNew             = FensaVel.UI.MMUIHelper.FindDeepChild(btn_skill, "haveNew").gameObject;

			SkillRankIcon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "SkillRankIcon").gameObject;
		}

		public void SetSkillInfo(SkillInfo sInfo)
		{
			thisSkillInfo = sInfo;
			page_locked.SetActive(false);
			page_unlocked.SetActive(true);

			// A null skill shows the select button; haveNew is switched off directly because
			// RefreshNewLogic is not called on this path.
			if (sInfo == null)
			{
				page_empty.SetActive(true);
				page_equiped.SetActive(false);
                haveNew.SetActive(false);
			}
			else
			{
				page_empty.SetActive(false);
				page_equiped.SetActive(true);

				RefreshUI();
				RefreshNewLogic();
			}
		}

		public void SetLocked()
		{
			page_locked.SetActive(true);
			page_unlocked.SetActive(false);
		}

		private void RefreshUI()
		{
			btn_skill.GetComponent<UISprite>().spriteName = SkillUIUtil.GetSkillIconSprite(thisSkillInfo);
			// The same sprite name is given to the button's normal state, so the icon stays the
			// same when the button changes state.
			btn_skill.GetComponent<UIButton>().normalSprite = SkillUIUtil.GetSkillIconSprite(thisSkillInfo);
			SkillRankIcon.GetComponent<UISprite>().spriteName = SkillUIUtil.GetSkillRankSprite(thisSkillInfo);
			label_sTitle.text   = FensaVel.UI.MMUIHelper.BuildString(thisSkillInfo.LocalName,"  Lv",thisSkillInfo.CurrentLevel);
			label_des.text      = thisSkillInfo.LocalDes;
			// Shows the honour cost stored in SkillLevelUpDic for the current level; UpgradeSkill
			// checks against the same entry.
			label_honour.text   = Singleton<CommonData>.Instance.SkillLevelUpDic[(int)thisSkillInfo.CurrentLevel].ToString();
		}

		private void UpgradeSkill(GameObject button)
		{
			// The checks run in order: enough current honour, then the hero-level cap. Either
			// failure shows a message and leaves the skill unchanged.
			if (User.Me.CurHero.CurrentHonour < Singleton<CommonData>.Instance.SkillLevelUpDic[ (int)thisSkillInfo.CurrentLevel ])
			{
				MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_52"));
				return;
			}

			if (thisSkillInfo.IsOverHeroLevel)
			{
				MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_653"));
				return;
			}

			thisSkillInfo.LevelUp();
			// Only redraws sprites and labels; the haveNew badge is not rechecked here.
			RefreshUI();
		}

		private void ChooseSkill(GameObject button)
		{
            // An equipped skill can't be swapped while its cooldown, read from the role's
            // RoleSkillData with the same skill id, is still running. An empty slot skips this
            // check.
            if (thisSkillInfo != null)
            {
                RoleSkillData rsData = RoleDataManager.Me.Skills.Find(delegate(RoleSkillData skillData){ return skillData.SkillBaseData.SkillID == thisSkillInfo.Id; });
                if (rsData.SkillCDRemain > 0)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_654"));
                    return;
                }
            }

            // Swapping is also refused while StageShell reports a boss fight.
            if (IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.FightAnyBoss == true)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_655"));
                return;
            }


			// The popup receives this slot's id under the key SlotId.
			FensaVel.UI.MMUIManager.Instance.OpenWindow("ChooseSkillPopup", FensaVel.UI.MMUIHelper.Hash("SlotId", slotId));
		}
	}
}
