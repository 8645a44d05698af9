/*
 * Runs the pet draw pool and two queues of unopened pet rewards, eggs and gifts. AllItemData is
 * filled once from local table rows, and each item's reward is then re-rolled or restored from a
 * local or server save. PurchaseOnce and PurchaseTence pick from that pool, grant the rewards and
 * report them to the server. AddPetEgg and AddPetGift append rewards to the queues, and UsePetEgg
 * and UsePetGift take the oldest entry first. Each change to a queue or to the pool is written to
 * both the local hero save and the server, and listeners are told through MessageManager events on
 * the "Data" channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using IxdeZo.DataInterface;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class PetDrawingManager : Singleton<PetDrawingManager>
    {
        /// <summary>
        /// Keyed by the ID of each PetDrawingItemDataList row. InitLocalData uses Dictionary.Add,
        /// so two rows with the same ID throw. The load methods index it by saved ID, so it must be
        /// filled before any load runs.
        /// </summary>
        public Dictionary<int, PetDrawingItemInfo> AllItemData = new Dictionary<int, PetDrawingItemInfo>();
        /// <summary>
        /// Unopened eggs in arrival order. UsePetEgg reads index 0, so the list behaves as a
        /// first-in, first-out queue.
        /// </summary>
        public List<PetEggInfo> CurrentPetEggList = new List<PetEggInfo>();
        /// <summary>
        /// Gift queue with the same shape and order as the egg queue, saved under its own key.
        /// </summary>
        public List<PetEggInfo> CurrentPetGiftList = new List<PetEggInfo>();

        public bool IsDrawingOnceFree
        {
            get
            {
                // True only when the daily counter is exactly 1. For example, 1 gives true, while
                // 0 or 2 give false.
                return Singleton<DailyDataManager>.Instance.PetDrawingOnceTimes == 1;
            }
        }
        public ObscuredInt PetWashNum
        {
            get
            {
                return Singleton<CommonData>.Instance.PetWashNum;
            }
        }
        public ObscuredInt RefreshPrice
        {
            get
            {
                // The day's refresh count is passed to CommonData, so the price can change as
                // RefreshPetTime_num grows.
                return Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.PetDrawing, Singleton<DailyDataManager>.Instance.RefreshPetTime_num);
            }
        }
        public ObscuredInt PetOncePrice
        {
            get
            {
                return Singleton<CommonData>.Instance.PetOncePrice;
            }
        }
        public ObscuredInt PetTencePrice
        {
            get
            {
                // While this activity model is active, the base price is multiplied by the
                // activity's Para1 and cast to int, which truncates. For example, base 333 with
                // Para1 0.5 gives 166.5, which is returned as 166.
                if (Singleton<EDActivityManager>.Instance.CheckActivityModel(ActivityModel.宠物打折))
                {
                    return (ObscuredInt)(int)((int)Singleton<CommonData>.Instance.PetTencePrice * (Singleton<EDActivityManager>.Instance.GetActivity(ActivityModel.宠物打折).Para1).ToFloat());
                }
                else
                {
                    return Singleton<CommonData>.Instance.PetTencePrice;
                }
            }
        }

        [SingletonDataAttribute("NewHeroData")]
        public override void InitNewHeroData()
        {
            // ResetAllItem re-rolls the pool and saves it. The gift and egg lists are cleared here
            // but not saved.
            ResetAllItem();
            CurrentPetGiftList.Clear();

            CurrentPetEggList.Clear();
            // Every pet of quality B is a candidate for the starting egg.
            List<PetInfo> basePet = new List<PetInfo>();
            foreach (var temp in Singleton<PetManager>.Instance.AllPetList)
            {
                if (temp.Value.ThisQuality == PetQualityType.B)
                    basePet.Add(temp.Value);
            }
            // Unity's int Range excludes the max, so the index falls in 0..Count-1. At least one
            // B-quality pet must exist for basePet[resultId] to be valid.
            int resultId = UnityEngine.Random.Range(0, basePet.Count);
            var reward = RewardHelper.GetCommonReward(CommonRewardType.Pet, basePet[resultId].PetID, 1);
            // The egg list was just cleared, so this first egg gets 0 as its second argument.
            var petEgg = new PetEggInfo(new List<CommonRewardData>() { reward }, CurrentPetEggList.Count);
            CurrentPetEggList.Add(petEgg);
        }

        /// <summary>
        /// Empties both queues and re-rolls each pool item's reward. Unlike ResetAllItem, nothing
        /// here reaches the local save or the server.
        /// </summary>
        public void ResetPetDrawing()
        {
            CurrentPetEggList.Clear();
            CurrentPetGiftList.Clear();
            foreach (var item in AllItemData)
            {
                item.Value.GetPetDrawingReward();
            }
        }


        [SingletonDataAttribute("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData" })]
        public override void InitLocalData()
        {
            foreach (var item in MonoSingleton<LocalData>.Instance.PetDrawingItemDataList)
            {
                AllItemData.Add(item.ID, new PetDrawingItemInfo(item));
            }
        }

        #region 抽卡

        public PetDrawingItemInfo PurchaseOnce()
        {
            // An empty pool leaves nothing to pick, so InitLocalData must have filled AllItemData
            // before any draw.
            List<PetDrawingItemInfo> totallist = new List<PetDrawingItemInfo>();
            foreach (var item in AllItemData)
            {
                totallist.Add(item.Value);
            }
            var result = RandomHelper.GetRandomList<PetDrawingItemInfo>(totallist, 1)[0];
            // Item 22 is added once per draw here and ten times in PurchaseTence.
            Singleton<ItemManager>.Instance.AddItemByID(22, 1, RewardSourceType.PetOnce);
            RewardHelper.GetReward(result.Reward, RewardSourceType.PetOnce);
            List<CommonRewardData> rewardList = new List<CommonRewardData>();
            rewardList.Add(result.Reward);

            Singleton<ServerDataManager>.Instance.SendDrawingResult("PetOnce", rewardList);

            RewardHelper.RewardFigureOut(IxviVexDataLog.ChangeType.PetDrawingOnce, result.Reward);

            // After the first single draw of the day the counter is 1, so IsDrawingOnceFree reads
            // true. A second draw makes it 2 and false.
            Singleton<DailyDataManager>.Instance.PetDrawingOnceTimes++;
            Singleton<MessageManager>.Instance.CastEvent("Data", "PurchasePetOnce");
            return result;
        }

        public List<PetDrawingItemInfo> PurchaseTence()
        {
            List<PetDrawingItemInfo> totallist = new List<PetDrawingItemInfo>();
            foreach (var item in AllItemData)
            {
                totallist.Add(item.Value);
            }
            // Ten items are requested in one call. The returned list feeds both the reward list
            // and the return value.
            List<PetDrawingItemInfo> result = RandomHelper.GetRandomList<PetDrawingItemInfo>(totallist, 10);
            List<CommonRewardData> rewardList = new List<CommonRewardData>();

            result.ForEach((t) => { rewardList.Add(t.Reward); });
            // Unlike PurchaseOnce, this path leaves PetDrawingOnceTimes unchanged and casts no
            // event.
            Singleton<ItemManager>.Instance.AddItemByID(22, 10, RewardSourceType.PetTence);
            RewardHelper.GetReward(rewardList, RewardSourceType.PetTence);
            Singleton<ServerDataManager>.Instance.SendDrawingResult("PetTence", rewardList);

            RewardHelper.RewardFigureOut(rewardList, IxviVexDataLog.ChangeType.PetDrawingTence);

            return result;
        }

        /// <summary>
        /// Same ten-item pick as PurchaseTence, but nothing is granted, sent or logged. Only the
        /// picked items are returned.
        /// </summary>
        public List<PetDrawingItemInfo> PurchaseTenceTest()
        {
            List<PetDrawingItemInfo> totallist = new List<PetDrawingItemInfo>();
            foreach (var item in AllItemData)
            {
                totallist.Add(item.Value);
            }
            List<PetDrawingItemInfo> result = RandomHelper.GetRandomList<PetDrawingItemInfo>(totallist, 10);
            List<CommonRewardData> rewardList = new List<CommonRewardData>();

            result.ForEach((t) => { rewardList.Add(t.Reward); });

            return result;
        }

        #endregion 抽卡

        #region 抽卡池

        /// <summary>
        /// Runs from InitNewHeroData and from both pool loaders when no save exists. Each reset
        /// pool is therefore saved locally and to the server at once.
        /// </summary>
        public void ResetAllItem()
        {
            foreach (var item in AllItemData)
            {
                item.Value.GetPetDrawingReward();
            }
            SavePetDrawingData();
        }

        public void AddPetEgg()
        {
            // The reward id and count are fixed at 1 here. The list's size before adding becomes
            // the egg's second argument, so eggs added to an empty list get 0, 1 and 2 in turn.
            var reward = RewardHelper.GetCommonReward(CommonRewardType.Pet, 1, 1);
            var petEgg = new PetEggInfo(new List<CommonRewardData>() { reward }, CurrentPetEggList.Count);
            CurrentPetEggList.Add(petEgg);
            Singleton<MessageManager>.Instance.CastEvent("Data", "AddPetEgg");
            SavePetEggData();
        }

        public void AddPetEgg(int id)
        {
            // id is the stage SSId passed to PetDropManager.GetRandomDrop, which returns null when
            // that stage has no drop table.
            var reward = Singleton<PetDropManager>.Instance.GetRandomDrop(id).TheReward;
            var petEgg = new PetEggInfo(new List<CommonRewardData>() { reward }, CurrentPetEggList.Count);
            CurrentPetEggList.Add(petEgg);
            Singleton<MessageManager>.Instance.CastEvent("Data", "AddPetEgg");
            SavePetEggData();
        }

        public List<CommonRewardData> UsePetEgg()
        {
            // The oldest egg is taken first. The list must not be empty, because index 0 is read
            // without a check.
            var thepetEgg = CurrentPetEggList[0];
            CurrentPetEggList.Remove(thepetEgg);
            RewardHelper.GetReward(thepetEgg.RewardList, RewardSourceType.Pet);
            RewardHelper.RewardFigureOut(thepetEgg.RewardList, IxviVexDataLog.ChangeType.OpenPetEgg);

            Singleton<MessageManager>.Instance.CastEvent("Data", "UsePetEgg");
            // Saving after removal keeps the opened egg from coming back on the next load.
            SavePetEggData();
            return thepetEgg.RewardList;
        }

        /// <summary>
        /// Works like AddPetEgg(int), but appends to the gift queue and saves under the gift key.
        /// </summary>
        public void AddPetGift(int id)
        {
            List<CommonRewardData> rewardList = new List<CommonRewardData>();
            var reward = Singleton<PetDropManager>.Instance.GetRandomDrop(id).TheReward;
            rewardList.Add(reward);
            var petEgg = new PetEggInfo(rewardList, CurrentPetGiftList.Count);
            CurrentPetGiftList.Add(petEgg);

            Singleton<MessageManager>.Instance.CastEvent("Data", "AddPetGift");
            SavePetGiftData();
        }

        public List<CommonRewardData> UsePetGift()
        {
            // Gifts are opened oldest first, with the same non-empty requirement as UsePetEgg.
            var thepetGift = CurrentPetGiftList[0];
            CurrentPetGiftList.Remove(thepetGift);
            RewardHelper.GetReward(thepetGift.RewardList, RewardSourceType.Pet);
            RewardHelper.RewardFigureOut(thepetGift.RewardList, IxviVexDataLog.ChangeType.OpenPetGift);

            Singleton<MessageManager>.Instance.CastEvent("Data", "UsePetGift");
            SavePetGiftData();
            return thepetGift.RewardList;
        }

        /// <summary>
        /// 保存抽卡池数据
        /// </summary>
        public void SavePetDrawingData()
        {
            List<PetDrawingSaveData> saveDateList = new List<PetDrawingSaveData>();
            foreach (var item in AllItemData)
            {
                // The dictionary key is written into ID so each record can be matched back to
                // AllItemData on load.
                var temp = item.Value.GetSaveData();
                temp.ID = item.Key;
                saveDateList.Add(temp);
            }
            // The same list goes to the local hero save and to the server, which keeps both copies
            // in step.
            LocalSaveDataManager.Instance.SaveHeroData("_PetDrawingData", saveDateList);
            Singleton<ServerDataManager>.Instance.SavePetDrawingData(saveDateList);
        }

        [SingletonDataAttribute("LoadData")]
        public void LoadPetDrawingData()
        {
            var saveDataList = LocalSaveDataManager.Instance.LoadHeroDataList<PetDrawingSaveData>("_PetDrawingData");
            if (saveDataList != null && saveDataList.Count != 0)
            {
                // Each saved ID must still be a key of AllItemData, or the indexer throws
                // KeyNotFoundException. Items missing from the save keep whatever reward they
                // already had.
                saveDataList.ForEach(t => { AllItemData[t.ID].LoadSaveData(t); });
            }
            else
            {
                // A missing or empty save means a fresh roll, which ResetAllItem also persists.
                ResetAllItem();
            }
        }

        /// <summary>
        /// 服务端载入存档
        /// </summary>
        /// <param name="data"></param>
        public void LoadPetDrawingDataFromServer(JsonData data)
        {
            // Expects data["petData"]["PetDrawingData"] to hold the pool as a JSON string. It is
            // parsed with JsonHelper and then applied exactly like the local load.
            JsonData petdata = data["petData"];
            var saveDataList = JsonHelper.JsonToClasses<PetDrawingSaveData>(petdata["PetDrawingData"].ToString());
            if (saveDataList != null && saveDataList.Count != 0)
            {
                saveDataList.ForEach(t => { AllItemData[t.ID].LoadSaveData(t); });
            }
            else
            {
                ResetAllItem();
            }
        }

        /// <summary>
        /// 保存宠物蛋
        /// </summary>
        public void SavePetEggData()
        {
            List<PetEggSaveData> saveDateList = new List<PetEggSaveData>();
            foreach (var item in CurrentPetEggList)
            {
                saveDateList.Add(item.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("_PetEggSaveData", saveDateList);
            Singleton<ServerDataManager>.Instance.SavePetEggData(saveDateList);
        }

        [SingletonDataAttribute("LoadData")]
        public void LoadPetEggData()
        {
            // Clearing first stops a second load from duplicating eggs. A null save leaves the
            // queue empty and, unlike the pool, triggers no reset.
            CurrentPetEggList.Clear();
            var saveDataList = LocalSaveDataManager.Instance.LoadHeroDataList<PetEggSaveData>("_PetEggSaveData");
            if (saveDataList != null)
            {
                foreach (var item in saveDataList)
                {
                    CurrentPetEggList.Add(new PetEggInfo(item));
                }
            }
        }

        /// <summary>
        /// 服务端载入宠物蛋数据
        /// </summary>
        /// <param name="data"></param>
        public void LoadPetEggDataFromServer(JsonData data)
        {
            // Replaces the egg queue with the PetEggData list found under petData in the server
            // payload.
            CurrentPetEggList.Clear();
            JsonData petdata = data["petData"];
            var saveDataList = JsonHelper.JsonToClasses<PetEggSaveData>(petdata["PetEggData"].ToString());
            if (saveDataList != null)
            {
                foreach (var item in saveDataList)
                {
                    CurrentPetEggList.Add(new PetEggInfo(item));
                }
            }
        }

        /// <summary>
        /// 保存精灵球
        /// </summary>
        public void SavePetGiftData()
        {
            List<PetEggSaveData> saveDateList = new List<PetEggSaveData>();
            foreach (var item in CurrentPetGiftList)
            {
                saveDateList.Add(item.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("_PetGiftSaveData", saveDateList);
            Singleton<ServerDataManager>.Instance.SavePetGiftData(saveDateList);
        }

        [SingletonDataAttribute("LoadData")]
        public void LoadPetGiftData()
        {
            // Gifts reuse PetEggSaveData and PetEggInfo, so only the save key differs from eggs.
            CurrentPetGiftList.Clear();
            var saveDataList = LocalSaveDataManager.Instance.LoadHeroDataList<PetEggSaveData>("_PetGiftSaveData");
            if (saveDataList != null)
            {
                foreach (var item in saveDataList)
                {
                    CurrentPetGiftList.Add(new PetEggInfo(item));
                }
            }
        }

        /// <summary>
        /// 服务端载入礼品宠物数据
        /// </summary>
        /// <param name="data"></param>
        public void LoadPetGiftDataFromServer(JsonData data)
        {
            // The server copy sits at petData.PetGiftData. As with eggs, a null result leaves the
            // queue empty.
            CurrentPetGiftList.Clear();
            JsonData petdata = data["petData"];
            var saveDataList = JsonHelper.JsonToClasses<PetEggSaveData>(petdata["PetGiftData"].ToString());
            if (saveDataList != null)
            {
                foreach (var item in saveDataList)
                {
                    CurrentPetGiftList.Add(new PetEggInfo(item));
                }
            }
        }

        #endregion 抽卡池
    }
}
