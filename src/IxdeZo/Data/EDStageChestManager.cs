/*
 * Holds the stage chests a hero has won but not yet opened. GetStageChest appends a chest and
 * UseStageChest grants its rewards and drops it. After either change, the whole list is written to
 * local hero data under "_EDStageChestData" and also through ServerDataManager. Each chest is
 * saved as an ID plus its reward list flattened to a JSON string, and LoadStageChestData or
 * LoadStageChestDataFromServer empties the list and rebuilds it from those records.
 */
using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    public class EDStageChestInfoSaveData
    {
        public int ID;
        public string ChestListSaveKey;
    }

    public class EDStageChestInfo
    {
        public int ID;

        public EDStageChestInfo(int id, List<CommonRewardData> rewardList)
        {
            this.ID = id;
            this.RewardList = rewardList;
        }

        /// <summary>
        /// Rebuilds a chest from its save record by parsing ChestListSaveKey back into reward save
        /// data and turning each entry into a CommonRewardData.
        /// </summary>
        public EDStageChestInfo(EDStageChestInfoSaveData data)
        {
            this.ID = data.ID;
            List<CommonRewardSaveData> saveDatas = JsonHelper.JsonToClasses<CommonRewardSaveData>(data.ChestListSaveKey);

            if (RewardList == null)
                RewardList = new List<CommonRewardData>();

            RewardList.Clear();

            foreach (CommonRewardSaveData saveData in saveDatas)
            {
                RewardList.Add(new CommonRewardData(saveData));
            }
        }

        public List<CommonRewardData> RewardList { get; private set; }

        public bool IsBoss
        {
            get
            {
                // A chest with four or more rewards counts as a boss chest; one with three or
                // fewer does not.
                return RewardList.Count > 3;
            }
        }

        public EDStageChestInfoSaveData GetSaveData()
        {
            EDStageChestInfoSaveData stageChestInfoData = new EDStageChestInfoSaveData();
            stageChestInfoData.ID = ID;

            List<CommonRewardSaveData> saveDataList = new List<CommonRewardSaveData>();
            foreach (CommonRewardData data in RewardList)
            {
                saveDataList.Add(data.GetSaveData());
            }

            // The reward list is stored as one JSON string, which the save-data constructor parses
            // back.
            stageChestInfoData.ChestListSaveKey = JsonHelper.Serialize(saveDataList);

            return stageChestInfoData;
        }
    }

    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class EDStageChestManager : Singleton<EDStageChestManager>
    {
        /// <summary>
        /// Chests in the order they were won; this order is the order in which they are saved.
        /// </summary>
        public List<EDStageChestInfo> CurrentStageChestInfo;

        public EDStageChestManager()
        {
            CurrentStageChestInfo = new List<EDStageChestInfo>();
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            CurrentStageChestInfo.Clear();
        }

        public void UseStageChest(EDStageChestInfo chest)
        {
            // Rewards are granted and logged before the chest leaves the list and the list is
            // saved.
            RewardHelper.GetReward(chest.RewardList, RewardSourceType.NormalStage);
            RewardHelper.RewardFigureOut(chest.RewardList, IxviVexDataLog.ChangeType.StagChest);

            if (CurrentStageChestInfo.Contains(chest))
                CurrentStageChestInfo.Remove(chest);

            SaveStageChestData();

            Singleton<MessageManager>.Instance.CastEvent("Data", "UseStageChest");
        }

        public void GetStageChest(List<CommonRewardData> rewardList)
        {
            // The ID is one more than the current count, so with two chests held the new one gets
            // 3.
            EDStageChestInfo chest = new EDStageChestInfo(CurrentStageChestInfo.Count + 1, rewardList);
            CurrentStageChestInfo.Add(chest);
            SaveStageChestData();

            Singleton<MessageManager>.Instance.CastEvent("Data", "GetNewStageChest");
        }

        public void SaveStageChestData()
        {
            List<EDStageChestInfoSaveData> chestSaveDatas = new List<EDStageChestInfoSaveData>();

            foreach (EDStageChestInfo stageChestInfo in CurrentStageChestInfo)
            {
                chestSaveDatas.Add(stageChestInfo.GetSaveData());
            }

            // The same record list goes to local storage and to the server copy.
            LocalSaveDataManager.Instance.SaveHeroData("_EDStageChestData", chestSaveDatas);
            Singleton<ServerDataManager>.Instance.SaveStageChestData(chestSaveDatas);
        }

        [SingletonData("LoadData")]
        public void LoadStageChestData()
        {
            CurrentStageChestInfo.Clear();

            List<EDStageChestInfoSaveData> saveDataList = LocalSaveDataManager.Instance.LoadHeroDataList<EDStageChestInfoSaveData>("_EDStageChestData");
            // With no local record the list stays empty.
            if (saveDataList != null)
            {
                foreach (EDStageChestInfoSaveData saveData in saveDataList)
                {
                    CurrentStageChestInfo.Add(new EDStageChestInfo(saveData));
                }
            }
        }

        public void LoadStageChestDataFromServer(JsonData data)
        {
            CurrentStageChestInfo.Clear();
            JsonData NewstageData = data["edStageChestData"];
            // The server sends the chest records as JSON text under
            // edStageChestData.EDStageChestData, and they are parsed here into the same save
            // records used locally.
            List<EDStageChestInfoSaveData> saveDataList = JsonHelper.JsonToClasses<EDStageChestInfoSaveData>(NewstageData["EDStageChestData"].ToString());
            if (saveDataList != null)
            {
                foreach (EDStageChestInfoSaveData saveData in saveDataList)
                {
                    CurrentStageChestInfo.Add(new EDStageChestInfo(saveData));
                }
            }
        }
    }
}
