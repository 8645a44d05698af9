/*
 * Holds one dungeon level's config values; DungeonInfo copies every field and gives ItemDropChance
 * to each item whose FromDungeonId equals DungeonId.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of one dungeon stage.
    /// </summary>
    [Serializable]
    public class DungeonData
    {
        public int DungeonId;
        public int LevelId;
        public int UnlockStageId;
        public string NameTag;
        public int BossId;
        public int BossLevel;
        public int ClearExp;
        public int ClearGold;
        public float ItemDropChance;
    }
}
