// A skill button of the fight window: shows an equipped skill and its cooldown, and casts it on click.
using IxdeZo.Data;
using IxdeZo.Skill;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.UI
{
    public class BtnSkillUI : MonoBehaviour
    {
        private UISprite skillIcon;
        private UISprite cdMask;
        private UILabel label_cd;

        private SkillInfo thisSkillInfo;

        /// <summary>
        /// The icon is the button's own sprite; the cooldown mask and its label are optional
        /// children.
        /// </summary>
        private void Awake()
        {
            skillIcon = GetComponent<UISprite>();
            cdMask = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(gameObject, "cdMask");
            label_cd = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_cd");
            UIEventListener.Get(gameObject).onClick = UseSkill;
        }

        /// <summary>
        /// A null skill leaves the slot empty: no icon, and a click does nothing.
        /// </summary>
        public void SetSkillInfo(SkillInfo info)
        {
            thisSkillInfo = info;
            if (skillIcon != null)
            {
                skillIcon.spriteName = info == null ? string.Empty : SkillUIUtil.GetSkillIconSprite(info);
            }
            RefreshCD();
        }

        /// <summary>
        /// The hero's fighting copy of this skill, which carries the cooldown.
        /// </summary>
        private RoleSkillData GetRoleSkill()
        {
            if (thisSkillInfo == null || RoleDataManager.Me == null)
            {
                return null;
            }
            return RoleDataManager.Me.Skills.Find(s => s.SkillBaseData.SkillID == thisSkillInfo.SkillID);
        }

        private void UseSkill(GameObject go)
        {
            RoleSkillData skill = GetRoleSkill();
            if (skill == null || !skill.IsReady)
            {
                return;
            }
            IxdeZo.Utils.Singleton<StageShell>.Instance.UseHeroSkill(skill);
            RefreshCD();
        }

        private void Update()
        {
            RefreshCD();
        }

        /// <summary>
        /// The mask covers the share of the cooldown left; the label shows the whole seconds left.
        /// </summary>
        private void RefreshCD()
        {
            RoleSkillData skill = GetRoleSkill();
            float remain = skill == null ? 0f : Mathf.Max(0f, skill.SkillCDRemain);
            float cd = skill == null ? 0f : skill.SkillBaseData.SkillCD;
            if (cdMask != null)
            {
                cdMask.fillAmount = cd > 0f ? remain / cd : 0f;
            }
            if (label_cd != null)
            {
                label_cd.text = remain > 0f ? Mathf.CeilToInt(remain).ToString() : string.Empty;
            }
        }
    }
}
