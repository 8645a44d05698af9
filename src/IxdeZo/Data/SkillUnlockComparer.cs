using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Orders skills by when they can be unlocked: the upgrade level they need, then the honour
    /// they need, then their id.
    /// </summary>
    public class SkillUnlockComparer : IComparer<SkillInfo>
    {
        public int Compare(SkillInfo x, SkillInfo y)
        {
            int result = x.NeedUpgradeLevel.CompareTo(y.NeedUpgradeLevel);
            if (result != 0)
            {
                return result;
            }
            result = x.UnlockHonourNum.CompareTo(y.UnlockHonourNum);
            if (result != 0)
            {
                return result;
            }
            return x.Id.CompareTo(y.Id);
        }
    }
}
