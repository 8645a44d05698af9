/*
 * Owns the two wheels, fills their reward tables from server config and their counters from the
 * hero's save, and earns boss-kill turns from stage events. HandleTurnPlateData clears both
 * wheels, which also zeroes their counters. It therefore has to run before
 * HandleUserOtherRewardsData, or the loaded counts are lost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using IxdeZo.Utils;

namespace IxdeZo.Data
{
    [XLua.Hotfix(XLua.HotfixFlag.Stateless), XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class TurnPlateManager : Singleton<TurnPlateManager>
    {
        public BossKillTurnPlate BossKillTurnPlate;
        public PriviDiamondTurnPlate PriviDiamondTurnPlate;

        public TurnPlateManager()
        {
            BossKillTurnPlate = new BossKillTurnPlate();
            PriviDiamondTurnPlate = new PriviDiamondTurnPlate();
        }

        public void DataEventHandler(string key, Hashtable hash)
        {
            if (key == "StageClear" || key == "RushStage")
            {
                // Kills are only counted while fewer turns are banked than remain under the cap.
                // With a cap of 3, one turn used and two banked, nothing is counted.
                if (BossKillTurnPlate.CurAvailableTimes < BossKillTurnPlate.LeftTurnTimes)
                {
                    BossKillTurnPlate.BossKilledNum++;
                    // Every tenth counted kill resets the counter and banks one turn.
                    if (BossKillTurnPlate.BossKilledNum == 10)
                    {
                        BossKillTurnPlate.BossKilledNum = 0;
                        BossKillTurnPlate.CurAvailableTimes++;
                    }
                    BossKillTurnPlate.SaveBossKillPlateData();
                }
            }
        }

        [SingletonData("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            // The same handler listens on both channels and reacts only to the two stage keys.
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Stage");
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
        }

        public void HandleTurnPlateData(JsonData data)
        {
            BossKillTurnPlate.ClearDatas();
            PriviDiamondTurnPlate.ClearDatas();

            JsonData plateDatas = data["turnPlateData"];
            string json1 = plateDatas["bkData"].ToJson();
            string json2 = plateDatas["pdData"].ToJson();
            List<PlateRewardData> localPlateDatas = JsonHelper.JsonToClasses<PlateRewardData>(json1);
            localPlateDatas.ForEach(delegate (PlateRewardData reward)
            {
                BossKillTurnPlate.AddReward(reward);
            });
            List<PrivilegeDiamondData> localPriviDiamondDatas = JsonHelper.JsonToClasses<PrivilegeDiamondData>(json2);
            localPriviDiamondDatas.ForEach(delegate (PrivilegeDiamondData reward)
            {
                PriviDiamondTurnPlate.AddReward(reward);
                // Each privilege row adds a reward under its get_time turn and sets that turn's
                // cost.
                PriviDiamondTurnPlate.InitTurnCost(reward.get_time, reward.diamond_cost);
            });

        }

        public void HandleUserOtherRewardsData(JsonData data)
        {
            JsonData otherData = data["heroOtherRewardsData"];
            // Both save records arrive as JSON text inside heroOtherRewardsData.
            BossKillTurnPlateSaveData plateData = JsonHelper.Deserialize<BossKillTurnPlateSaveData>(otherData["plate"].ToString());
            PriviDiamondTurnPlateSaveData priviDiamondData = JsonHelper.Deserialize<PriviDiamondTurnPlateSaveData>(otherData["privilege_plate"].ToString());
            BossKillTurnPlate.LoadBossKillPlateData(plateData);
            PriviDiamondTurnPlate.LoadPrivilegeDiamondData(priviDiamondData);
        }
    }
}
