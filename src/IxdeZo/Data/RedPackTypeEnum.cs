// The size of a red pack, parsed by name and sent to the server by name.
namespace IxdeZo.Data
{
    public enum RedPackTypeEnum
    {
        small,
        middle,
        large
    }
}
