// The kinds of buff a role can carry.
namespace IxdeZo.Role
{
    public enum RoleBuffEffect
    {
        PVPExtraHP
    }
}
