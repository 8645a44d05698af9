// A role's fighting AI: walks to the nearest enemy and hits it at its attack interval; the player's leading hero also calls the next wave when the room is clear.
using IxdeZo.Role;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.AI
{
    public class AICpt : MonoBehaviour
    {
        /// <summary>
        /// Set when a team mate takes the lead.
        /// </summary>
        public bool OnFriendHeroCreate;
        /// <summary>
        /// Set when the stage should be cleared of the current wave before moving on.
        /// </summary>
        public bool pendingClearStage;

        private RoleCpt role;
        private float attackTimer;
        private float waveTimer;

        /// <summary>
        /// Heroes start with their AI off until the fight window starts it.
        /// </summary>
        public void OnStart()
        {
            role = GetComponent<RoleCpt>();
            attackTimer = 0f;
            waveTimer = 0f;
        }

        private void Update()
        {
            if (role == null)
            {
                role = GetComponent<RoleCpt>();
            }
            StageShell shell = IxdeZo.Utils.Singleton<StageShell>.Instance;
            // A ghost only wanders (GhostAI), even when the heroes' AI is started.
            if (role == null || role.IsDead || !shell.IsStart || shell.GamePaused || (role is Hero && ((Hero)role).IsGhostHero))
            {
                return;
            }
            // The player's hero keeps the stage's clock: the guild and world boss time limits.
            if (role == IxdeZo.Utils.Singleton<RoleManager>.Instance.MyHero())
            {
                shell.Update();
            }
            RoleCpt target = role.FindTarget();
            if (target == null)
            {
                Hero hero = role as Hero;
                if (hero != null && hero == IxdeZo.Utils.Singleton<RoleManager>.Instance.MainHero())
                {
                    CallNextWave(shell);
                }
                return;
            }
            waveTimer = 0f;
            Vector3 toTarget = target.transform.position - transform.position;
            float reach = role.RoleBehaviorData.ShootRange > 0f ? role.RoleBehaviorData.ShootRange * 5f : 1.5f;
            if (toTarget.magnitude > reach)
            {
                transform.position = Vector3.MoveTowards(transform.position, target.transform.position, role.RoleBehaviorData.MoveSpeed * Time.deltaTime);
                return;
            }
            attackTimer += Time.deltaTime;
            if (attackTimer >= role.RoleBehaviorData.AttackInterval)
            {
                attackTimer = 0f;
                role.DealDamage(target, role.AttackPower);
            }
        }

        /// <summary>
        /// One second after a room is clear, the next enemies are picked and spawned, and the
        /// boss-like fights they start are announced.
        /// </summary>
        private void CallNextWave(StageShell shell)
        {
            waveTimer += Time.deltaTime;
            if (waveTimer < 1f || shell.FightAnyBoss)
            {
                return;
            }
            waveTimer = 0f;
            SwitchSecret(shell);
            shell.m_PendingEnemyBorn = true;
            shell.PreEnemyBorn();
            bool boss = shell.m_FightingBoss, dungeonBoss = shell.m_FightingDungeonBoss, pvp = shell.m_FightingPVPEnemey;
            bool guildBoss = shell.m_FightingGuildBoss, worldBoss = shell.m_FightingWorldBoss, guildBattle = shell.m_FightingGuildBattle;
            bool invading = shell.m_InvadingGhostEnemey, defending = shell.m_DefendingGhostEnemey;
            shell.OnEnemyBorn();
            AnnounceIfStarted(!boss && shell.m_FightingBoss, "CreateBoss");
            AnnounceIfStarted(!dungeonBoss && shell.m_FightingDungeonBoss, "CreateDungeonBoss");
            AnnounceIfStarted(!pvp && shell.m_FightingPVPEnemey, "CreatePVPBoss");
            AnnounceIfStarted(!guildBoss && shell.m_FightingGuildBoss, "CreateGuildBoss");
            AnnounceIfStarted(!worldBoss && shell.m_FightingWorldBoss, "CreateWorldBoss");
            AnnounceIfStarted(!guildBattle && shell.m_FightingGuildBattle, "CreateGuildBattleEnemy");
            AnnounceIfStarted(!invading && shell.m_InvadingGhostEnemey, "CreateGhostBoss");
            AnnounceIfStarted(!defending && shell.m_DefendingGhostEnemey, "CreateInvadingGhostBoss");
        }

        /// <summary>
        /// Between waves the stage enters a requested secret area, with the chosen team mate, or
        /// leaves it when asked to (a secret boss still due is fought first); back on the normal
        /// stage the team mate goes.
        /// </summary>
        private static void SwitchSecret(StageShell shell)
        {
            if (shell.m_pendingStartSecret)
            {
                shell.m_pendingStartSecret = false;
                shell.CurrentStageType = StageShell.StageType.Secret;
                if (Singleton<IxdeZo.Data.SecretStageManager>.Instance.CurrentTeamMate != null)
                {
                    shell.AddFriendHero();
                }
                Singleton<IxdeZo.Data.MessageManager>.Instance.CastEvent("Stage", "EnterSecret");
            }
            else if (shell.m_PendingExitSecrect && !shell.m_PendingSecretBoss)
            {
                Singleton<IxdeZo.Data.MessageManager>.Instance.CastEvent("Stage", "QuitSecret");
            }
            if (shell.CurrentStageType == StageShell.StageType.Normal)
            {
                foreach (Hero friend in IxdeZo.Utils.Singleton<RoleManager>.Instance.AllHero().FindAll(h => h.IsFriendHero))
                {
                    friend.Recycle();
                }
            }
        }

        private static void AnnounceIfStarted(bool started, string key)
        {
            if (started)
            {
                Singleton<IxdeZo.Data.MessageManager>.Instance.CastEvent("Stage", key);
            }
        }
    }
}
