using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// A normal stage: the monsters of a wave and the boss, their level, the clear bonuses, the
    /// boss's genius fragment drop and the equipment found per minute of play.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class StageInfo
    {
        public StageInfo(StageData data)
        {
            ID = data.ID;
            Name = data.Name;
            NameTag = data.NameTag;
            SceneID = data.SceneID;
            MinMonNum = data.MinMonNum;
            MaxMonNum = data.MaxMonNum;
            MonId1 = data.MonId1;
            MonId2 = data.MonId2;
            BossId = data.BossId;
            MonLevel = data.MonLevel;
            EDropLevel = data.EDropLevel;
            BossDropMetalNum = data.BossDropMetalNum;
            BossDropGeniusId = data.BossDropGeniusId;
            BossDropGeniusChance = data.BossDropGeniusChance;
            ExpPerMin = data.ExpPerMin;
            GoldPerMin = data.GoldPerMin;
            BossIconName = data.BossIconName ?? string.Empty;
            ClearGoldBonus = data.ClearGoldBonus;
            ClearExpBonus = data.ClearExpBonus;
            RecomPower = data.RecomPower;
            DropRewardID1 = data.DropRewardID1;
            DropRewardID2 = data.DropRewardID2;
            DropRewardID3 = data.DropRewardID3;
            EquipDropNumDic = new Dictionary<EquipColor, float>();
            EquipDropNumDic.Add(EquipColor.White, data.DropWhite);
            EquipDropNumDic.Add(EquipColor.Green, data.DropGreen);
            EquipDropNumDic.Add(EquipColor.Blue, data.DropBlue);
            EquipDropNumDic.Add(EquipColor.Purple, data.DropPurple);
            EquipDropNumDic.Add(EquipColor.Gold, data.DropGold);
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        public string NameTag;
        public int SceneID { get; private set; }
        public int MinMonNum { get; private set; }
        public int MaxMonNum { get; private set; }
        public int MonId1 { get; private set; }
        public int MonId2 { get; private set; }
        public int BossId { get; private set; }
        public int MonLevel { get; private set; }
        /// <summary>
        /// The quality level of the equipment found here.
        /// </summary>
        public int EDropLevel { get; private set; }
        /// <summary>
        /// How many fragments the boss's genius drop gives.
        /// </summary>
        public int BossDropMetalNum { get; private set; }
        public int BossDropGeniusId { get; private set; }
        public float BossDropGeniusChance { get; private set; }
        public int ExpPerMin { get; private set; }
        public int GoldPerMin { get; private set; }
        public string BossIconName { get; private set; }
        public float ClearGoldBonus { get; private set; }
        public float ClearExpBonus { get; private set; }
        public int RecomPower { get; private set; }
        public int DropRewardID1;
        public int DropRewardID2;
        public int DropRewardID3;
        /// <summary>
        /// Equipment found per minute of idle play, by colour.
        /// </summary>
        public Dictionary<EquipColor, float> EquipDropNumDic;

        public bool IsBossStage { get { return BossId > 0; } }

        public string LocalName { get { return LocalizationHelper.FormatString(NameTag); } }

        /// <summary>
        /// A wave: between MinMonNum and MaxMonNum copies of the stage's two monster kinds, at the
        /// stage's level.
        /// </summary>
        public List<MonsterInfo> GetSomeMonsters()
        {
            List<MonsterInfo> monsters = new List<MonsterInfo>();
            int count = UnityEngine.Random.Range(MinMonNum, MaxMonNum + 1);
            for (int i = 0; i < count; i++)
            {
                int id = (MonId2 > 0 && UnityEngine.Random.Range(0, 2) == 1) ? MonId2 : MonId1;
                MonsterInfo template = Singleton<MonsterManager>.Instance.MonsterList.Find(m => m.ID == id);
                if (template == null)
                {
                    continue;
                }
                MonsterInfo monster = template.GetCopy();
                monster.SetLevel(MonLevel);
                monsters.Add(monster);
            }
            return monsters;
        }

        /// <summary>
        /// The stage's boss at the stage's level (empty when the stage has none).
        /// </summary>
        public List<MonsterInfo> GetBoss()
        {
            List<MonsterInfo> bosses = new List<MonsterInfo>();
            MonsterInfo template = Singleton<MonsterManager>.Instance.MonsterList.Find(m => m.ID == BossId);
            if (template != null)
            {
                MonsterInfo boss = template.GetCopy();
                boss.SetLevel(MonLevel);
                bosses.Add(boss);
            }
            return bosses;
        }

        /// <summary>
        /// The genius whose fragments the boss drops, when the drop chance comes up (always with
        /// fragMax), or null.
        /// </summary>
        public GeniusInfo TryGetBossDropGeniusFrag(bool fragMax)
        {
            if (BossDropGeniusId <= 0)
            {
                return null;
            }
            if (!fragMax && UnityEngine.Random.value >= BossDropGeniusChance)
            {
                return null;
            }
            GeniusInfo genius = Singleton<GeniusManager>.Instance.GetGeniusInfoById(BossDropGeniusId);
            return genius == null ? null : genius.GetCopy();
        }
    }
}
