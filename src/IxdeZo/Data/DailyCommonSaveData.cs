/*
 * Serializable record of counters: remaining stage, dungeon stage and PVP rush times, counts of
 * rush and PVP purchases, and counts of store refreshes, gold purchases, fast fights, builds, pet
 * draws and pet refreshes. All fields are plain ints that default to zero, with no logic.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace IxdeZo.Data
{
	[Serializable]
	public class DailyCommonSaveData
	{
        public int LeftStageRushTime;

        public int LeftDungeonStageRushTime;

        public int StageRushBuyTime_Num;

        public int DungeonStageRushBuyTime_Num;

        public int PvpBuyTimes_Num;

        public int LeftPvpRushTime;

        public int BlackStoreTimes_Num;
        
        public int BuildTime_Num;

        public int FastFightTime_Num;

        public int PurchaseGoldTime_Num;

        public int RefreshPetTime_num;
        
        public int PetDrawingOnceTimes;

        public int GuildTaskRefreshTimes;

        public int GuildStoreRefreshTime; // 公会商店刷新次数

        public int DressStoreRefreshTime; // 时装商店刷新次数

        public int WorldStoreRefreshTime; // 世界商店刷新次数

        public int BattleStoreRefreshTime; // 战斗材料商店刷新次数
    }
}
