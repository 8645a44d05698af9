// One row of the PVP damage leaderboard.
namespace IxdeZo.Data
{
    /// <summary>
    /// Plain holder for one leaderboard row; the constructor stores the four values as given and
    /// checks none of them.
    /// </summary>
    public class PvpDamageAccountInfo
    {
        public string HeroUUID;
        public string Name;
        public int Rank;
        public int Damage;

        public PvpDamageAccountInfo(string uuid, string name, int rank, int damage)
        {
            HeroUUID = uuid;
            Name = name;
            Rank = rank;
            Damage = damage;
        }
    }
}
