// The direction a TimeCounter runs in.
namespace FensaVel.Helper
{
    public enum CounterTypeEnum
    {
        Down,
        Up
    }
}
