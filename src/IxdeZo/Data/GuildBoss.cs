/*
 * Holds a guild boss level's table row and a runtime wrapper around it. GuildBossInfo copies the
 * row into read-only properties, stores the prize amounts as ObscuredInt, and splits the fashion
 * string into a map of fashion slots. GetGuildBoss then builds a battle monster from the boss id,
 * skill and level.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// Raw row as it comes from the table data; each field maps one-to-one onto GuildBossInfo.
    /// </summary>
    [Serializable]
    public class GuildBossData
    {
        public int LevelID;
        public int BOSSID;
        public int BOSSLevel;
        public string PrizeType1;
        public int PrizeValue1;
        public int PrizeID1;
        public string PrizeType2;
        public int PrizeValue2;
        public int PrizeID2;
        public string PrizeType3;
        public int PrizeValue3;
        public int PrizeID3;
        public string FashionData;
        public int UltraID;
    }

    [LuaCallCSharp(XLua.GenFlag.No)]
    [Hotfix(XLua.HotfixFlag.Stateless)]
    public class GuildBossInfo
    {
        public Dictionary<FashionPos, int> FashionData;

        public GuildBossInfo(GuildBossData data)
        {
            FashionData = new Dictionary<FashionPos, int>();
            LevelID = data.LevelID;
            BOSSLevel = data.BOSSLevel;
            BOSSID = data.BOSSID;
            PrizeID1 = data.PrizeID1;
            PrizeType1 = data.PrizeType1;
            PrizeValue1 = data.PrizeValue1;
            PrizeID2 = data.PrizeID2;
            PrizeType2 = data.PrizeType2;
            PrizeValue2 = data.PrizeValue2;
            PrizeID3 = data.PrizeID3;
            PrizeType3 = data.PrizeType3;
            PrizeValue3 = data.PrizeValue3;
            UltraID = data.UltraID;
            // FashionData is a '#'-separated list of integers, e.g. "12#0#7" maps slots 1, 2 and
            // 3; any part that isn't numeric, including an empty one, makes int.Parse throw.
            string[] strs = data.FashionData.Split('#');
            for (int i = 0; i < strs.Length; i++)
            {
                // Slot numbers start at 1, so the enum values must line up with the order of the
                // parts.
                FashionData.Add((FashionPos) (i + 1), int.Parse(strs[i]));
            }
        }

        public int LevelID { get; private set; }

        public int BOSSID { get; private set; }

        public int BOSSLevel { get; private set; }

        public string PrizeType1 { get; private set; }
        public ObscuredInt PrizeValue1 { get; private set; }
        public int PrizeID1 { get; private set; }

        public string PrizeType2 { get; private set; }
        public ObscuredInt PrizeValue2 { get; private set; }
        public int PrizeID2 { get; private set; }

        public string PrizeType3 { get; private set; }
        public ObscuredInt PrizeValue3 { get; private set; }
        public int PrizeID3 { get; private set; }

        /// <summary>
        /// 精英技能
        /// </summary>
        public int UltraID { get; private set; }

        /// <summary>
        /// Needs a monster whose ID equals BOSSID in MonsterManager's list; the result is scaled to
        /// 2, given the UltraID skill and set to BOSSLevel, in that order.
        /// </summary>
        public MonsterInfo GetGuildBoss()
        {
            MonsterInfo info = Singleton<MonsterManager>.Instance.MonsterList.Find(m => m.ID == BOSSID).GetCopy();
            info.SetBossScale(2);
            info.AddMSkill(UltraID);
            info.SetLevel(BOSSLevel);
            return info;
        }
    }
}
