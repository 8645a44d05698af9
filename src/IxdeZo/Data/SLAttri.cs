/*
 * Names the twelve combat attributes; SLAttribute reads and writes its fields by these members
 * through its two switches.
 */
namespace IxdeZo.Data
{
    /// <summary>
    /// Second-level (combat) attributes.
    /// </summary>
    public enum SLAttri
    {
        HP,
        PhyAttack,
        MagAttack,
        Armour,
        MagicRes,
        Hit,
        Dodge,
        Critical,
        Tenacity,
        Arp,
        Mgp,
        AttackSpeed
    }
}
