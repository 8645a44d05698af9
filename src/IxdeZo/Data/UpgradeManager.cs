using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using FensaVel.UI;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's progression: upgrades and rebirths alternate on one level (odd levels are
    /// upgrades, even levels rebirths), each reached by completing the tasks of the next level.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class UpgradeManager : Singleton<UpgradeManager>
    {
        const string SaveKey = "_UpgradeSaveData";

        ObscuredInt level = 0;
        bool onReborn;

        List<UpgradeTaskData> allTaskData = new List<UpgradeTaskData>();
        Dictionary<int, List<string>> rewardLabelTagDic = new Dictionary<int, List<string>>();
        /// <summary>
        /// Saved progress of the current tasks, by task id.
        /// </summary>
        Dictionary<int, int> taskProgress = new Dictionary<int, int>();

        /// <summary>
        /// What each progression level gives, per hero type.
        /// </summary>
        public Dictionary<HeroType, List<UpgradeHeroTypeRewardInfo>> HeroTypeRewardLabelDic = new Dictionary<HeroType, List<UpgradeHeroTypeRewardInfo>>();

        /// <summary>
        /// The tasks of the next progression level.
        /// </summary>
        public List<UpgradeTaskInfo> CurrentUpgradeTaskList = new List<UpgradeTaskInfo>();

        /// <summary>
        /// The progression level: upgrades plus rebirths done.
        /// </summary>
        public ObscuredInt currentLevel { get { return level; } }

        /// <summary>
        /// Upgrades done: every odd progression level is one.
        /// </summary>
        public ObscuredInt UpgradeLevel { get { return ((int)level + 1) / 2; } }

        /// <summary>
        /// Rebirths done: every even progression level above 0 is one.
        /// </summary>
        public ObscuredInt ReBornLevel { get { return (int)level / 2; } }

        public ObscuredInt TargetLevel { get { return (int)level + 1; } }

        public UpgradeType TargetType { get { return (int)TargetLevel % 2 == 1 ? UpgradeType.Upgrade : UpgradeType.Reborn; } }

        /// <summary>
        /// True while a rebirth has not been announced yet (RebornPopup clears it).
        /// </summary>
        public bool OnReborn { get { return onReborn; } set { onReborn = value; } }

        /// <summary>
        /// The hero levels given up by rebirths: at each rebirth the hero stood at the level cap of
        /// its upgrades then.
        /// </summary>
        public int RebornAsMaxLevel
        {
            get
            {
                int sum = 0;
                List<UpgradeMaxLevel> caps = LocalData.Instance.UpgradeMaxLevelList;
                for (int i = 1; i <= (int)ReBornLevel; i++)
                {
                    if (i < caps.Count)
                    {
                        sum += caps[i].MaxLevel;
                    }
                }
                return sum;
            }
        }

        /// <summary>
        /// True when the current hero type has no further progression level.
        /// </summary>
        public bool IsMax { get { return GetRewardInfo((int)TargetLevel) == null; } }

        /// <summary>
        /// True when every task of the next level is completed.
        /// </summary>
        public bool IsUpgradeAvailable
        {
            get
            {
                foreach (UpgradeTaskInfo task in CurrentUpgradeTaskList)
                {
                    if (!task.IsCompleted)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public SkillInfo CurrentRewardSkill
        {
            get
            {
                UpgradeHeroTypeRewardInfo info = GetRewardInfo((int)TargetLevel);
                return info == null ? null : info.RewardSkill;
            }
        }

        public string CurrentHeroNickName { get { return GetHeroNickName(User.Me.CurHero.HeroType, (int)TargetLevel); } }

        public string CurrentHeroRewardLabel
        {
            get
            {
                UpgradeHeroTypeRewardInfo info = GetRewardInfo((int)TargetLevel);
                return info == null ? string.Empty : LocalizationHelper.FormatString(info.RewardLabelTag);
            }
        }

        /// <summary>
        /// The lines describing what the next level gives.
        /// </summary>
        public List<string> RewardLabelList
        {
            get
            {
                List<string> labels = new List<string>();
                List<string> tags;
                if (rewardLabelTagDic.TryGetValue((int)TargetLevel, out tags))
                {
                    tags.ForEach(delegate (string tag) { labels.Add(LocalizationHelper.FormatString(tag)); });
                }
                return labels;
            }
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.SkillManager.InitLocalData" })]
        public override void InitLocalData()
        {
            allTaskData = LocalData.Instance.UpgradeTaskDataList;

            rewardLabelTagDic.Clear();
            LocalData.Instance.UpgradeReawrdLabelDataList.ForEach(delegate (UpgradeRewardLabelData lData)
            {
                if (!rewardLabelTagDic.ContainsKey(lData.Level))
                {
                    rewardLabelTagDic.Add(lData.Level, new List<string>());
                }
                rewardLabelTagDic[lData.Level].Add(lData.LabelTag);
            });

            HeroTypeRewardLabelDic.Clear();
            foreach (HeroType type in Enum.GetValues(typeof(HeroType)))
            {
                HeroTypeRewardLabelDic.Add(type, new List<UpgradeHeroTypeRewardInfo>());
            }
            LocalData.Instance.UpgradeHeroTypeDataList.ForEach(delegate (UpgradeHeroTypeRewardData rData)
            {
                HeroType type = (HeroType)Enum.Parse(typeof(HeroType), rData.HeroType);
                HeroTypeRewardLabelDic[type].Add(new UpgradeHeroTypeRewardInfo(rData));
            });
        }

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            Singleton<MessageManager>.Instance.AddListener(TaskEventHandler, "Data");
            Singleton<MessageManager>.Instance.AddListener(TaskEventHandler, "Stage");
        }

        /// <summary>
        /// Feeds the events the current tasks count; saves when one of them moved.
        /// </summary>
        void TaskEventHandler(string key, Hashtable hash)
        {
            bool changed = false;
            foreach (UpgradeTaskInfo task in CurrentUpgradeTaskList)
            {
                if (task.dataKeyArray.Contains(key))
                {
                    object value = hash == null ? null : hash["newValue"];
                    if (value is ObscuredInt)
                    {
                        value = (int)(ObscuredInt)value;
                    }
                    task.GetData(value, key);
                    changed = true;
                }
            }
            if (changed)
            {
                Save();
            }
        }

        UpgradeHeroTypeRewardInfo GetRewardInfo(int progressionLevel)
        {
            if (User.Me.CurHero == null)
            {
                return null;
            }
            List<UpgradeHeroTypeRewardInfo> list;
            if (!HeroTypeRewardLabelDic.TryGetValue(User.Me.CurHero.HeroType, out list))
            {
                return null;
            }
            return list.Find(t => t.Level == progressionLevel);
        }

        /// <summary>
        /// The title a hero type holds at a progression level (empty when the level has none).
        /// </summary>
        public string GetHeroNickName(HeroType type, int progressionLevel)
        {
            List<UpgradeHeroTypeRewardInfo> list;
            if (!HeroTypeRewardLabelDic.TryGetValue(type, out list))
            {
                return string.Empty;
            }
            // The title of the highest level reached that has one.
            UpgradeHeroTypeRewardInfo best = null;
            foreach (UpgradeHeroTypeRewardInfo info in list)
            {
                if (info.Level <= progressionLevel && !string.IsNullOrEmpty(info.NickNameTag) && (best == null || info.Level > best.Level))
                {
                    best = info;
                }
            }
            return best == null ? string.Empty : LocalizationHelper.FormatString(best.NickNameTag);
        }

        /// <summary>
        /// Rebuilds the task list of the next level, keeping saved progress.
        /// </summary>
        public void RefreshData()
        {
            CurrentUpgradeTaskList.Clear();
            int target = (int)TargetLevel;
            foreach (UpgradeTaskData tData in allTaskData)
            {
                if (tData.Level == target)
                {
                    UpgradeTaskInfo task = new UpgradeTaskInfo(tData);
                    int progress;
                    if (taskProgress.TryGetValue(task.ID, out progress))
                    {
                        task.SetProgress(progress);
                    }
                    CurrentUpgradeTaskList.Add(task);
                }
            }
        }

        /// <summary>
        /// Takes the next step when its tasks are done: an upgrade gives its skill, a rebirth
        /// resets the hero (RebornHero) and gives its genius; the matching popup opens.
        /// </summary>
        public void GoUpgrade()
        {
            if (IsMax || !IsUpgradeAvailable)
            {
                return;
            }
            UpgradeHeroTypeRewardInfo reward = GetRewardInfo((int)TargetLevel);
            UpgradeType type = TargetType;
            CurrentUpgradeTaskList.ForEach(delegate (UpgradeTaskInfo t) { t.SetReceived(); });
            taskProgress.Clear();
            level = (int)level + 1;
            HeroInfo hero = User.Me.CurHero;

            if (type == UpgradeType.Upgrade)
            {
                if (reward.RewardSkill != null)
                {
                    hero.GainSkill(reward.RewardSkill.GetCopy());
                }
                RefreshData();
                Save();
                Singleton<PetManager>.Instance.RefreshPetSlot();
                Singleton<MessageManager>.Instance.CastEvent("TotalPower", "RefreshAll");
                Singleton<MessageManager>.Instance.CastEvent("Data", "Upgrade_hero");
                WhenUpgradeSuccess();
            }
            else
            {
                hero.RebornHero();
                CommonRewardData geniusReward = null;
                if (reward.RewardGeniusId > 0)
                {
                    geniusReward = RewardHelper.GetCommonReward(CommonRewardType.Genius, reward.RewardGeniusId, 1);
                    RewardHelper.GetReward(geniusReward, RewardSourceType.Other);
                }
                onReborn = true;
                RefreshData();
                Save();
                Singleton<MessageManager>.Instance.CastEvent("TotalPower", "RefreshAll");
                Singleton<MessageManager>.Instance.CastEvent("Data", "Reborn_hero");
                Singleton<MMUIManager>.Instance.OpenWindow("RebornPopup", MMUIHelper.Hash("Reward", geniusReward));
            }
        }

        /// <summary>
        /// Shows what the last upgrade gave.
        /// </summary>
        public void WhenUpgradeSuccess()
        {
            Singleton<MMUIManager>.Instance.OpenWindow("UpgradeRewardPopup", MMUIHelper.Hash("UpgradeLevel", (int)UpgradeLevel));
        }

        /// <summary>
        /// Shows what the last rebirth gave.
        /// </summary>
        public void ShowRevivalPopup()
        {
            Singleton<MMUIManager>.Instance.OpenWindow("RebornPopup");
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            level = 0;
            onReborn = false;
            taskProgress.Clear();
            RefreshData();
        }

        UpgradeSaveData GetSaveData()
        {
            UpgradeSaveData data = new UpgradeSaveData();
            data.CurrentLevel = (int)level;
            data.OnReborn = onReborn;
            foreach (UpgradeTaskInfo task in CurrentUpgradeTaskList)
            {
                data.TaskIDList.Add(task.ID);
                data.TaskValueList.Add((int)task.CurrentValue);
            }
            return data;
        }

        void SetSaveData(UpgradeSaveData data)
        {
            level = data.CurrentLevel;
            onReborn = data.OnReborn;
            taskProgress.Clear();
            if (data.TaskIDList != null && data.TaskValueList != null)
            {
                for (int i = 0; i < data.TaskIDList.Count && i < data.TaskValueList.Count; i++)
                {
                    taskProgress[data.TaskIDList[i]] = data.TaskValueList[i];
                }
            }
            RefreshData();
        }

        public void Save()
        {
            if (User.Me.CurHero == null)
            {
                return;
            }
            UpgradeSaveData data = GetSaveData();
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, data);
            Singleton<ServerDataManager>.Instance.SaveUpgradeData(data);
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            UpgradeSaveData data = LocalSaveDataManager.Instance.LoadHeroData<UpgradeSaveData>(SaveKey);
            if (data != null)
            {
                SetSaveData(data);
            }
        }

        public void LoadFromServer(JsonData data)
        {
            string json = ServerSaveReader.GetJson(data, "upgradeData", "UpgradeData");
            if (json != null)
            {
                SetSaveData(JsonHelper.Deserialize<UpgradeSaveData>(json));
            }
        }
    }
}
