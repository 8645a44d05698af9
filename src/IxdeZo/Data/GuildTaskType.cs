// What a guild task counts, parsed by name from its config row.
namespace IxdeZo.Data
{
    public enum GuildTaskType
    {
        KillMonster,
        ChallengeGuildBoss,
        Donate,
        GeniusSend,
        TeamSecret,
        FastFight,
        Melten
    }
}
