// The two guilds facing each other in a guild war and their scores.
namespace IxdeZo.Data
{
    public class BattleBrief
    {
        public int EnemyGuildIconID;
        public int OurGuildIconID;
        public string EnemyGuildName;
        public string OurGuildName;
        public int EnemyDistrict;
        public int OurDistrict;
        public int EnemyGuardRemain;
        public int OurGuardRemain;
        public int EnemyScore;
        public int OurScore;
    }
}
