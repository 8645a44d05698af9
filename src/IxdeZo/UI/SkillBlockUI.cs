/*
 * Shows a skill's icon, name and level: Awake takes the sprite from its own GameObject and finds
 * both labels among the children, and Init fills them, so level 3 reads "Lv3".
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
	public class SkillBlockUI : MonoBehaviour
	{
		private UISprite skillIcon;

		private UILabel skillNameLabel;

		private UILabel skillLevelLabel;


		private void Awake()
		{
			skillIcon = base.gameObject.GetComponent<UISprite>();
            skillNameLabel = MMUIHelper.FindDeepChild(base.gameObject, "skillName").GetComponent<UILabel>();
            skillLevelLabel = MMUIHelper.FindDeepChild(base.gameObject, "skillLevel").GetComponent<UILabel>();
		}

		public void Init(SkillInfo info)
		{
			skillIcon.spriteName = SkillUIUtil.GetSkillIconSprite(info);
			skillNameLabel.text = info.SkillName;
			skillLevelLabel.text = "Lv" + info.CurrentLevel;
		}
	}
}
