// The visual effect played with a buff.
namespace IxdeZo.Role
{
    public enum RoleBehaviourFxEnum
    {
        None
    }
}
