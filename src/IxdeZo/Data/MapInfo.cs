// The ten buildings of the guild war map: ours (O) and the enemy's (E).
namespace IxdeZo.Data
{
    public class MapInfo
    {
        public BuildingDetailInfo OCampInfo;
        public BuildingDetailInfo OWatchTowerInfo;
        public BuildingDetailInfo OBarrackInfo;
        public BuildingDetailInfo OSmithyInfo;
        public BuildingDetailInfo OCastleInfo;
        public BuildingDetailInfo ECampInfo;
        public BuildingDetailInfo EWatchTowerInfo;
        public BuildingDetailInfo EBarrackInfo;
        public BuildingDetailInfo ESmithyInfo;
        public BuildingDetailInfo ECastleInfo;
    }
}
