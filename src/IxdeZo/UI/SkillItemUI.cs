/*
 * One row of the skill-choice list. It shows a skill's icon, rank badge, title and description,
 * and its choose button equips that skill into the slot it was given, then closes
 * ChooseSkillPopup. SkillItemUIData wraps a SkillInfo so the loop scroll view can hand it to the
 * row.
 */
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class SkillItemUI : MonoBehaviour
    {
        public class SkillItemUIData : FensaVel.UI.LoopItemData
        {
            public SkillInfo SkillData;
            public SkillItemUIData(SkillInfo sData)
            {
                this.SkillData = sData;
            }
        }
		#region UI COMPONENTS
		private UISprite skillIcon;
		private UILabel label_sTitle;
		private UILabel label_des;
		private GameObject btn_choose;
		private GameObject SkillRankIcon;
		#endregion

		private SkillInfo thisSkillInfo;
		private int slotId;

		private void Awake()
		{
			LoadContent();
		}

		private void LoadContent()
		{
			skillIcon      = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(gameObject, "skillIcon");
			label_sTitle   = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_sTitle");
			label_des      = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
			btn_choose     = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_choose").gameObject;
			SkillRankIcon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "SkillRankIcon").gameObject;
		}

		/// <summary>
		/// Called on every bind. Assigning onClick replaces any handler from an earlier bind, so a
		/// reused row only equips its current skill into its current slot.
		/// </summary>
		public void SetSkillData(SkillInfo sInfo, int sId)
		{
			thisSkillInfo = sInfo;
			slotId = sId;
			UIEventListener.Get(btn_choose).onClick = SelectThisSkill;

			RefreshUI();

		}

		private void RefreshUI()
		{
			skillIcon.spriteName = SkillUIUtil.GetSkillIconSprite(thisSkillInfo);
			SkillRankIcon.GetComponent<UISprite>().spriteName = SkillUIUtil.GetSkillRankSprite(thisSkillInfo);
			label_sTitle.text   = FensaVel.UI.MMUIHelper.BuildString(thisSkillInfo.LocalName,"  Lv",thisSkillInfo.CurrentLevel);
			label_des.text      = thisSkillInfo.LocalDes;

		}

		private void SelectThisSkill(GameObject button)
		{
			// Equips first, then shows a confirmation and closes the popup.
			User.Me.CurHero.EquipSkill(slotId, thisSkillInfo);

			MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_656"));

			FensaVel.UI.MMUIManager.Instance.CloseWindow("ChooseSkillPopup");
		}
	}
}
