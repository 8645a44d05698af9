// One row of the activity power leaderboard.
namespace IxdeZo.Data
{
    public class ActivityPowerInfo
    {
        public string HeroUUID;
        public string Name;
        public int Rank;

        public ActivityPowerInfo(string uuid, string name, int rank)
        {
            HeroUUID = uuid;
            Name = name;
            Rank = rank;
        }
    }
}
