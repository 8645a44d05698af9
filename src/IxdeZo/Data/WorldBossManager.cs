namespace IxdeZo.Data
{
    #region

    using System;
    using CodeStage.AntiCheat.ObscuredTypes;
    using IxdeZo.Utils;
    using UnityEngine;
    using XLua;

    #endregion

    #region OnePage

    /// <summary>
    /// Row of world boss level data; field names match the WorldBossInfo properties copied from it.
    /// </summary>
    [Serializable]
    public class WorldBossData
    {
        #region Fields

        public int LevelID;
        public int BossIDInAllList;
        public int BossLevel;
        public string PrizeType1;
        public int PrizeValue1;
        public int PrizeID1;
        public string PrizeType2;
        public int PrizeValue2;
        public int PrizeID2;
        public int UltraID;
        #endregion //Fields
    }

    #endregion //OnePage

    #region OnePage

    [LuaCallCSharp]
    [Hotfix]
    public class WorldBossInfo : MonoBehaviour
    {
        /// <summary>
        /// Copies every field from the data row; the prize values are stored as ObscuredInt so they
        /// are not held in memory as plain ints.
        /// </summary>
        public WorldBossInfo(WorldBossData data)
        {
            LevelID = data.LevelID;
            BossLevel = data.BossLevel;
            BossIDInAllList = data.BossIDInAllList;

            PrizeID1 = data.PrizeID1;
            PrizeType1 = data.PrizeType1;
            PrizeValue1 = data.PrizeValue1;

            PrizeID2 = data.PrizeID2;
            PrizeType2 = data.PrizeType2;
            PrizeValue2 = data.PrizeValue2;
            UltraID = data.UltraID;
        }

        #region Properties

        public int LevelID { get; private set; }

        public int BossIDInAllList { get; private set; }

        public int BossLevel { get; private set; }

        public string PrizeType1 { get; private set; }

        public ObscuredInt PrizeValue1 { get; private set; }

        public int PrizeID1 { get; private set; }

        public string PrizeType2 { get; private set; }

        public ObscuredInt PrizeValue2 { get; private set; }
        public int PrizeID2 { get; private set; }

        public int UltraID { get; private set; }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Find returns null when no monster has BossIDInAllList as its ID, and GetCopy then
        /// throws; the copy keeps the shared list entry unchanged by the scale and level set next.
        /// </summary>
        public MonsterInfo GetWorldBoss()
        {
            MonsterInfo _boss =
                Singleton<MonsterManager>.Instance.MonsterList.Find(m => (m.ID == BossIDInAllList)).GetCopy();
            _boss.SetBossScale(1.0f);
            _boss.SetLevel(BossLevel);
            return _boss;
        }
        #endregion //Methods
    }

    #endregion //OnePage
}
