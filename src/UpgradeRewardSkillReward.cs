/*
 * Shows one skill's icon, rank icon, name and description. Awake caches the child widgets, and
 * SetSkillInfo stores a skill and redraws them at once, so it must be called after Awake.
 */
using FensaVel.UI;
using UnityEngine;
using Data = IxdeZo.Data;

public class UpgradeRewardSkillReward : MonoBehaviour
{
    UISprite skillIcon;
    UILabel label_sTitle;
    UILabel label_des;
    UISprite SkillRankIcon;

    Data.SkillInfo thisSkillInfo;

    void Awake()
    {
        LoadContent();
    }

    void LoadContent()
    {
        skillIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "skillIcon");
        SkillRankIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "SkillRankIcon");

        label_sTitle = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_sTitle");
        label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
    }

    public void SetSkillInfo(Data.SkillInfo skill)
    {
        thisSkillInfo = skill;
        RefreshUI();
    }

    void RefreshUI()
    {
        // Both sprite names come from SkillUIUtil for the stored skill, which must not be null.
        skillIcon.spriteName = SkillUIUtil.GetSkillIconSprite(thisSkillInfo);
        SkillRankIcon.spriteName = SkillUIUtil.GetSkillRankSprite(thisSkillInfo);
        label_sTitle.text = thisSkillInfo.LocalName;
        label_des.text = thisSkillInfo.LocalDes;
    }
}
