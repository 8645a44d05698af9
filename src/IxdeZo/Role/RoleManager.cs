// The roles on the stage: creates them from their data, finds them, and settles a fight when its last enemy or the hero falls.
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.Role
{
    public class RoleManager : IxdeZo.Utils.Singleton<RoleManager>
    {
        private readonly List<RoleCpt> roles = new List<RoleCpt>();

        /// <summary>
        /// The player's hero.
        /// </summary>
        public Hero Me { get { return MyHero(); } }

        /// <summary>
        /// Takes every role off the stage.
        /// </summary>
        public void Reset()
        {
            foreach (RoleCpt role in new List<RoleCpt>(roles))
            {
                role.Recycle();
            }
            roles.Clear();
        }

        /// <summary>
        /// Builds a role from its model and data: heroes (the player's, a team mate, a ghost) get
        /// a Hero, enemies a Monster; every role gets its AI, heroes' and bosses' models their outfit (the stage dresses
        /// the guild boss).
        /// </summary>
        public GameObject CreateRole(IRoleBehaviorData data, bool isBoss)
        {
            GameObject roleObject = MonoSingleton<RoleLib>.Instance.CreateModel(data.RoleName);
            RoleCpt role;
            if (data.IsEnemy)
            {
                Monster monster = roleObject.AddComponent<Monster>();
                monster.IsBoss = isBoss;
                role = monster;
            }
            else
            {
                Hero hero = roleObject.AddComponent<Hero>();
                role = hero;
            }
            role.Init(data);
            roleObject.AddComponent<AI.AICpt>();
            if (data.IsEnemy)
            {
                // Enemies use their skills by themselves; the stage switches a timed boss's off
                // when its time is up.
                roleObject.AddComponent<Skill.SkillAICpt>().Initialize(role);
            }
            if (data is GhostHeroData)
            {
                roleObject.AddComponent<AI.GhostAI>();
            }
            if (data.RoleType == RoleTypeEnum.Hero || isBoss)
            {
                roleObject.AddComponent<Fashion.FashionCpt>();
            }
            roles.Add(role);
            if (role is Hero && MainHero() == null)
            {
                ((Hero)role).SetMainHero();
            }
            return roleObject;
        }

        public void RemoveRole(RoleCpt role)
        {
            roles.Remove(role);
        }

        public IEnumerable<RoleCpt> Roles()
        {
            return roles;
        }

        public List<Hero> AllHero()
        {
            return roles.FindAll(r => r is Hero).ConvertAll(r => (Hero)r);
        }

        public List<Monster> Monsters()
        {
            return roles.FindAll(r => r is Monster).ConvertAll(r => (Monster)r);
        }

        public Hero MyHero()
        {
            return (Hero)roles.Find(r => r is Hero && ((Hero)r).IsMainHero);
        }

        /// <summary>
        /// The hero leading the team (the player's, unless a team mate leads).
        /// </summary>
        public Hero MainHero()
        {
            Hero leader = (Hero)roles.Find(r => r is Hero && ((Hero)r).IsLeader);
            return leader ?? MyHero();
        }

        public Monster NearestMonster(Vector3 position)
        {
            return Nearest(Monsters().ConvertAll(m => (RoleCpt)m), position) as Monster;
        }

        public Hero NearestHero(Vector3 position)
        {
            return Nearest(AllHero().FindAll(h => !h.IsGhostHero).ConvertAll(h => (RoleCpt)h), position) as Hero;
        }

        private static RoleCpt Nearest(List<RoleCpt> list, Vector3 position)
        {
            RoleCpt nearest = null;
            float best = float.MaxValue;
            foreach (RoleCpt role in list)
            {
                if (role == null || role.IsDead || !role.gameObject.activeSelf)
                {
                    continue;
                }
                float distance = (role.transform.position - position).sqrMagnitude;
                if (distance < best)
                {
                    best = distance;
                    nearest = role;
                }
            }
            return nearest;
        }

        public bool HasLivingMonster()
        {
            return NearestMonster(Vector3.zero) != null;
        }

        /// <summary>
        /// A normal monster pays its exp, gold and drop; the fight ends when no enemy is left.
        /// </summary>
        public void OnMonsterDead(Monster monster)
        {
            StageShell shell = IxdeZo.Utils.Singleton<StageShell>.Instance;
            MonsterInfo info = monster.RoleData == null ? null : monster.RoleData.Data as MonsterInfo;
            // Off the stage's list first, so a failing reward cannot leave a dead monster counted.
            roles.Remove(monster);
            try
            {
                if (info != null && (shell.m_FightingMonsterGroup || shell.m_FightingBoss))
                {
                    info.OnKilled();
                }
            }
            finally
            {
                // The fight still ends when paying the reward fails.
                EndFightIfCleared(shell);
            }
        }

        /// <summary>
        /// With no living enemy left, the fight being fought is won.
        /// </summary>
        private void EndFightIfCleared(StageShell shell)
        {
            if (HasLivingMonster())
            {
                return;
            }

            if (shell.m_FightingBoss)
            {
                shell.m_FightingBoss = false;
                Singleton<MessageManager>.Instance.CastEvent("Stage", "StageClear");
                shell.SwitchVisualScene();
            }
            else if (shell.m_FightingDungeonBoss)
            {
                shell.m_FightingDungeonBoss = false;
                Singleton<DungeonManager>.Instance.OnDungeonStageClear();
            }
            else if (shell.m_FightingPVPEnemey)
            {
                shell.m_FightingPVPEnemey = false;
                Singleton<PvpManager>.Instance.OnPvpFightEnd(true);
                Singleton<MessageManager>.Instance.CastEvent("Stage", "PvpClear");
            }
            else if (shell.m_FightingGuildBattle)
            {
                shell.m_FightingGuildBattle = false;
                Singleton<GuildBattleManager>.Instance.EndBattleFight(true);
            }
            else if (shell.m_InvadingGhostEnemey)
            {
                shell.m_InvadingGhostEnemey = false;
                Singleton<InvadeDataManager>.Instance.FightWin();
                Singleton<MessageManager>.Instance.CastEvent("Stage", "DefeatInvadeEnemey");
            }
            else if (shell.m_DefendingGhostEnemey)
            {
                shell.m_DefendingGhostEnemey = false;
                Singleton<InvadeDataManager>.Instance.DefenseWin();
                Singleton<MessageManager>.Instance.CastEvent("Stage", "DefeatInvadeEnemey");
            }
            else if (shell.m_FightingGuildBoss)
            {
                shell.m_FightingGuildBoss = false;
                MyHero().EndGuildBossFight();
            }
            else if (shell.m_FightingWorldBoss)
            {
                shell.m_FightingWorldBoss = false;
                MyHero().EndWorldBossFight();
            }
            else if (shell.m_FightingSecretBoss)
            {
                shell.m_FightingSecretBoss = false;
                Singleton<SecretStageManager>.Instance.OnSecretBossClear();
                if (shell.m_PendingExitSecrect)
                {
                    Singleton<MessageManager>.Instance.CastEvent("Stage", "QuitSecret");
                }
            }
            else
            {
                shell.m_FightingMonsterGroup = false;
                shell.m_FightingSecretMonsterGroup = false;
            }
        }

        /// <summary>
        /// The player's hero fell: the fight is lost, the stage moves on and the hero stands up
        /// again with full HP.
        /// </summary>
        public void OnMainHeroDead(Hero hero)
        {
            StageShell shell = IxdeZo.Utils.Singleton<StageShell>.Instance;
            if (shell.m_FightingPVPEnemey)
            {
                shell.m_FightingPVPEnemey = false;
                Singleton<PvpManager>.Instance.OnPvpFightEnd(false);
                Singleton<MessageManager>.Instance.CastEvent("Stage", "PvpClear");
            }
            else if (shell.m_FightingGuildBattle)
            {
                shell.m_FightingGuildBattle = false;
                Singleton<GuildBattleManager>.Instance.EndBattleFight(false);
            }
            else if (shell.m_InvadingGhostEnemey)
            {
                shell.m_InvadingGhostEnemey = false;
                Singleton<InvadeDataManager>.Instance.FightLose();
                Singleton<MessageManager>.Instance.CastEvent("Stage", "LoseInvade");
            }
            else if (shell.m_DefendingGhostEnemey)
            {
                shell.m_DefendingGhostEnemey = false;
                Singleton<InvadeDataManager>.Instance.DefenseLose();
                Singleton<MessageManager>.Instance.CastEvent("Stage", "LoseInvade");
            }
            else if (shell.m_FightingGuildBoss)
            {
                shell.m_FightingGuildBoss = false;
                hero.EndGuildBossFight();
            }
            else if (shell.m_FightingWorldBoss)
            {
                shell.m_FightingWorldBoss = false;
                hero.EndWorldBossFight();
            }
            else if (shell.m_FightingDungeonBoss)
            {
                shell.m_FightingDungeonBoss = false;
                Singleton<MessageManager>.Instance.CastEvent("Stage", "DungeonFail");
            }
            else if (shell.m_FightingBoss)
            {
                shell.m_FightingBoss = false;
                Singleton<MessageManager>.Instance.CastEvent("Stage", "StageFail");
            }
            else if (shell.CurrentStageType == StageShell.StageType.Secret)
            {
                Singleton<MessageManager>.Instance.CastEvent("Stage", "QuitSecretOnDead");
            }
            shell.m_FightingMonsterGroup = false;
            shell.SwitchSceneOnHeroDead();
            hero.RestoreHP(1f);
        }
    }
}
