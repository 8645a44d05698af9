using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The refine tables: the attributes per position and level (one table per hero class), the
    /// gold cost per level and the rank-ups.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class EquipRefineManager : Singleton<EquipRefineManager>
    {
        Dictionary<HeroType, List<RefineAttriData>> refineTables = new Dictionary<HeroType, List<RefineAttriData>>();

        /// <summary>
        /// The gold refining costs from each level to the next.
        /// </summary>
        public Dictionary<int, int> RefineGoldCostDic = new Dictionary<int, int>();
        /// <summary>
        /// Each rank's cost and bonus, by rank (from 1).
        /// </summary>
        public Dictionary<int, RefineRankUpInfo> RefineRankUpDic = new Dictionary<int, RefineRankUpInfo>();
        /// <summary>
        /// The refine table of the current hero's class.
        /// </summary>
        public List<RefineAttriData> CurRefineTable = new List<RefineAttriData>();

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData" })]
        public override void InitLocalData()
        {
            LocalData data = LocalData.Instance;
            refineTables.Clear();
            refineTables.Add(HeroType.Warrior, data.WarriorRefineData);
            refineTables.Add(HeroType.Knight, data.KnightRefineData);
            refineTables.Add(HeroType.Archer, data.ArcherRefineData);
            refineTables.Add(HeroType.Mage, data.MageRefineData);

            RefineGoldCostDic.Clear();
            data.RefineGoldCostDataList.ForEach(delegate (RefineGoldCostData cost) { RefineGoldCostDic[cost.Level] = cost.GoldCost; });

            RefineRankUpDic.Clear();
            data.RefineRankUpCostDataList.ForEach(delegate (RefineRankUpCostData rank) { RefineRankUpDic[rank.Rank] = new RefineRankUpInfo(rank); });
        }

        public void SetRefineTableToUseBasedOnCurHero(HeroType type)
        {
            CurRefineTable = GetRefineTable(type);
        }

        public List<RefineAttriData> GetRefineTable(HeroType type)
        {
            List<RefineAttriData> table;
            return refineTables.TryGetValue(type, out table) ? table : new List<RefineAttriData>();
        }

        /// <summary>
        /// The gold from level to level + 1 (0 when the table has no such step).
        /// </summary>
        public int GetGoldCost(int level)
        {
            int cost;
            return RefineGoldCostDic.TryGetValue(level, out cost) ? cost : 0;
        }
    }
}
