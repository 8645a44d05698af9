// One hit on the stage: who dealt it, to whom, and how much damage (cast on "Stage"/"NewCombatLog").
using IxdeZo.Role;

namespace cilex
{
    public class CombatLog
    {
        public RoleCpt SourceRole;
        public RoleCpt TargetRole;
        public float DamageValue;

        public CombatLog(RoleCpt source, RoleCpt target, float damage)
        {
            SourceRole = source;
            TargetRole = target;
            DamageValue = damage;
        }
    }
}
