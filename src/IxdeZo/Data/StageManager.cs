using System.Collections;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The normal stages: the hero fights at its farthest stage (CurMaxStage); clearing a stage's
    /// boss gives the clear bonuses and opens the next stage. Also the equipment the current stage
    /// drops and the chests of every tenth stage.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class StageManager : Singleton<StageManager>
    {
        /// <summary>
        /// Every stage, by ascending ID.
        /// </summary>
        public List<StageInfo> StageInfoList = new List<StageInfo>();
        /// <summary>
        /// The chests of every tenth stage.
        /// </summary>
        public List<StageChestInfo> StageChestRewardList = new List<StageChestInfo>();
        /// <summary>
        /// The equipment the current stage can drop (templates: copy before changing).
        /// </summary>
        public List<EquipInfo> CurDropList = new List<EquipInfo>();

        StageInfo currentStage;

        /// <summary>
        /// The stage being played (the hero's farthest stage).
        /// </summary>
        public StageInfo CurrentStage
        {
            get
            {
                if (currentStage == null)
                {
                    Refresh();
                }
                return currentStage;
            }
        }

        /// <summary>
        /// Also subscribes to the "Stage" events here, ahead of the event listener group, so the
        /// stage has moved on before the stage state machine and the windows hear of a clear.
        /// </summary>
        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData", "IxdeZo.Data.MonsterManager.InitLocalData" })]
        public override void InitLocalData()
        {
            StageInfoList.Clear();
            LocalData.Instance.StageDataList.ForEach(delegate (StageData data) { StageInfoList.Add(new StageInfo(data)); });
            StageInfoList.Sort((a, b) => a.ID.CompareTo(b.ID));

            StageChestRewardList.Clear();
            LocalData.Instance.StageChestDataList.ForEach(delegate (StageChestData data) { StageChestRewardList.Add(new StageChestInfo(data)); });

            Singleton<MessageManager>.Instance.AddListener(StageEventHandler, "Stage");
        }

        void StageEventHandler(string key, Hashtable hash)
        {
            if (key == "StageClear")
            {
                OnStageClear();
            }
        }

        /// <summary>
        /// The boss of the current stage is beaten: clear bonuses, the boss's genius fragments,
        /// and the next stage when this was the farthest one.
        /// </summary>
        void OnStageClear()
        {
            HeroInfo hero = User.Me.CurHero;
            StageInfo stage = CurrentStage;
            if (hero == null || stage == null)
            {
                return;
            }
            hero.AddExp(stage.ClearExpBonus);
            hero.Gold = (float)hero.Gold + stage.ClearGoldBonus;
            GeniusInfo frag = stage.TryGetBossDropGeniusFrag(false);
            if (frag != null && stage.BossDropMetalNum > 0)
            {
                RewardHelper.GetReward(new CommonRewardData(CommonRewardType.GeniusFrag, frag, stage.BossDropMetalNum), RewardSourceType.NormalStage);
            }
            if (stage.ID >= (int)hero.CurMaxStage)
            {
                StageInfo next = StageInfoList.Find(s => s.ID > stage.ID);
                if (next != null)
                {
                    hero.CurMaxStage = next.ID;
                    hero.SaveCommonData();
                }
            }
            Refresh();
        }

        /// <summary>
        /// Takes the hero's farthest stage as the current one and gathers its equipment drops.
        /// </summary>
        public void Refresh()
        {
            int target = User.Me.CurHero == null ? 1 : (int)User.Me.CurHero.CurMaxStage;
            currentStage = StageInfoList.Find(s => s.ID == target);
            if (currentStage == null && StageInfoList.Count > 0)
            {
                // Past the last stage (or before the first) the nearest one is played.
                currentStage = target > StageInfoList[StageInfoList.Count - 1].ID ? StageInfoList[StageInfoList.Count - 1] : StageInfoList[0];
            }
            RefreshDropList();
        }

        void RefreshDropList()
        {
            CurDropList.Clear();
            if (currentStage == null)
            {
                return;
            }
            List<EquipInfo> table = Singleton<EquipManager>.Instance.CurEquipList;
            int level = int.MinValue;
            foreach (EquipInfo equip in table)
            {
                if (equip.QualityLevel <= currentStage.EDropLevel && equip.QualityLevel > level)
                {
                    level = equip.QualityLevel;
                }
            }
            if (level == int.MinValue)
            {
                foreach (EquipInfo equip in table)
                {
                    if (level == int.MinValue || equip.QualityLevel < level)
                    {
                        level = equip.QualityLevel;
                    }
                }
            }
            CurDropList.AddRange(table.FindAll(e => e.QualityLevel == level));
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            Refresh();
        }
    }
}
