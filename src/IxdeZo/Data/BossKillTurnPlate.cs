/*
 * Keeps the boss-kill wheel: a kill counter plus the inherited turn counts, capped at three turns.
 * A spin draws a reward through the base class, grants and logs it, spends one available turn and
 * sends the three counters to the server. LoadBossKillPlateData restores them from the same save
 * shape.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using LitJson;
using IxdeZo.Utils;

namespace IxdeZo.Data
{
    /// <summary>
    /// The server save shape for this wheel; SaveBossKillPlateData writes its three fields and
    /// LoadBossKillPlateData reads them back one to one.
    /// </summary>
    public class BossKillTurnPlateSaveData
    {
        public int CurAvailableTimes;
        public int TurnedTimes;
        public int BossKilledNum;
    }

    public class BossKillTurnPlate : TurnPlate
    {
        public int BossKilledNum;

        public bool IsOpen
        {
            get
            {
                return Singleton<EDActivityManager>.Instance.CheckActivityModel(ActivityModel.幸运大转盘);
            }
        }

        public override int GetMaxTurnTimes()
        {
            return 3;
        }

        public override PlateRewardInfo GetPlateReward()
        {
            var randomReward = base.GetPlateReward();
            RewardHelper.GetReward(randomReward.Reward, RewardSourceType.Activity);
            RewardHelper.RewardFigureOut(IxviVexDataLog.ChangeType.DiamondPlate, new CommonRewardData[] { randomReward.Reward });
            Singleton<MessageManager>.Instance.CastEvent("Data", "GetPlateReward");

            // The base call has already added one to TurnedTimes, and this spends one earned turn,
            // so both counters move on each spin.
            CurAvailableTimes--;
            SaveBossKillPlateData();
            Singleton<MessageManager>.Instance.CastEvent("Activity", "RefreshActivityData");
            return randomReward;
        }

        public void SaveBossKillPlateData()
        {
            JsonData data = Json.GetJsonDataWithUUID();
            BossKillTurnPlateSaveData saveData = new BossKillTurnPlateSaveData();

            saveData.BossKilledNum = BossKilledNum;
            saveData.CurAvailableTimes = CurAvailableTimes;
            saveData.TurnedTimes = TurnedTimes;
            // The record is serialized to a JSON string and stored as that string under "plate",
            // not as a nested object.
            data["plate"] = (JsonData)JsonHelper.Serialize(saveData);
            MonoSingleton<ServerManager>.Instance.Send("updateHeroPlate", data);
        }

        public void LoadBossKillPlateData(BossKillTurnPlateSaveData saveData)
        {
            BossKilledNum = saveData.BossKilledNum;
            TurnedTimes = saveData.TurnedTimes;
            CurAvailableTimes = saveData.CurAvailableTimes;
        }

        public override void ClearDatas()
        {
            base.ClearDatas();
            BossKilledNum = 0;
        }
    }
}
