// The player's rights in the chat server, parsed by name: an ordinary player (the default) or an admin who may ban.
namespace IxdeZo.Data
{
    public enum ChatterAuthor
    {
        normal,
        admin
    }
}
