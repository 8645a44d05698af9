// A member's rank inside a guild, parsed by name from the server.
namespace IxdeZo.Data
{
    public enum GuildAuthor
    {
        Member,
        ViceLeader,
        Leader,
        President
    }
}
