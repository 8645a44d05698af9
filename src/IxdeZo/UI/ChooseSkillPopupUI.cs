// First-commit code opens this popup (SelectedSkillUI, a skill slot of SkillWindow, with "SlotId") and no file held it:
// the hero's skills that sit in no slot, each a SkillItemUI row whose button equips its skill into that slot.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ChooseSkillPopupUI : MMUIBaseWindow
    {
        LoopScrollView skillLoopScrollView;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            skillLoopScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("ChooseSkillPopup");
            };
        }

        /// <summary>"SlotId" is the slot the chosen skill goes into.</summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            int slotId = (int)hash["SlotId"];
            List<LoopItemData> allSkillData = new List<LoopItemData>();
            foreach (SkillInfo skill in User.Me.CurHero.SkillList)
            {
                if (!skill.IsSelect)
                {
                    allSkillData.Add(new SkillItemUI.SkillItemUIData(skill));
                }
            }
            skillLoopScrollView.CommonInitOrReset(allSkillData, (LoopItemObject item, LoopItemData data) =>
            {
                item.widget.GetComponent<SkillItemUI>().SetSkillData((data as SkillItemUI.SkillItemUIData).SkillData, slotId);
            });
        }
    }
}
