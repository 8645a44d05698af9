// The server's state of the world boss now: which boss, and its HP left out of its total.
using LitJson;

namespace IxdeZo.Data
{
    public class WorldBossSimpleData
    {
        public int BossID;
        public long HPRemain;
        public long totalHP;

        public WorldBossSimpleData(JsonData data)
        {
            BossID = int.Parse(data["BossID"].ToString());
            HPRemain = long.Parse(data["HPRemain"].ToString());
            totalHP = long.Parse(data["TotalHP"].ToString());
        }
    }
}
