/*
 * Listens for "NewCombatLog" on the "Stage" channel and counts damage dealt by the main hero
 * according to the fight that is active. PVP damage is passed on as a "PvpDamageAccount" event.
 * Guild boss, world boss and guild battle damage is added to each manager's running total.
 */
using System.Collections;
using XLua;
using UnityEngine;
using cilex;
using FensaVel.UI;

namespace IxdeZo.Data
{
    /// <summary>
    /// 战斗伤害统计
    /// </summary>
    [LuaCallCSharp]
    [Hotfix]
    public class DamageAccount : Singleton<DamageAccount>
    {
        public DamageAccount()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (key == "NewCombatLog")
            {
                // The log arrives as an object in the hashtable under "newValue" and is cast back
                // to CombatLog in DealDamage.
                DealDamage(hash["newValue"]);
            }
        }

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            MessageManager.Instance.AddListener(EventHandler, "Stage");
        }

        public void DealDamage(object value)
        {
            // Both casts use as, so a value that is not a CombatLog, or a source that is not a
            // Hero, gives null, and the member access that follows throws NullReferenceException.
            CombatLog thisLog = value as CombatLog;
            IxdeZo.Role.Hero _SourceHero = thisLog.SourceRole as IxdeZo.Role.Hero;
#region 排除上阵的佣兵
            // The flags are checked in this order and only the first true one counts. The three
            // running totals truncate DamageValue to int before adding it.
            if (_SourceHero.IsMainHero && IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.m_FightingPVPEnemey)
            {
                MessageManager.Instance.CastEvent("Data", "PvpDamageAccount", MMUIHelper.Hash("newValue", thisLog.DamageValue));
            }
            else if (_SourceHero.IsMainHero && IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.m_FightingGuildBoss)
            {
                GuildDataManager.Instance.FightDamageCount += (int)thisLog.DamageValue;
            }
            else if (_SourceHero.IsMainHero && IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.m_FightingWorldBoss)
            {
                WorldBossManager.Instance.LastFightDamageCount += (int)thisLog.DamageValue;
            }
            else if (_SourceHero.IsMainHero && IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.m_FightingGuildBattle)
            {
                GuildBattleManager.Instance.LastFightDamageCount += (int)thisLog.DamageValue;
            }
#endregion
        }
    }
}
