using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// The genius (talent) catalogue and its quality tables: fight power per level, upgrade costs
    /// and max levels.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class GeniusManager : Singleton<GeniusManager>
    {
        /// <summary>
        /// Every genius of the GeniusData table, in table order (templates: copy before changing).
        /// </summary>
        public List<GeniusInfo> AllGeniusList = new List<GeniusInfo>();
        /// <summary>
        /// Fight power per level, by quality level.
        /// </summary>
        public Dictionary<int, int> GeniusFightPowerDic = new Dictionary<int, int>();
        /// <summary>
        /// Fragment cost per level step, by quality level then level.
        /// </summary>
        Dictionary<int, Dictionary<int, int>> upgradeNumDic = new Dictionary<int, Dictionary<int, int>>();

        [SingletonData("Init")]
        public override void InitLocalData()
        {
            AllGeniusList.Clear();
            LocalData.Instance.GeniusDataList.ForEach(delegate (GeniusData geData)
            {
                AllGeniusList.Add(new GeniusInfo(geData));
            });

            GeniusFightPowerDic.Clear();
            LocalData.Instance.GeniusPowerList.ForEach(delegate (GeniusPowerData gpData)
            {
                GeniusFightPowerDic[gpData.QualityLevel] = gpData.Value;
            });

            upgradeNumDic.Clear();
            LocalData.Instance.GeniusUpgradeDataList.ForEach(delegate (GeniusUpgradeData guData)
            {
                if (!upgradeNumDic.ContainsKey(guData.QualityLevel))
                {
                    upgradeNumDic.Add(guData.QualityLevel, new Dictionary<int, int>());
                }
                upgradeNumDic[guData.QualityLevel][guData.Level] = guData.Num;
            });
        }

        public GeniusInfo GetGeniusInfoById(int id)
        {
            return AllGeniusList.Find(g => g.Id == id);
        }

        /// <summary>
        /// The highest level a genius of the quality reaches: one above its last upgrade step.
        /// </summary>
        public int GetGeniusMaxLevel(int qualityLevel)
        {
            Dictionary<int, int> steps;
            if (!upgradeNumDic.TryGetValue(qualityLevel, out steps) || steps.Count == 0)
            {
                return 0;
            }
            int max = 0;
            foreach (int level in steps.Keys)
            {
                max = Math.Max(max, level + 1);
            }
            return max;
        }

        /// <summary>
        /// The fragments needed to go from level to level + 1 (0 when the table has no such step).
        /// </summary>
        public int GetGeniusUpgradeNum(int qualityLevel, int level)
        {
            Dictionary<int, int> steps;
            int num;
            if (upgradeNumDic.TryGetValue(qualityLevel, out steps) && steps.TryGetValue(level, out num))
            {
                return num;
            }
            return 0;
        }

        /// <summary>
        /// The fight power of the geniuses the current hero has equipped.
        /// </summary>
        public int GetCurrentGeniusFightPower()
        {
            int power = 0;
            foreach (GeniusInfo geInfo in User.Me.CurHero.GeniusList)
            {
                if (geInfo.IsEquiped)
                {
                    power += (int)geInfo.GeniusFightPower;
                }
            }
            return power;
        }

        /// <summary>
        /// A copy of a genius drawn by weight among those already met (FirstOccurStage reached).
        /// </summary>
        public GeniusInfo GetRandomGenius()
        {
            int maxStage = (int)Singleton<GameStatisticsData>.Instance.MaxStage;
            List<GeniusInfo> pool = AllGeniusList.FindAll(g => g.Weight > 0 && g.FirstOccurStage <= maxStage);
            if (pool.Count == 0)
            {
                pool = AllGeniusList.FindAll(g => g.Weight > 0);
            }
            if (pool.Count == 0)
            {
                return null;
            }
            int total = 0;
            pool.ForEach(delegate (GeniusInfo g) { total += g.Weight; });
            int roll = UnityEngine.Random.Range(0, total);
            foreach (GeniusInfo geInfo in pool)
            {
                if (roll < geInfo.Weight)
                {
                    return geInfo.GetCopy();
                }
                roll -= geInfo.Weight;
            }
            return pool[pool.Count - 1].GetCopy();
        }

        /// <summary>
        /// The genius task value: the total level of the current hero's geniuses.
        /// </summary>
        public int GetTaskData()
        {
            int total = 0;
            foreach (GeniusInfo geInfo in User.Me.CurHero.GeniusList)
            {
                total += (int)geInfo.CurrentLevel;
            }
            return total;
        }
    }
}
