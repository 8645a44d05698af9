using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's common values, saved locally as _CommonSaveData and sent as heroCommonData.
    /// </summary>
    [Serializable]
    public class HeroCommonSaveData
    {
        public int BagCapacity;
        public int CurMaxStage;
        public int CurLevel;
        public float CurExp;
        public float Gold;
        public int FriendCoin;
        public int MeltValue;
        public int CurrentHonour;
        public int TotalHonour;
        public int Diamond;
        public List<int> StageChestGetData;
        public int LeftAttribute;
    }
}
