/*
 * Maps a SkillInfo to sprite names for its icon and its rank badge.
 */
using UnityEngine;

public class SkillUIUtil
{
    public SkillUIUtil()
    {

    }

    public static string GetSkillIconSprite(IxdeZo.Data.SkillInfo skill)
    {
        // skill有升级技能，优先显示原始技能的icon        
        if (skill.SkillRank > 1)
        {
            return skill.LastSkillId.ToString();
        }

        return skill.Id.ToString();
    }

    public static string GetSkillRankSprite(IxdeZo.Data.SkillInfo skill)
    {
        // Rank 1 or lower gets no badge; rank 3 gives biao_2.
        if (skill.SkillRank <= 1)
        {
            return string.Empty;
        }

        return "biao_" + (skill.SkillRank - 1).ToString();
    }
}
