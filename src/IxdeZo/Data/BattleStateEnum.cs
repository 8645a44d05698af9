// The guild war phases, parsed by name from the server's "currentState".
namespace IxdeZo.Data
{
    public enum BattleStateEnum
    {
        Enlisting,
        Matching,
        Preparing,
        Fighting,
        Resting,
        WaitingNext
    }
}
