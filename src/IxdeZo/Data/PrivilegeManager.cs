/*
 * Derives the hero's VIP level from the diamonds the account has bought, and hands out each
 * level's one-time reward. InitLocalData builds three level-keyed dictionaries from the privilege,
 * label and reward tables. The bought total is replaced by each server "vipValue" and increased by
 * "purchaseDiamond" events, and each change is announced as "vipValue". UserPrivilege is
 * recomputed on every read. Only the claimed flags are saved and loaded, locally and on the
 * server, so Load must run after InitLocalData has created the reward entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's VIP level: it follows the diamonds the account has bought (CurrentMoney) against
    /// the PrivilegeData table; each level gives allowances, describing lines and a once-only
    /// reward.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class PrivilegeManager : Singleton<PrivilegeManager>
    {
        /// <summary>
        /// Key for the claimed-reward flags in the local save.
        /// </summary>
        const string SaveKey = "_PrivilegeRewardData";

        /// <summary>
        /// Each VIP level's allowances, by level.
        /// </summary>
        public Dictionary<int, PrivilegeDataInfo> PrivilegeDic = new Dictionary<int, PrivilegeDataInfo>();
        /// <summary>
        /// The lines describing each VIP level, by level.
        /// </summary>
        public Dictionary<int, List<string>> PrivilegeDescribeDic = new Dictionary<int, List<string>>();
        /// <summary>
        /// Each VIP level's once-only reward, by level.
        /// </summary>
        public Dictionary<int, PrivilegeRewardInfo> PrivilegeRewardDic = new Dictionary<int, PrivilegeRewardInfo>();

        /// <summary>
        /// Stays 0 until a server reply or a purchase event sets it.
        /// </summary>
        ObscuredInt currentMoney = 0;

        /// <summary>
        /// The diamonds the account has bought (the server's "vipValue"; purchases add to it).
        /// </summary>
        public ObscuredInt CurrentMoney { get { return currentMoney; } }

        /// <summary>
        /// The highest VIP level whose TargetDiamond the bought diamonds reach (0 = none).
        /// </summary>
        public ObscuredInt UserPrivilege
        {
            get
            {
                int level = UserPrivilegeType.None;
                foreach (KeyValuePair<int, PrivilegeDataInfo> pair in PrivilegeDic)
                {
                    // The highest key whose target is met wins, whatever the dictionary order. For
                    // example, with targets 1:60, 2:300 and 3:1000 and 350 bought, levels 1 and 2
                    // pass, 3 fails, and the result is 2.
                    if (pair.Key > level && (int)currentMoney >= (int)pair.Value.TargetDiamond)
                    {
                        level = pair.Key;
                    }
                }
                return level;
            }
        }

        /// <summary>
        /// The allowances of the hero's VIP level (all zero when the table has none).
        /// </summary>
        public PrivilegeDataInfo Privilege
        {
            get
            {
                PrivilegeDataInfo info;
                // A level not in the table, such as the starting value when no target is met,
                // falls through to the next line.
                if (PrivilegeDic.TryGetValue((int)UserPrivilege, out info))
                {
                    return info;
                }
                // This fresh row has only its ID set, so every allowance is zero.
                return new PrivilegeDataInfo(new PrivilegeData { ID = (int)UserPrivilege });
            }
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            // Rebuilding replaces every PrivilegeRewardInfo, so claimed flags read before this are
            // lost until loaded again.
            PrivilegeDic.Clear();
            PrivilegeDescribeDic.Clear();
            PrivilegeRewardDic.Clear();
            // Every table level gets an allowance entry, an empty label list and an empty reward,
            // even when no labels or rewards name it.
            LocalData.Instance.PrivilegeDataList.ForEach(delegate (PrivilegeData pData)
            {
                PrivilegeDic[pData.ID] = new PrivilegeDataInfo(pData);
                PrivilegeDescribeDic[pData.ID] = new List<string>();
                PrivilegeRewardDic[pData.ID] = new PrivilegeRewardInfo(pData.ID);
            });
            LocalData.Instance.VIPLabels.ForEach(delegate (VIPDescribeLabel label)
            {
                // Labels may name levels missing from the privilege table; such levels get
                // descriptions but no allowances.
                if (!PrivilegeDescribeDic.ContainsKey(label.Level))
                {
                    PrivilegeDescribeDic.Add(label.Level, new List<string>());
                }
                // Labels are localized once here, not each time they are shown.
                PrivilegeDescribeDic[label.Level].Add(LocalizationHelper.FormatString(label.LabelTag));
            });
            LocalData.Instance.VIPRewardList.ForEach(delegate (VIPRewardData rData)
            {
                if (!PrivilegeRewardDic.ContainsKey(rData.Level))
                {
                    PrivilegeRewardDic.Add(rData.Level, new PrivilegeRewardInfo(rData.Level));
                }
                // The reward type is a CommonRewardType name, and an unknown name makes Enum.Parse
                // throw during init.
                CommonRewardType type = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), rData.RewardType);
                PrivilegeRewardDic[rData.Level].RewardList.Add(RewardHelper.GetCommonReward(type, rData.RewardID, rData.RewardNum));
            });
        }

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            Singleton<AccountManager>.Instance.ServerDataEvent += HandleServerData;
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
        }

        /// <summary>
        /// The login and refresh replies carry the account's bought diamonds as "vipValue".
        /// </summary>
        void HandleServerData(JsonData data)
        {
            // The server value replaces the running total; a reply without the key keeps the
            // current total.
            if (data != null && data.IsObject && data.ContainsKey("vipValue") && data["vipValue"] != null)
            {
                currentMoney = int.Parse(data["vipValue"].ToString());
                Singleton<MessageManager>.Instance.CastEvent("Data", "vipValue");
            }
        }

        void DataEventHandler(string key, Hashtable hash)
        {
            if (key == "purchaseDiamond" && hash["newValue"] != null)
            {
                // A purchase adds the bought amount right away, so the level can rise before the
                // next server reply.
                currentMoney = (int)currentMoney + Convert.ToInt32(hash["newValue"]);
                Singleton<MessageManager>.Instance.CastEvent("Data", "vipValue");
            }
        }

        /// <summary>
        /// Grants a VIP level's reward once the hero has reached the level.
        /// </summary>
        public void ReceiveReward(int level)
        {
            PrivilegeRewardInfo reward;
            // A claim needs a known level that has not been claimed and that the hero has reached;
            // anything else returns without a change.
            if (!PrivilegeRewardDic.TryGetValue(level, out reward) || reward.IsReceived || !reward.IsCompleted)
            {
                return;
            }
            // The flag is set before the grant, and it is saved before listeners are told.
            reward.IsReceived = true;
            RewardHelper.GetReward(reward.RewardList, RewardSourceType.Activity);
            RewardHelper.ShowCommonRewardPopup(reward.RewardList);
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Data", "ReceiveVIP");
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            // The reward table is kept, and only the claimed flags are reset; nothing is saved
            // here.
            foreach (PrivilegeRewardInfo reward in PrivilegeRewardDic.Values)
            {
                reward.IsReceived = false;
            }
        }

        public void Save()
        {
            // Without a current hero nothing is written.
            if (User.Me.CurHero == null)
            {
                return;
            }
            // The list gets one entry per reward level, claimed or not.
            List<PrivilegeRewardSaveData> list = new List<PrivilegeRewardSaveData>();
            foreach (PrivilegeRewardInfo reward in PrivilegeRewardDic.Values)
            {
                list.Add(new PrivilegeRewardSaveData { Level = reward.Level, IsReceived = reward.IsReceived });
            }
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, list);
            Singleton<ServerDataManager>.Instance.SavePrivilegeData(list);
        }

        void SetSaveData(List<PrivilegeRewardSaveData> list)
        {
            if (list == null)
            {
                return;
            }
            foreach (PrivilegeRewardSaveData data in list)
            {
                PrivilegeRewardInfo reward;
                // Saved levels missing from the table are ignored, and table levels missing from
                // the save keep their current flag.
                if (PrivilegeRewardDic.TryGetValue(data.Level, out reward))
                {
                    reward.IsReceived = data.IsReceived;
                }
            }
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            SetSaveData(LocalSaveDataManager.Instance.LoadHeroDataList<PrivilegeRewardSaveData>(SaveKey));
        }

        public void LoadFromServer(JsonData data)
        {
            // A null result means the reply has no reward flags, and nothing changes.
            string json = ServerSaveReader.GetJson(data, "privilegeRewardData", "PrivilegeRewardData");
            if (json != null)
            {
                SetSaveData(JsonHelper.JsonToClasses<PrivilegeRewardSaveData>(json));
            }
        }
    }
}
