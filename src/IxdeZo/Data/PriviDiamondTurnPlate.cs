/*
 * Runs the privilege diamond wheel, whose rewards and cost depend on which turn comes next. Config
 * rows are grouped by their get_time turn number. A spin draws from the next turn's list and
 * grants the reward value minus that turn's cost as diamonds. It then counts the turn and sends
 * both counters to the server.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using LitJson;
using IxdeZo.Utils;

namespace IxdeZo.Data
{
    public class PriviDiamondTurnPlateSaveData
    {
        public int CurAvailableTimes;
        public int TurnedTimes;
    }

    public class PriviDiamondTurnPlate : TurnPlate
    {
        public Dictionary<int, List<PlateRewardInfo>> RewardsBasedOnTurnTime = new Dictionary<int, List<PlateRewardInfo>>();
        public Dictionary<int, int> TurnCostDic = new Dictionary<int, int>();

        public ObscuredInt NextAvailablePrivilege
        {
            get
            {
                // Walks the privilege list in order and stops at the first entry whose
                // DiamondPlateTime still exceeds TurnedTimes. If none does, the last ID is
                // returned, and 0 for an empty list.
                var id = 0;
                foreach (var privilege in MonoSingleton<LocalData>.Instance.PrivilegeDataList)
                {
                    id = privilege.ID;
                    if (privilege.DiamondPlateTime - TurnedTimes > 0)
                    {
                        break;
                    }
                }
                return id;
            }
        }

        public ObscuredInt CurrentCost
        {
            get
            {
                // Reads the next turn's cost and falls back to the current turn once no further
                // turn is configured. With costs for turns 1 to 5, TurnedTimes 2 reads turn 3 and
                // TurnedTimes 5 reads turn 5. If neither key exists, the indexer throws
                // KeyNotFoundException.
                return TurnCostDic[TurnCostDic.ContainsKey(TurnedTimes + 1) ? TurnedTimes + 1 : TurnedTimes];
            }
        }

        public List<PlateRewardInfo> CurrentRewardInfoList
        {
            get
            {
                // The key is chosen through TurnCostDic; each config row adds its get_time to both
                // dictionaries.
                return RewardsBasedOnTurnTime[TurnCostDic.ContainsKey(TurnedTimes + 1) ? TurnedTimes + 1 : TurnedTimes];
            }
        }

        public override int GetMaxTurnTimes()
        {
            return Singleton<PrivilegeManager>.Instance.Privilege.DiamondPlateTime;
        }

        public void InitTurnCost(int turnIndex, int cost)
        {
            if (!TurnCostDic.ContainsKey(turnIndex))
            {
                // Only the first cost seen for a turn is kept.
                TurnCostDic.Add(turnIndex, cost);
            }
        }

        public void AddReward(PrivilegeDiamondData prData)
        {
            PlateRewardInfo diamond = new PlateRewardInfo(prData);
            if (!RewardsBasedOnTurnTime.ContainsKey(prData.get_time))
            {
                RewardsBasedOnTurnTime.Add(prData.get_time, new List<PlateRewardInfo>());
            }
            RewardsBasedOnTurnTime[prData.get_time].Add(diamond);
        }

        public override PlateRewardInfo GetPlateReward()
        {
            var randomReward = RandomHelper.GetRandomList<PlateRewardInfo>(CurrentRewardInfoList, 1)[0];

            // The cost and the reward are settled as one diamond amount: a 100-diamond reward at a
            // cost of 30 grants 70, and a cost above the reward gives a negative amount.
            CommonRewardData diamondCost = new CommonRewardData(CommonRewardType.Diamond, randomReward.Reward.Value - CurrentCost);
            // CurrentCost has to be read before this increment, because it depends on TurnedTimes.
            TurnedTimes++;

            RewardHelper.GetReward(diamondCost, RewardSourceType.Activity);
            RewardHelper.RewardFigureOut(IxviVexDataLog.ChangeType.DiamondPlate, new CommonRewardData[] { diamondCost });

            Singleton<MessageManager>.Instance.CastEvent("Data", "GetDiamondPlateReward");

            SavePrivilegeDiamondData();
            return randomReward;
        }

        public void SavePrivilegeDiamondData()
        {
            JsonData data = Json.GetJsonDataWithUUID();
            PriviDiamondTurnPlateSaveData saveData = new PriviDiamondTurnPlateSaveData();

            saveData.CurAvailableTimes = CurAvailableTimes;
            saveData.TurnedTimes = TurnedTimes;

            data["privilege_plate"] = (JsonData)JsonHelper.Serialize(saveData);
            MonoSingleton<ServerManager>.Instance.Send("updateHeroPriviPlate", data);
        }

        public void LoadPrivilegeDiamondData(PriviDiamondTurnPlateSaveData saveData)
        {
            TurnedTimes = saveData.TurnedTimes;
            CurAvailableTimes = saveData.CurAvailableTimes;
        }

        public override void ClearDatas()
        {
            base.ClearDatas();
            RewardsBasedOnTurnTime.Clear();
            TurnCostDic.Clear();
        }
    }
}
