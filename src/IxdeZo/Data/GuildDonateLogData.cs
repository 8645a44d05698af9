// One donation in the guild's log: who gave, and which tier (1 gold, 2 and 3 diamonds).
namespace IxdeZo.Data
{
    public class GuildDonateLogData
    {
        public int DonateLevel;
        public string Name;
    }
}
