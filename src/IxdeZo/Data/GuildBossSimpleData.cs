// The server's state of one guild boss: its HP left out of its total.
using LitJson;

namespace IxdeZo.Data
{
    public class GuildBossSimpleData
    {
        public int BossID;
        public long HPRemain;
        public long totalHP;

        public GuildBossSimpleData(JsonData data)
        {
            BossID = int.Parse(data["BossID"].ToString());
            HPRemain = long.Parse(data["HPRemain"].ToString());
            totalHP = long.Parse(data["TotalHP"].ToString());
        }

        public bool IsDefeated { get { return HPRemain <= 0; } }
    }
}
