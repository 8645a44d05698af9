/*
 * Keeps the hero's best stage, best fight power and fast-fight count as ObscuredInt properties
 * whose setters save at once. The two plain int fields are saved only when some Save runs. "Data"
 * messages drive the first two: SetCurMaxStage raises MaxStage but never lowers it, and FastFight
 * adds one to the count. InitNewHeroData and SetSaveData write the backing fields directly, so
 * they trigger no save.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's running statistics: the farthest stage reached, the best fight power, the fast
    /// fights done, boss failures and the fast-fight tip state. Saved locally and to the server.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class GameStatisticsData : Singleton<GameStatisticsData>
    {
        const string SaveKey = "_GameStatisticsData";

        ObscuredInt maxStage = 1;
        /// <summary>
        /// The farthest stage the hero has reached (follows the hero's CurMaxStage upwards).
        /// </summary>
        public ObscuredInt MaxStage
        {
            get { return maxStage; }
            // Every set writes the local save and sends to the server, so a loop of sets saves
            // once per step.
            set { maxStage = value; Save(); }
        }

        ObscuredInt maxFight = 0;
        public ObscuredInt MaxFight
        {
            get { return maxFight; }
            set { maxFight = value; Save(); }
        }

        ObscuredInt totalFastFightNum = 0;
        public ObscuredInt TotalFastFightNum
        {
            get { return totalFastFightNum; }
            set { totalFastFightNum = value; Save(); }
        }

        /// <summary>
        /// Boss fights lost (the fight window counts them for its tips).
        /// </summary>
        public int KillBossFailTimes;

        /// <summary>
        /// 0: the fast-fight tip was never shown, 1: it shows.
        /// </summary>
        public int FastFightState;

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
        }

        void DataEventHandler(string key, Hashtable hash)
        {
            if (key == "SetCurMaxStage")
            {
                // The hash value must be a boxed ObscuredInt, or this cast throws. With maxStage
                // 12, a newValue of 10 changes nothing, while 15 sets 15 and saves.
                int stage = (int)(ObscuredInt)hash["newValue"];
                if (stage > (int)maxStage)
                {
                    MaxStage = stage;
                }
            }
            if (key == "FastFight")
            {
                // One fast-fight event means one increment and one save.
                TotalFastFightNum = totalFastFightNum + 1;
            }
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            // Resetting for a new hero writes the fields without saving.
            maxStage = 1;
            maxFight = 0;
            totalFastFightNum = 0;
            KillBossFailTimes = 0;
            FastFightState = 0;
        }

        GameStatisticsSaveData GetSaveData()
        {
            return new GameStatisticsSaveData
            {
                MaxStage = (int)maxStage,
                MaxFight = (int)maxFight,
                TotalFastFightNum = (int)totalFastFightNum,
                KillBossFailTimes = KillBossFailTimes,
                FastFightState = FastFightState
            };
        }

        void SetSaveData(GameStatisticsSaveData data)
        {
            maxStage = data.MaxStage;
            maxFight = data.MaxFight;
            totalFastFightNum = data.TotalFastFightNum;
            KillBossFailTimes = data.KillBossFailTimes;
            FastFightState = data.FastFightState;
        }

        public void Save()
        {
            // Without a current hero nothing is saved, including from the property setters.
            if (User.Me.CurHero == null)
            {
                return;
            }
            GameStatisticsSaveData data = GetSaveData();
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, data);
            Singleton<ServerDataManager>.Instance.SaveServerGameStatistics(data);
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            GameStatisticsSaveData data = LocalSaveDataManager.Instance.LoadHeroData<GameStatisticsSaveData>(SaveKey);
            // With no local save, the current values are kept.
            if (data != null)
            {
                SetSaveData(data);
            }
        }

        public void LoadServerSaveData(JsonData data)
        {
            string json = ServerSaveReader.GetJson(data, "gameStatisticData", "GameStatisticData");
            // Without server JSON, the current values are kept.
            if (json != null)
            {
                SetSaveData(JsonHelper.Deserialize<GameStatisticsSaveData>(json));
            }
        }
    }
}
