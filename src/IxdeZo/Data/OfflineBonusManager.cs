/*
 * Computes and grants idle rewards for time spent away. ProcessOfflineBonus measures the minutes
 * since LastQuitTime on the server clock and builds an OfflineBonusInfo through GetOfflineBonus.
 * When more than one minute has passed, it hands that info to GetBonusReward, which credits gold,
 * experience and equipment and saves at once. GetFastFightBonus reuses the same calculation with a
 * minute count taken from the fast-fight counter and shows the result in a popup.
 */
namespace IxdeZo.Data
{
    #region Models

    using FensaVel.UI;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using XLua;

    [LuaCallCSharp(GenFlag.No)]
    public class OfflineBonusInfo
    {
        //离线时间
        public float totalMin;

        public int hour;

        public int min;

        public int Exp;

        public int Gold;

        public List<EquipInfo> EquipList = new List<EquipInfo>();
    }

    #endregion Models

    /// <summary>
    /// 战斗离线奖励
    /// </summary>
    [Hotfix(HotfixFlag.Stateless), LuaCallCSharp(GenFlag.No)]
    public class OfflineBonusManager : Singleton<OfflineBonusManager>
    {
        /// <summary>
        /// Starts at DateTime.MinValue. If it is never set before ProcessOfflineBonus runs, the
        /// elapsed span covers the whole server time since that minimum.
        /// </summary>
        public DateTime LastQuitTime = DateTime.MinValue;

        public DateTime LastBonusGetTime = DateTime.MinValue;

        public OfflineBonusInfo CachedOfflineBonus;

        public float VigorousTime;

        #region 外部方法

        /// <summary>
        /// 离线奖励计算
        /// </summary>
        public double ProcessOfflineBonus()
        {
            var offMin = ((TimeSpan)(MonoSingleton<ServerManager>.Instance.CurrentServerTime - LastQuitTime)).TotalMinutes;
            // The bonus is calculated and cached even at one minute or less; only the granting
            // below depends on offMin.
            CachedOfflineBonus = GetOfflineBonus(offMin);

            Debug.Log(@"尝试获取離線奖励, 当前时间:" + MonoSingleton<ServerManager>.Instance.CurrentServerTime
                + @" 上次離線时间:" + LastQuitTime);

            if (offMin > 1)
            {
                Debug.Log("获取離線奖励, 離線时间:" + offMin);

                GetBonusReward(CachedOfflineBonus);
                LastBonusGetTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            }

            // Vigour grows by one unit per 15 offline minutes on top of the saved value, is capped
            // at 15, and totals under 1 drop to 0. For example, a saved 2 plus 60 minutes away
            // gives 2 + 4 = 6. Nothing here writes the result back to PlayerPrefs.
            VigorousTime = PlayerPrefs.GetFloat(User.Me.CurHero.BaseKey + "_VigorousTime", 0) + (float)offMin / 15;
            VigorousTime = VigorousTime >= 15 ? 15 : VigorousTime;
            VigorousTime = VigorousTime < 1 ? 0 : VigorousTime;

            PlayerPrefs.Save();

            return offMin;
        }

        public void GetFastFightBonus()
        {
            // The counter is capped at 120 and then 120 is added, so GetOfflineBonus receives
            // between 120 and 240 as its minute count. For example, a counter of 30 gives 150.
            var totalHour = Singleton<GameStatisticsData>.Instance.TotalFastFightNum >= 120 ? 120 : (int)Singleton<GameStatisticsData>.Instance.TotalFastFightNum;
            var data = GetOfflineBonus(totalHour + 120);
            GetBonusReward(data);
            Singleton<MessageManager>.Instance.CastEvent("Data", "FastFight");
            MMUIManager.Instance.OpenWindow("OfflineBonusPopup", MMUIHelper.Hash("BonusData", data));
        }

        #endregion 外部方法

        #region Hotfix

        public override void InitNewHeroData()
        {
            VigorousTime = 0;
        }

        /// <summary>
        /// Exp and gold are minutes × stage rate × (1 + type bonus) × (1 + offline bonus),
        /// truncated to int; for example, 90 × 10 × 1.5 × 1.2 = 1620. Each equipment count uses a
        /// random 0.7 to 1.3 factor, so results differ between calls. The hour and min fields split
        /// the truncated minutes, so 150.7 gives 2 h 30 min.
        /// </summary>
        public OfflineBonusInfo GetOfflineBonus(double totalMin)
        {
            var stage = Singleton<StageManager>.Instance.CurrentStage;
            var result = new OfflineBonusInfo();

            BonusManager.UpdateBonusDic();

            result.Exp = (int)(totalMin * stage.ExpPerMin * (1 + BonusManager.BonusDic[BonusEnum.AllExtraExp]) * (1 + BonusManager.BonusDic[BonusEnum.OfflineBonus]));
            result.Gold = (int)(totalMin * stage.GoldPerMin * (1 + BonusManager.BonusDic[BonusEnum.AllExtraGold]) * (1 + BonusManager.BonusDic[BonusEnum.OfflineBonus]));
            //装备
            foreach (var item in stage.EquipDropNumDic)
            {
                var type = item.Key;
                //掉落随机 70% ~ 130%

                var itemCount = (int)(item.Value * totalMin * UnityEngine.Random.Range(0.7f, 1.3f) * (1 + Singleton<PetManager>.Instance.AddEquipDrop));
                for (int i = 0; i < itemCount; i++)
                {
                    result.EquipList.Add(Singleton<EquipManager>.Instance.CreateEquip(stage.EDropLevel, type, true));
                }
            }
            result.hour = (int)(totalMin / 60);
            result.min = (int)(totalMin - result.hour * 60);
            result.totalMin = (float)totalMin;
            return result;
        }

        /// <summary>
        /// Gold is added directly, and the reward log records gold only. Equipment data and the
        /// local cache are then saved immediately, so the grant is stored before the method
        /// returns.
        /// </summary>
        private void GetBonusReward(OfflineBonusInfo bonus)
        {
            var curHero = User.Me.CurHero;
            curHero.Gold += bonus.Gold;
            User.Me.CurHero.AddExp(bonus.Exp);
            bonus.EquipList.ForEach(equip => User.Me.CurHero.AddNewEquipToBag(equip, false));
            RewardHelper.RewardFigureOut(
                IxviVexDataLog.ChangeType.FastFight,
                new CommonRewardData(CommonRewardType.Gold, bonus.Gold));
            User.Me.CurHero.SaveEquipData();
            MonoSingleton<LocalCacheDataManager>.Instance.SaveImmediately(); //手动保存
        }

        #endregion Hotfix
    }
}
