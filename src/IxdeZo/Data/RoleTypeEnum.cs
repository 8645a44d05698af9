/*
 * Whether a role is a hero or a monster; RoleData exposes it as RoleType.
 */
namespace IxdeZo.Data
{
    public enum RoleTypeEnum
    {
        Hero,
        Monster
    }
}
