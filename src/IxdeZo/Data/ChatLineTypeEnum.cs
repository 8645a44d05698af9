// What a chat line carries, parsed by name: plain text or a red pack.
namespace IxdeZo.Data
{
    public enum ChatLineTypeEnum
    {
        normal,
        redpack
    }
}
