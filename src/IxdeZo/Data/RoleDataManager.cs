// Turns the data logic's heroes and monsters into stage roles (the stage's IRoleManagerLogic); Me is the player's hero.
using System.Collections.Generic;
using IxdeZo.DataInterface;
using IxdeZo.Role;
using UnityEngine;

namespace IxdeZo.Data
{
    public class RoleDataManager : MonoSingleton<RoleDataManager>, IRoleManagerLogic
    {
        /// <summary>
        /// Both are set only by InitRoleDataLogic; a GiveMe call before it fails with a null
        /// reference.
        /// </summary>
        private IRoleHeroDataLogic heroLogic;
        private IRoleMonsterDataLogic monsterLogic;

        /// <summary>
        /// The role of the player's hero, made by the last GiveMeAHero.
        /// </summary>
        public static RoleData Me { get; private set; }

        public void InitRoleDataLogic(IRoleHeroDataLogic heroDataLogic, IRoleMonsterDataLogic monsterDataLogic)
        {
            heroLogic = heroDataLogic;
            monsterLogic = monsterDataLogic;
        }

        /// <summary>
        /// Each call wraps the hero data in a new RoleData and replaces Me.
        /// </summary>
        public IRoleBehaviorData GiveMeAHero()
        {
            Me = new RoleData(heroLogic.GetHeroIRoleData()) { IsEnemy = false };
            return Me;
        }

        public List<IRoleBehaviorData> GiveMeFriendHero()
        {
            // The cast holds because ToRoles creates only RoleData; friend heroes switch from the
            // enemy default to friendly.
            List<IRoleBehaviorData> list = ToRoles(heroLogic.GetFriendIRoleData());
            foreach (IRoleBehaviorData role in list)
            {
                ((RoleData)role).IsEnemy = false;
            }
            return list;
        }

        /// <summary>
        /// Monster lists keep the constructor's enemy default.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeSomeMonster() { return ToRoles(monsterLogic.GetSomeMonsterIRoleData()); }
        public List<IRoleBehaviorData> GiveMeCoinMonster() { return ToRoles(monsterLogic.GetCoinMonsterIRoleData()); }
        public List<IRoleBehaviorData> GiveMeExpMonster() { return ToRoles(monsterLogic.GetExpMonsterIRoleData()); }
        public List<IRoleBehaviorData> GiveMeBoss() { return ToRoles(monsterLogic.GetBossIRoleData()); }
        public List<IRoleBehaviorData> GiveMeDungeonBoss() { return ToRoles(monsterLogic.GetDungeonBossIRoleData()); }
        public List<IRoleBehaviorData> GiveMeGuildBoss() { return ToRoles(monsterLogic.GetGuildBossIRoleData()); }
        public List<IRoleBehaviorData> GiveMeWorldBoss() { return ToRoles(monsterLogic.GetWorldBossIRoleData()); }
        public List<IRoleBehaviorData> GiveMePVPEnemey() { return ToRoles(monsterLogic.GetPVPEnemyIRoleData()); }
        public List<IRoleBehaviorData> GiveMeGuildBattleEnemy() { return ToRoles(monsterLogic.GetGuildBattleEnemyIRoleData()); }
        public List<IRoleBehaviorData> GiveMeSomeSecretMonster() { return ToRoles(monsterLogic.GetSecretMonsterIRoleData()); }
        public List<IRoleBehaviorData> GiveMeSecretBoss() { return ToRoles(monsterLogic.GetSecretBossIRoleData()); }

        /// <summary>
        /// Makes one new RoleData per entry, in input order; an empty input gives an empty list.
        /// Fresh wrappers on each call mean skill state is not shared between calls.
        /// </summary>
        private static List<IRoleBehaviorData> ToRoles(List<IRoleData> dataList)
        {
            List<IRoleBehaviorData> roles = new List<IRoleBehaviorData>();
            foreach (IRoleData data in dataList)
            {
                roles.Add(new RoleData(data));
            }
            return roles;
        }
    }
}
