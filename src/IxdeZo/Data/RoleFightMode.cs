/*
 * Two fight modes a role can have: melee or shooting.
 */
namespace IxdeZo.Data
{
    public enum RoleFightMode
    {
        Melee,
        Shoot
    }
}
