/*
 * Holds one talent's saved player state, matched by ID: its current level and its unlocked and
 * equipped flags.
 */
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GeniusSaveData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID;
        /// <summary>
        /// 当前天赋等级
        /// </summary>
        public int CurLevel;
        public bool IsUnlocked;
        public bool IsEquiped;
    }
}
