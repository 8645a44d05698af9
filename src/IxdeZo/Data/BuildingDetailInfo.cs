// One building of the guild war map (ids 1-5 ours, 6-10 the enemy's) with the guards placed in it.
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class BuildingDetailInfo
    {
        public BuildingTypeEnum BuildingType;
        public int BuildingID;
        public List<GuardPlayerInfo> GuardInfoList;

        public BuildingDetailInfo(BuildingTypeEnum type, int id, List<GuardPlayerInfo> guards)
        {
            BuildingType = type;
            BuildingID = id;
            GuardInfoList = guards ?? new List<GuardPlayerInfo>();
        }

        /// <summary>
        /// An empty building: the int is the number of guards, and no guard data comes with it.
        /// </summary>
        public BuildingDetailInfo(BuildingTypeEnum type, int id, int guardNum)
            : this(type, id, new List<GuardPlayerInfo>())
        {
        }

        /// <summary>
        /// A building falls once every guard in it has been defeated.
        /// </summary>
        public bool IsBuildDestroyed
        {
            get
            {
                return GuardInfoList.TrueForAll(g => g.IsDefeated);
            }
        }
    }
}
