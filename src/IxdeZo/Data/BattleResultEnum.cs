// The outcome of the last guild war, parsed by name from the server's "result".
namespace IxdeZo.Data
{
    public enum BattleResultEnum
    {
        Success,
        Draw,
        Fail
    }
}
