// One level of a dungeon: where it unlocks, its boss, its clear rewards and the items it can drop.
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class DungeonInfo
    {
        public DungeonInfo(DungeonData data)
        {
            DungeonId = data.DungeonId;
            LevelId = data.LevelId;
            UnlockStageId = data.UnlockStageId;
            NameTag = data.NameTag;
            BossId = data.BossId;
            BossLevel = data.BossLevel;
            ClearExp = data.ClearExp;
            ClearGold = data.ClearGold;

            // The dungeon's own items (those whose FromDungeonId names it) drop with the level's
            // chance, a fraction 0..1.
            ItemDropChanceDic = new Dictionary<ItemInfo, float>();
            foreach (ItemInfo item in Singleton<ItemManager>.Instance.AllItemDic.Values)
            {
                if (item.FromDungeonId == DungeonId)
                {
                    ItemDropChanceDic.Add(item, data.ItemDropChance);
                }
            }
        }

        public int DungeonId { get; private set; }
        public int LevelId { get; private set; }
        /// <summary>
        /// The hero's highest stage must be beyond this one.
        /// </summary>
        public int UnlockStageId { get; private set; }
        public string NameTag { get; private set; }
        public int BossId { get; private set; }
        public int BossLevel { get; private set; }
        public int ClearExp { get; private set; }
        public int ClearGold { get; private set; }
        public Dictionary<ItemInfo, float> ItemDropChanceDic { get; private set; }

        public string LocalName
        {
            get { return LocalizationHelper.FormatString(NameTag); }
        }

        /// <summary>
        /// A copy of the level's boss at the level's boss level, so the shared monster entry is
        /// left alone.
        /// </summary>
        public MonsterInfo GetDungeonBoss()
        {
            MonsterInfo boss = Singleton<MonsterManager>.Instance.MonsterList.Find(m => m.ID == BossId).GetCopy();
            boss.SetLevel(BossLevel);
            boss.SetBossScale();
            return boss;
        }
    }
}
