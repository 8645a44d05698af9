/*
 * Serializable daily counters for remaining stage rushes, dungeon stage rushes and PvpTime.
 */
namespace IxdeZo.Data
{
    [System.Serializable]
    public class DailyCommonData
    {
        public DailyCommonData()
        {
            
        }

        public int LeftStageRushTime;
        public int LeftDungeonStageRushTime;

        public int PvpTime;
    }
}
