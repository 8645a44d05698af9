/*
 * Base wheel holding a reward list, the turns used and the turns available, with the turn cap left
 * to subclasses (zero here). LeftTurnTimes is the cap minus the turns used, so a cap of 3 after
 * one spin leaves 2.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    public class TurnPlate
    {
        public int CurAvailableTimes;
        public int TurnedTimes;
        public List<PlateRewardInfo> AllRewardInfo = new List<PlateRewardInfo>();

        public int LeftTurnTimes
        {
            get
            {
                return GetMaxTurnTimes() - TurnedTimes;
            }
        }

        public virtual PlateRewardInfo GetPlateReward()
        {
            // Draws one entry through RandomHelper and counts the turn; subclasses call this or
            // replace it.
            PlateRewardInfo reward = RandomHelper.GetRandomList<PlateRewardInfo>(AllRewardInfo, 1)[0];
            TurnedTimes++;
            return reward;
        }

        public virtual int GetMaxTurnTimes()
        {
            return 0;
        }

        public void AddReward(PlateRewardData prData)
        {
            PlateRewardInfo reward = new PlateRewardInfo(prData);
            AllRewardInfo.Add(reward);
        }

        public virtual void ClearDatas()
        {
            TurnedTimes = 0;
            CurAvailableTimes = 0;
            AllRewardInfo.Clear();
        }
    }
}
