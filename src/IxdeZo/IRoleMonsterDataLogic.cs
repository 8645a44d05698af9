/*
 * Each method returns the enemy roles for one kind of fight: ordinary, coin and experience stages,
 * bosses, dungeon, guild and world bosses, PVP and guild battle enemies, and secret stages.
 * Callers choose the method by fight type.
 */
using System.Collections.Generic;
using IxdeZo.DataInterface;

namespace IxdeZo
{
    /// <summary>
    /// Supplies the enemies of each kind of fight.
    /// </summary>
    public interface IRoleMonsterDataLogic
    {
        List<IRoleData> GetSomeMonsterIRoleData();
        List<IRoleData> GetCoinMonsterIRoleData();
        List<IRoleData> GetExpMonsterIRoleData();
        List<IRoleData> GetBossIRoleData();
        List<IRoleData> GetDungeonBossIRoleData();
        List<IRoleData> GetGuildBossIRoleData();
        List<IRoleData> GetWorldBossIRoleData();
        List<IRoleData> GetPVPEnemyIRoleData();
        List<IRoleData> GetGuildBattleEnemyIRoleData();
        List<IRoleData> GetSecretMonsterIRoleData();
        List<IRoleData> GetSecretBossIRoleData();
    }
}
