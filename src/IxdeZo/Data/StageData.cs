/*
 * Serializable config row of a normal stage, whose fields StageInfo copies one by one; the five
 * Drop fields become its per-colour EquipDropNumDic.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a normal stage: its monsters and boss, level, rewards and equipment drops per minute by colour.
    /// </summary>
    [Serializable]
    public class StageData
    {
        public int ID;
        public string Name;
        public string NameTag;
        public int SceneID;
        /// <summary>
        /// A wave draws its monster count from MinMonNum to MaxMonNum inclusive.
        /// </summary>
        public int MinMonNum;
        public int MaxMonNum;
        public int MonId1;
        /// <summary>
        /// Zero or less means every wave monster is MonId1; otherwise each is MonId2 with even
        /// odds.
        /// </summary>
        public int MonId2;
        public int BossId;
        public int MonLevel;
        public int EDropLevel;
        public int BossDropMetalNum;
        public int BossDropGeniusId;
        /// <summary>
        /// The boss drop comes up when Random.value falls below this, so 0.25 drops about once in
        /// four clears.
        /// </summary>
        public float BossDropGeniusChance;
        public int ExpPerMin;
        public int GoldPerMin;
        public string BossIconName;
        public float ClearGoldBonus;
        public float ClearExpBonus;
        public int RecomPower;
        public int DropRewardID1;
        public int DropRewardID2;
        public int DropRewardID3;
        public float DropWhite;
        public float DropGreen;
        public float DropBlue;
        public float DropPurple;
        public float DropGold;
    }
}
