/*
 * Builds per-dungeon level lists from local table data and handles what happens when a selected
 * dungeon level is cleared or rushed. InitLocalData groups the table rows by dungeon id into
 * AllDungeonList, and the unlock check and farthest-name lookup read from that dictionary. Callers
 * set CurSelect first, because OnDungeonStageClear, OnDungeonRush and the shared reward routine
 * all read the selected level. Clearing updates the hero's pass record, grants drops, experience
 * and gold, logs the run, raises events and saves. Rushing spends a daily rush charge and grants
 * the same rewards without touching progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;

namespace IxdeZo.Data
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class DungeonManager : Singleton<DungeonManager>
    {
        /// <summary>
        /// Keyed by dungeon id, counting from 1; each list holds that dungeon's levels in table
        /// order, and index 0 is the level whose unlock stage gates the whole dungeon.
        /// </summary>
        public Dictionary<int, List<DungeonInfo>> AllDungeonList;

        private DungeonInfo self;

        /// <summary>
        /// Must be set before calling OnDungeonStageClear or OnDungeonRush, since both read it
        /// without checking for null.
        /// </summary>
        public DungeonInfo CurSelect
        {
            get { return self; }

            set { self = value; }
        }

        public DungeonManager()
        {
            AllDungeonList = new Dictionary<int, List<DungeonInfo>>();
        }

        //加载本地副本数据
        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData" })]
        public override void InitLocalData()
        {
            //获取最后一个副本id
            int maxDungeonId = MonoSingleton<LocalData>.Instance.DungeonDataList.Count - 1;

            // Takes the last table row's DungeonId as the highest id, so the table must be sorted
            // by dungeon id; an id with no rows still gets an empty list.
            for (int i = 1; i <= MonoSingleton<LocalData>.Instance.DungeonDataList[maxDungeonId].DungeonId; i++)
            {
                List<DungeonData> _dungeonDataList =
                    MonoSingleton<LocalData>.Instance.DungeonDataList.FindAll(d => d.DungeonId == i);
                List<DungeonInfo> duInfoList = new List<DungeonInfo>();
                _dungeonDataList.ForEach(duData => duInfoList.Add(new DungeonInfo(duData)));


                AllDungeonList.Add(i, duInfoList);
            }
        }

        /// <summary>
        /// Unlocked only when the hero's max stage is strictly greater than the first level's
        /// UnlockStageId; equal does not count.
        /// </summary>
        public bool IsDungeonUnlocked(int duId)
        {
            List<DungeonInfo> _duList = AllDungeonList[duId];
            DungeonInfo _du = _duList[0];

            if (User.Me.CurHero.CurMaxStage > _du.UnlockStageId) return true;
            return false;
        }

        public void OnDungeonStageClear()
        {
            // DungeonPassList stores the next level to play, so clearing level 3 when it holds 3
            // moves it to 4, while replaying an older level leaves it unchanged.
            if (User.Me.CurHero.DungeonPassList[CurSelect.DungeonId] <= CurSelect.LevelId)
            {
                if (CurSelect.LevelId == 1)
                {
                    // A stored value of 1 with level 1 cleared means a first clear, so the
                    // dungeon's artifact unlocks only once.
                    if (User.Me.CurHero.DungeonPassList[CurSelect.DungeonId] == 1)
                    {
                        User.Me.CurHero.UnlockArtifact(CurSelect.DungeonId);
                    }
                }

                User.Me.CurHero.DungeonPassList[CurSelect.DungeonId] = CurSelect.LevelId + 1;
            }

            if (CurSelect.LevelId == 5)
            {
                Singleton<MessageManager>.Instance.CastEvent("Data", "CheckArtifact");
            }

            List<CommonRewardData> rew = GetDungeonClearReward();

            LitJson.JsonData rewJar = new LitJson.JsonData();

            foreach (CommonRewardData data in rew)
            {
                rewJar.Add(data.GetJson());
            }

            // The stage id packs dungeon and level, e.g. dungeon 3 level 2 gives 302.
            IxviVexDataLog.LogStage(IxviVexDataLog.SceneType.Dungeon, rewJar.ToJson(),
                CurSelect.DungeonId * 100 + CurSelect.LevelId
                , TimeDebugHelper.GetTime("DungeonBossFight", "Begin", "End"));
            
            //Start Data analysis
            var eventID = string.Format("{0}.{1}", CurSelect.DungeonId.ToString(), CurSelect.LevelId.ToString());
            DataAnalysisManager.SharedInstance.OnDungeonCompleted( eventID );

            Singleton<MessageManager>.Instance.CastEvent("Stage", "DungeonStageClear");

            User.Me.CurHero.SaveDungeonData();
        }

        /// <summary>
        /// Uses the same reward path as a real clear, but leaves the pass record unchanged and
        /// neither logs nor saves.
        /// </summary>
        public void OnDungeonRush()
        {
            Singleton<DailyDataManager>.Instance.LeftDungeonStageRushTime--;

            GetDungeonClearReward();

            Singleton<MessageManager>.Instance.CastEvent("Stage", "DungeonStageRush");
        }

        private List<CommonRewardData> GetDungeonClearReward()
        {
            List<CommonRewardData> rew = new List<CommonRewardData>();

            //普通副本的掉落
            foreach (var itemDropInfo in CurSelect.ItemDropChanceDic)
            {
                ItemInfo i = itemDropInfo.Key;
                float chance = itemDropInfo.Value;

                // Range over ints excludes 101, so rolls are 1–100; a chance of 0.3 succeeds on
                // rolls 1–30, which is 30 percent.
                int randomResult = UnityEngine.Random.Range(1, 101);
                if (randomResult <= chance * 100f)
                {
                    User.Me.CurHero.AddNewItem(i, 1, RewardSourceType.DungeonStage); 
                    rew.Add(new CommonRewardData(CommonRewardType.Item, i, 1));
                }
            }

            // Refreshes the bonus table before the experience and gold multipliers read from it.
            BonusManager.UpdateBonusDic();

            User.Me.CurHero.AddExp(CurSelect.ClearExp * (1 + BonusManager.BonusDic[BonusEnum.AllExtraExp]));
            // A 0.25 gold bonus turns ClearGold 100 into 125; the popup entry truncates this to an
            // int.
            float _gold = CurSelect.ClearGold * (1f + BonusManager.BonusDic[BonusEnum.AllExtraGold]);
            User.Me.CurHero.Gold += _gold;

            rew.Add(new CommonRewardData(CommonRewardType.Gold, (int) _gold));

            RewardHelper.ShowCommonRewardPopup(rew, 0, 0);

            return rew;
        }

        public string GetFarthestDungeonName()
        {
            string _retName = string.Empty;

            foreach (KeyValuePair<int, int> pair in User.Me.CurHero.DungeonPassList)
            {
                // Every unlocked entry overwrites the result, so the name comes from the last
                // unlocked dungeon in dictionary order.
                if (IsDungeonUnlocked(pair.Key))
                {
                    List<DungeonInfo> _duList = AllDungeonList[pair.Key];
                    // If no level matches the stored next level, as after clearing the final one,
                    // the last level's name is used.
                    DungeonInfo _du =
                        _duList.Find(dungeon => dungeon.LevelId == pair.Value) ?? _duList[_duList.Count - 1];

                    _retName = _du.LocalName;
                }
            }

            return _retName;
        }
    }
}
