/*
 * Runs the stage as one shared controller: a chained five-phase load, the main hero, optional
 * friend and ghost heroes, and every special encounter, each tracked by a pending flag and a
 * fighting flag. Each Start method sets a pending flag and casts a "Stage" event. PreEnemyBorn
 * then picks roles by the same flag priority and preloads them into rolesToBorn. OnEnemyBorn
 * spawns them through GenEnemyes and turns the pending flag into its fighting flag. Update times
 * guild and world boss fights, and ResetGame clears most flags and recycles every role. Initialize
 * must run before Start, and PreEnemyBorn before OnEnemyBorn.
 */
namespace IxdeZo.Stage
{
    using IxdeZo.Camera;
    using IxdeZo.Data;
    using IxdeZo.DataInterface;
    using IxdeZo.Fashion;
    using IxdeZo.Misc;
    using IxdeZo.Role;
    using IxdeZo.Skill;
    using IxdeZo.Utils;
    using IxdeZo.Visual;
    using FensaVel.UI;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using XLua;

    /// <summary>
    /// XLua attributes that mark the class for Lua hotfix patching and for calls from Lua into C#.
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class StageShell : Singleton<StageShell>
    {
        /// <summary>
        /// Pending flags are set by the Start methods and cleared by OnEnemyBorn once the matching
        /// enemy has spawned.
        /// </summary>
        public bool m_PendingSecretBoss;
        public bool m_PendingBoss;
        /// <summary>
        /// OnEnemyBorn takes a pending special branch only while this is below 1; otherwise it runs
        /// the common monster branch, which decrements it. Starting from 2, the common branch runs
        /// twice (2→1→0) before a pending branch can be taken, and further common waves push it
        /// below zero.
        /// </summary>
        public int m_PendingBossCountDown;
        public bool m_PendingDungeonBoss;
        public bool m_PendingPVPEnemey;
        public bool m_PendingInvadingGhostEnemey;
        public bool m_PendingGhostEnemey;
        public bool m_PendingGuildBoss;
        public bool m_PendingWorldBoss;
        public bool m_PendingGuildBattle;
        /// <summary>
        /// Spawn points for enemies. GenEnemyes sorts this list in place by distance to the main
        /// hero, and it must hold at least as many points as there are roles to spawn.
        /// </summary>
        public List<Vector3> EnemyPosList;
        /// <summary>
        /// Set at the end of Start and cleared by ResetGame. The ghost methods and CanBeInvaded
        /// check it.
        /// </summary>
        public bool IsStart;
        public bool GamePaused;
        /// <summary>
        /// One progress sub-range for each loading phase, indexed by loadIndex.
        /// </summary>
        private List<LoadPhasePair> loadPhasePairs = new List<LoadPhasePair>();
        /// <summary>
        /// Set by Start, so any later Initialize takes the FakeOutter path instead of rebuilding
        /// the load phases.
        /// </summary>
        private bool isInitialized;
        private Action<float> _loadProgressAction;
        /// <summary>
        /// Current loading phase. onMapLoadProgress advances it each time a phase reports
        /// completion.
        /// </summary>
        private int loadIndex;
        public bool m_pendingStartSecret;
        public StageType CurrentStageType;
        public bool m_PendingExitSecrect;
        /// <summary>
        /// The current ghost object. AddGhostHero and RequestAGhost treat an inactive object the
        /// same as having no ghost.
        /// </summary>
        private GameObject ghostHero;
        private IRoleBehaviorData ghostHeroData;
        private string ghostUserName;
        /// <summary>
        /// Set to true by every Start method that begins a special encounter.
        /// </summary>
        public bool ShowBossIntroFlag = true;
        /// <summary>
        /// Seconds of scaled time gathered by Update while a guild boss fight runs.
        /// StartGuildBossFight resets it to zero.
        /// </summary>
        private float guildBossFightTime;
        private float worldBossFightTime;
        /// <summary>
        /// Assigned in the guild boss branch of OnEnemyBorn. EndGuildBossFight dereferences it, so
        /// it must be set before the timer runs out.
        /// </summary>
        private RoleCpt currentGuildBossRoleCpt;
        private RoleCpt currentWorldBossRoleCpt;
        /// <summary>
        /// Cleared by OnEnemyBorn, ExitSecret and ResetGame.
        /// </summary>
        public bool m_PendingEnemyBorn;
        /// <summary>
        /// Fighting flags are set by OnEnemyBorn when the matching pending flag is consumed.
        /// </summary>
        public bool m_FightingBoss;
        public bool m_FightingDungeonBoss;
        public bool m_FightingPVPEnemey;
        public bool m_FightingMonsterGroup;
        public bool m_FightingSecretMonsterGroup;
        public bool m_FightingSecretBoss;
        public bool m_InvadingGhostEnemey;
        public bool m_DefendingGhostEnemey;
        public bool m_FightingGuildBoss;
        public bool m_FightingWorldBoss;
        public bool m_FightingGuildBattle;
        /// <summary>
        /// Filled by PreEnemyBorn and then consumed by GenEnemyes, which clears it. Most
        /// PreEnemyBorn branches replace the list, while the two ghost branches append to it.
        /// </summary>
        private List<IRoleBehaviorData> rolesToBorn = new List<IRoleBehaviorData>();

        /// <summary>
        /// Returns false and shows a short localized message if a secret stage, PVP, guild boss or
        /// world boss encounter is pending or running. The checks run in order, so the first one
        /// that matches decides the message. Normal bosses, dungeon bosses, ghosts and guild
        /// battles do not block.
        /// </summary>
        public bool GetChallengeAvailable()
        {
            if (((this.m_pendingStartSecret || this.m_PendingSecretBoss) || this.m_FightingSecretBoss) || this.m_FightingSecretMonsterGroup)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_126"));
                return false;
            }
            // A Secret stage type blocks even when no secret flag is set, for example between
            // secret waves.
            if (this.CurrentStageType == StageType.Secret)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_126"));
                return false;
            }
            // PVP blocks whether it is still pending or already being fought.
            if (this.m_PendingPVPEnemey || this.m_FightingPVPEnemey)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_127"));
                return false;
            }
            if (this.m_PendingGuildBoss || this.m_FightingGuildBoss)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_128"));
                return false;
            }
            if (this.m_PendingWorldBoss || this.m_FightingWorldBoss)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_129"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calls KTManager Login on every call. The first call sets up the load phases and starts
        /// the map load, and later calls hand the progress callback to FakeOutter instead.
        /// </summary>
        public void Initialize(Action<float> onLoadProgress)
        {
            MonoSingleton<KTManager>.Instance.Login();
            UnityEngine.Debug.Log("SCENE INITIALIZE======>");
            if (this.isInitialized)
            {
                MonoSingleton<FakeOutter>.Instance.FakeInitilize(onLoadProgress);
            }
            else
            {
                // Phase ranges in order: map 0–0.4, RoleLib 0.4–0.55, FxObjectLib 0.55–0.65,
                // UIResourcesPreload 0.65–0.95, BulletObjLib 0.95–1. This order must match the
                // switch cases in onMapLoadProgress.
                this.loadPhasePairs.Add(new LoadPhasePair(0f, 0.4f));
                this.loadPhasePairs.Add(new LoadPhasePair(0.4f, 0.55f));
                this.loadPhasePairs.Add(new LoadPhasePair(0.55f, 0.65f));
                this.loadPhasePairs.Add(new LoadPhasePair(0.65f, 0.95f));
                this.loadPhasePairs.Add(new LoadPhasePair(0.95f, 1f));
                // Stored so onMapLoadProgress can report overall progress to the caller.
                this._loadProgressAction = onLoadProgress;
                Singleton<VisualSceneMgr>.Instance.Init();
                // The map builder reports its own 0..1 progress into onMapLoadProgress, which
                // starts each following loader with the same callback.
                MonoSingleton<IxdeZo.Map.FileMap.MapBuilder>.Instance.InitializeMap(new Action<float>(this.onMapLoadProgress));
            }
        }

        /// <summary>
        /// Maps the current loader's local progress into its phase's share of the overall bar. For
        /// example, in phase 1 (0.4–0.55) a progress of 0.5 gives 0.4 + 0.15 × 0.5 = 0.475.
        /// </summary>
        private void onMapLoadProgress(float progress)
        {
            float sum = this.loadPhasePairs[this.loadIndex].StartValue + ((this.loadPhasePairs[this.loadIndex].EndValue - this.loadPhasePairs[this.loadIndex].StartValue) * progress);
            if (this._loadProgressAction != null)
            {
                this._loadProgressAction(sum);
            }
            // A report of 1 or more ends the phase. loadIndex moves on and the next loader starts
            // with this same method as its callback.
            if (progress >= 1f)
            {
                this.loadIndex++;
                switch (this.loadIndex)
                {
                    // The cases run in the order of loadPhasePairs. When phase 4 completes,
                    // loadIndex becomes 5, no case matches, and the chain ends.
                    case 1:
                        MonoSingleton<RoleLib>.Instance.Init(new Action<float>(this.onMapLoadProgress));
                        break;

                    case 2:
                        GameObjectLib<FxObjectLib>.Instance.Init(new Action<float>(this.onMapLoadProgress));
                        break;

                    case 3:
                        MonoSingleton<UIResourcesPreload>.Instance.Init(new Action<float>(this.onMapLoadProgress));
                        break;

                    case 4:
                        GameObjectLib<BulletObjLib>.Instance.Init(new Action<float>(this.onMapLoadProgress));
                        break;
                }
            }
        }

        /// <summary>
        /// Called after loading. Falls back to RoleDataManager if no role logic was assigned, and
        /// marks the shell initialized. It then resets RoleManager and spawns the main hero at a
        /// random room's born point, with camera, pets and visual scene set up. Finally it starts
        /// normal BGM and signals the start of play.
        /// </summary>
        public void Start()
        {
            if (this.RoleManagerLogic == null)
            {
                this.RoleManagerLogic = MonoSingleton<RoleDataManager>.Instance;
            }
            this.isInitialized = true;
            this.CurrentStageType = StageType.Normal;
            // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on during play.
            Screen.sleepTimeout = -1;
            Singleton<RoleManager>.Instance.Reset();
            IRoleBehaviorData heroData = this.RoleManagerLogic.GiveMeAHero();
            GameObject hero = Singleton<RoleManager>.Instance.CreateRole(heroData, false);
            hero.transform.position = MoveAPI.GetBornPointByRandomRoom();
            hero.GetComponent<Hero>().IsMainHero = true;
            // The hero's AI is started here but halted again by StopHeroAI below, so heroes stay
            // idle until StartHeroAI runs.
            hero.GetComponent<AI.AICpt>().OnStart();
            // Snap makes the camera jump to the new hero without easing.
            MonoSingleton<HeroCamera>.Instance.snap = true;
            MonoSingleton<HeroCamera>.Instance.TheaterModeOff();
            hero.GetComponent<Hero>().InitializePets();
            Singleton<VisualSceneMgr>.Instance.RandomVisualScene();
            this.StopHeroAI();
            this.IsStart = true;
            MonoSingleton<BGMManager>.Instance.StartANormalBGM();
            IxviVexBrige.OnBeginPlay();
        }

        /// <summary>
        /// Takes the first entry returned by GiveMeFriendHero, which throws if the list is empty.
        /// Spawns the teammate from SecretStageManager with their fashion and name and a disabled
        /// SkillAICpt, and places it next to the player's hero.
        /// </summary>
        public void AddFriendHero()
        {
            IRoleBehaviorData heroData = this.RoleManagerLogic.GiveMeFriendHero()[0];
            GameObject hero = Singleton<RoleManager>.Instance.CreateRole(heroData, false);
            // "Untagged" is Unity's default tag; setting it drops any tag the spawned object
            // carries.
            hero.tag = "Untagged";
            hero.GetComponent<FashionCpt>().SetFashion(global::Singleton<FashionManager>.Instance.GetFashionCptData((HeroInfo) global::Singleton<SecretStageManager>.Instance.CurrentTeamMate), 0);
            Hero heroCpt = hero.GetComponent<Hero>();
            heroCpt.m_LifeBarOn = false;
            heroCpt.IsFriendHero = true;
            heroCpt.OwnerName = global::Singleton<SecretStageManager>.Instance.MyTeammate.Name;
            heroCpt.UpdateOwerName();
            SkillAICpt skillAI = heroCpt.gameObject.AddComponent<SkillAICpt>();
            skillAI.Initialize(heroCpt);
            // The skill AI is added but left off. EnableAutoSkill only acts on MyHero, so this
            // component stays off unless something else enables it.
            skillAI.enabled = false;
            // The hero with the shorter shoot range leads. If mine is 5 and the friend's is 1, the
            // friend becomes main hero and stands one unit in front of mine, and my hero follows.
            // Otherwise the friend follows from one unit behind. transform.forward has unit
            // length, so the offset is one unit.
            if (Singleton<RoleManager>.Instance.Me.RoleBehaviorData.ShootRange > heroCpt.RoleBehaviorData.ShootRange)
            {
                heroCpt.SetMainHero();
                heroCpt.GetComponent<AI.AICpt>().OnFriendHeroCreate = true;
                heroCpt.GetComponent<AI.AICpt>().pendingClearStage = true;
                Singleton<RoleManager>.Instance.MyHero().SetFollowHero();
                // The camera is reset after the main hero changes.
                MonoSingleton<HeroCamera>.Instance.ResetHero();
                Vector3 formard = Singleton<RoleManager>.Instance.Me.transform.forward;
                hero.transform.position = Singleton<RoleManager>.Instance.Me.transform.position + formard;
            }
            else
            {
                heroCpt.SetFollowHero();
                Vector3 formard = Singleton<RoleManager>.Instance.Me.transform.forward;
                hero.transform.position = Singleton<RoleManager>.Instance.Me.transform.position - formard;
            }
            heroCpt.InitializePets();
        }

        /// <summary>
        /// Proceeds when no invading ghost is pending, or when the stage has not started. Any
        /// wandering ghost is removed, and the invasion is announced with an event and an on-screen
        /// warning.
        /// </summary>
        public void StartDefendGhostEnemey()
        {
            if (!this.m_PendingInvadingGhostEnemey || !this.IsStart)
            {
                this.RemoveCurrentGhost();
                this.m_PendingInvadingGhostEnemey = true;
                this.ShowBossIntroFlag = true;
                global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareForInvadingGhostEnemey");
                MonoSingleton<FakeOutter>.Instance.ShowInvadeWarn();
            }
        }

        /// <summary>
        /// Same guard as StartDefendGhostEnemey, applied to the ghost-attack flag, and no warning
        /// is shown.
        /// </summary>
        public void StartFightGhostEnemey()
        {
            if (!this.m_PendingGhostEnemey || !this.IsStart)
            {
                this.RemoveCurrentGhost();
                this.m_PendingGhostEnemey = true;
                this.ShowBossIntroFlag = true;
                global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareForGhostEnemey");
            }
        }

        /// <summary>
        /// Has no guard, so repeated calls cast PrepareEnterSecret again.
        /// </summary>
        public void StartSecret()
        {
            this.m_pendingStartSecret = true;
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareEnterSecret");
            this.RemoveCurrentGhost();
        }

        /// <summary>
        /// Cancels a pending secret entry, then marks the secret stage for exit.
        /// </summary>
        public void PendingExitSecret()
        {
            if (this.m_pendingStartSecret)
            {
                this.m_pendingStartSecret = false;
            }
            this.m_PendingExitSecrect = true;
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareQuitSecret");
        }

        /// <summary>
        /// Returns to the Normal stage type and clears the secret flags and m_PendingEnemyBorn.
        /// m_pendingStartSecret is left as it is.
        /// </summary>
        public void ExitSecret()
        {
            this.CurrentStageType = StageType.Normal;
            this.m_FightingSecretBoss = false;
            this.m_FightingSecretMonsterGroup = false;
            this.m_PendingSecretBoss = false;
            this.m_PendingExitSecrect = false;
            this.m_PendingEnemyBorn = false;
        }

        /// <summary>
        /// Adds and initializes a SkillAICpt if MyHero has none; a newly added component is enabled
        /// by default. Otherwise it re-enables the existing one.
        /// </summary>
        public void EnableAutoSkill()
        {
            if (Singleton<RoleManager>.Instance.MyHero().GetComponent<SkillAICpt>() == null)
            {
                SkillAICpt component = Singleton<RoleManager>.Instance.MyHero().gameObject.AddComponent<SkillAICpt>();
                component.Initialize(Singleton<RoleManager>.Instance.MyHero());
            }
            else
            {
                Singleton<RoleManager>.Instance.MyHero().GetComponent<SkillAICpt>().enabled = true;
            }
        }

        public void DisableAutoSkill()
        {
            // Checks for a hero first, so calling this when no hero exists does nothing.
            if ((Singleton<RoleManager>.Instance.MyHero() != null) && (Singleton<RoleManager>.Instance.MyHero().GetComponent<SkillAICpt>() != null))
            {
                Singleton<RoleManager>.Instance.MyHero().GetComponent<SkillAICpt>().enabled = false;
            }
        }

        /// <summary>
        /// Asks the server for an invader only when no ghost is active and no ghost, PVP, boss or
        /// dungeon boss encounter is pending or running. Guild, world boss and secret states are
        /// not checked here.
        /// </summary>
        public void RequestAGhost()
        {
            if (((this.ghostHero == null) || !this.ghostHero.activeSelf) && ((!this.m_PendingGhostEnemey && !this.m_PendingInvadingGhostEnemey) && ((!this.m_InvadingGhostEnemey && !this.m_DefendingGhostEnemey) && ((!this.m_PendingPVPEnemey && !this.m_FightingPVPEnemey) && ((!this.m_PendingBoss && !this.m_FightingBoss) && (!this.m_PendingDungeonBoss && !this.m_FightingDungeonBoss))))))
            {
                global::Singleton<InvadeDataManager>.Instance.AskServerForAnInvade();
            }
        }

        /// <summary>
        /// A failed response is ignored. The user name is stored before AddGhostHero, because
        /// AddGhostHero copies it onto the ghost.
        /// </summary>
        public void OnGetGhostResponse(GetGhostResponse res)
        {
            if (res.IsSuccess)
            {
                this.ghostUserName = res.UserName;
                this.AddGhostHero(res.GhostHeroData);
            }
        }

        /// <summary>
        /// Spawns a ghost when none is active or the stage has not started. The ghost is built only
        /// from the role name and gets its owner's name. AICpt is disabled so GhostAI can walk it
        /// from MoveAPI's current room toward its target room, starting from a random room point.
        /// </summary>
        public void AddGhostHero(IRoleBehaviorData heroData)
        {
            if ((this.ghostHero == null) || (!this.ghostHero.activeSelf || !this.IsStart))
            {
                this.ghostHeroData = heroData;
                GhostHeroData data = new GhostHeroData(heroData.RoleName);
                GameObject ghostHeroObj = Singleton<RoleManager>.Instance.CreateRole(data, false);
                this.ghostHero = ghostHeroObj;
                ghostHeroObj.GetComponent<AI.AICpt>().enabled = false;
                Hero heroCpt = ghostHeroObj.GetComponent<Hero>();
                heroCpt.IsGhostHero = true;
                heroCpt.OwnerName = this.ghostUserName;
                heroCpt.UpdateOwerName();
                ghostHeroObj.transform.position = MoveAPI.GetRandomRoomPoint();
                AI.GhostAI ghostAi = ghostHeroObj.GetComponent<AI.GhostAI>();
                ghostAi._currentRoom = MoveAPI._currentRoom;
                ghostAi.MoveTo(MoveAPI._targetRoom);
            }
        }

        /// <summary>
        /// Removes only an active ghost, recycling it through its GhostAI. Every Start method for a
        /// special encounter calls this first.
        /// </summary>
        public void RemoveCurrentGhost()
        {
            if ((this.ghostHero != null) && this.ghostHero.activeSelf)
            {
                AI.GhostAI ai = this.ghostHero.GetComponent<AI.GhostAI>();
                ai.Recycle();
            }
        }

        public void OnGhostHeroClick()
        {
            // Opens the invader popup only while the fight window is open and no other popup is
            // showing.
            if ((global::Singleton<MMUIManager>.Instance.IsWindowOpen("FightWindow") && !global::Singleton<MMUIManager>.Instance.IsAnyPopupShow))
            {
                global::Singleton<MMUIManager>.Instance.OpenWindow("InvadeInfoPopup");
                UnityEngine.Debug.Log("Ghost hero clicked");
            }
        }

        /// <summary>
        /// Invasions need a started, Normal stage and a best stage above 10, so 10 gives false and
        /// 11 gives true.
        /// </summary>
        public bool CanBeInvaded()
        {
            return (this.IsStart && (this.CurrentStageType == StageType.Normal)) && (User.Me.CurHero.CurMaxStage > 10);
        }

        /// <summary>
        /// Clears the pending and fighting flags except those for guild boss, world boss and guild
        /// battle. It also recycles every role, resets the camera, switches to the pre-game BGM and
        /// removes the life bar darkening.
        /// </summary>
        public void ResetGame()
        {
            this.m_PendingSecretBoss = false;
            this.m_PendingBoss = false;
            this.m_PendingBossCountDown = 0;
            this.m_PendingDungeonBoss = false;
            this.m_PendingPVPEnemey = false;
            this.m_PendingInvadingGhostEnemey = false;
            this.m_PendingGhostEnemey = false;
            this.m_pendingStartSecret = false;
            this.m_PendingExitSecrect = false;
            this.m_PendingEnemyBorn = false;
            this.m_FightingBoss = false;
            this.m_FightingDungeonBoss = false;
            this.m_FightingPVPEnemey = false;
            this.m_FightingMonsterGroup = false;
            this.m_FightingSecretMonsterGroup = false;
            this.m_FightingSecretBoss = false;
            this.m_InvadingGhostEnemey = false;
            this.m_DefendingGhostEnemey = false;
            this.IsStart = false;
            // Roles are copied into a separate list first, so the loop does not enumerate
            // RoleManager's collection while Recycle runs.
            List<RoleCpt> needToRecycle = new List<RoleCpt>();
            foreach (RoleCpt r in Singleton<RoleManager>.Instance.Roles())
            {
                needToRecycle.Add(r);
            }
            foreach (RoleCpt r in needToRecycle)
            {
                r.Recycle();
            }
            MonoSingleton<HeroCamera>.Instance.ResetHero();
            MonoSingleton<BGMManager>.Instance.StartPreBGM();
            MonoSingleton<UHUD.UHUDLifeBar>.Instance.RemoveDark();
        }

        /// <summary>
        /// Time.deltaTime is scaled time, so PauseGame's zero timeScale also freezes these fight
        /// timers.
        /// </summary>
        public void Update()
        {
            if (this.m_FightingGuildBoss)
            {
                this.guildBossFightTime += Time.deltaTime;
                // Once more than 30 seconds have gathered, the fight ends. End clears the fighting
                // flag, so it runs only once.
                if (this.guildBossFightTime > 30f)
                {
                    this.EndGuildBossFight();
                }
            }
            if (this.m_FightingWorldBoss)
            {
                this.worldBossFightTime += Time.deltaTime;
                if (this.worldBossFightTime > 30f)
                {
                    this.EndWorldBossFight();
                }
            }
        }

        /// <summary>
        /// A timeScale of 0 stops every deltaTime-driven update, including the boss fight timers.
        /// </summary>
        public void PauseGame()
        {
            this.GamePaused = true;
            Time.timeScale = 0f;
        }

        public void ResumeGame()
        {
            this.GamePaused = false;
            Time.timeScale = 1f;
        }

        public void OnChatRoomShow()
        {
            MonoSingleton<HeroCamera>.Instance.OnChatRoomShow();
        }

        public void OnChatRoomClose()
        {
            MonoSingleton<HeroCamera>.Instance.OnChatRoomClose();
        }

        /// <summary>
        /// Acts on every hero RoleManager lists, including friend and ghost heroes if it lists
        /// them.
        /// </summary>
        public void StopHeroAI()
        {
            foreach (Hero h in Singleton<RoleManager>.Instance.AllHero())
            {
                h.StopAI();
            }
        }

        public void StartHeroAI()
        {
            foreach (Hero h in Singleton<RoleManager>.Instance.AllHero())
            {
                h.StartAI();
            }
        }

        public void StopMonsterAI()
        {
            foreach (Monster m in Singleton<RoleManager>.Instance.Monsters())
            {
                m.StopAI();
            }
        }

        public void StartMonsterAI()
        {
            foreach (Monster m in Singleton<RoleManager>.Instance.Monsters())
            {
                m.StartAI();
            }
        }

        public void UseHeroSkill(RoleSkillData sd)
        {
            Singleton<RoleManager>.Instance.Me.TriggerSkill(sd);
        }

        /// <summary>
        /// Monsters are copied first for the same reason as in ResetGame, then each one is
        /// recycled.
        /// </summary>
        public void ClearAllMonsters()
        {
            List<Monster> needToRecycle = new List<Monster>();
            foreach (Monster m in Singleton<RoleManager>.Instance.Monsters())
            {
                needToRecycle.Add(m);
            }
            foreach (Monster m in needToRecycle)
            {
                m.Recycle();
            }
        }

        /// <summary>
        /// Unlike the other Start methods, this also refuses while a boss is already being fought.
        /// </summary>
        public void StartBossFight()
        {
            if (this.m_FightingBoss || this.m_PendingBoss)
            {
                return;
            }
            this.m_PendingBoss = true;
            this.ShowBossIntroFlag = true;
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareForBoss");
            this.RemoveCurrentGhost();
        }

        public void StartDungeonBossFight()
        {
            if (this.m_PendingDungeonBoss)
            {
                return;
            }
            this.m_PendingDungeonBoss = true;
            this.ShowBossIntroFlag = true;
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareForDungeonBoss");
            this.RemoveCurrentGhost();
        }

        public void StartPVPFight()
        {
            if (this.m_PendingPVPEnemey)
            {
                return;
            }
            this.m_PendingPVPEnemey = true;
            this.ShowBossIntroFlag = true;
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareForPVPBoss");
            this.RemoveCurrentGhost();
        }

        public void StartGuildBattleFight()
        {
            if (this.m_PendingGuildBattle)
            {
                return;
            }
            this.m_PendingGuildBattle = true;
            this.ShowBossIntroFlag = true;
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareForGuildBattle");
            this.RemoveCurrentGhost();
        }

        /// <summary>
        /// With isLast, the secret stage is also marked for exit, so leaving follows that boss.
        /// </summary>
        public void StartSecretBossFight(bool isLast = false)
        {
            if (this.m_PendingSecretBoss)
            {
                return;
            }
            this.m_PendingSecretBoss = true;
            this.ShowBossIntroFlag = true;
            if (isLast)
            {
                this.m_PendingExitSecrect = true;
            }
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareForSecretBoss");
            this.RemoveCurrentGhost();
        }

        /// <summary>
        /// The timer is reset here, so GuildBossFightCountDown starts at 30 when the fight begins.
        /// </summary>
        public void StartGuildBossFight()
        {
            if (this.m_PendingGuildBoss)
            {
                return;
            }
            this.guildBossFightTime = 0f;
            this.m_PendingGuildBoss = true;
            this.ShowBossIntroFlag = true;
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareForGuildBoss");
            this.RemoveCurrentGhost();
        }

        public void StartWorldBossFight()
        {
            if (this.m_PendingWorldBoss)
            {
                return;
            }
            this.worldBossFightTime = 0f;
            this.m_PendingWorldBoss = true;
            this.ShowBossIntroFlag = true;
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "PrepareForWorldBoss");
            this.RemoveCurrentGhost();
        }

        /// <summary>
        /// Can dip just below zero on the frame the fight ends. For example, 29.99 + 0.02 = 30.01
        /// gives -0.01.
        /// </summary>
        public float GuildBossFightCountDown
        {
            get
            {
                return 30f - this.guildBossFightTime;
            }
        }

        public float WorldBossFightCountDown
        {
            get
            {
                return 30f - this.worldBossFightTime;
            }
        }

        /// <summary>
        /// Picks a random visual scene and casts the stage-clear event that matches the current
        /// stage type.
        /// </summary>
        public void SwitchVisualScene()
        {
            Singleton<VisualSceneMgr>.Instance.RandomVisualScene();
            if (this.CurrentStageType == StageType.Secret)
            {
                global::Singleton<MessageManager>.Instance.CastEvent("Stage", "SwitchSceneOnSecretStageClear");
            }
            else
            {
                global::Singleton<MessageManager>.Instance.CastEvent("Stage", "SwitchSceneOnStageClear");
            }
        }

        /// <summary>
        /// Clears monsters and moves the main hero to a new random born point. Each pet's offset
        /// from its master is saved before the move and reapplied after it, so the pets keep their
        /// formation. It then switches scene and casts SwitchSceneOnHeroDead.
        /// </summary>
        public void SwitchSceneOnHeroDead()
        {
            this.ClearAllMonsters();
            Vector3 newPos = MoveAPI.GetBornPointByRandomRoom();
            foreach (PetCpt p in Singleton<RoleManager>.Instance.MainHero().Pets.Values)
            {
                p.OffsetToMaster = p.transform.position - p.TargetRoleCpt.transform.position;
            }
            Singleton<RoleManager>.Instance.MainHero().transform.position = newPos;
            foreach (PetCpt p in Singleton<RoleManager>.Instance.MainHero().Pets.Values)
            {
                p.transform.position = p.TargetRoleCpt.transform.position + p.OffsetToMaster;
            }
            this.SwitchVisualScene();
            global::Singleton<MessageManager>.Instance.CastEvent("Stage", "SwitchSceneOnHeroDead");
        }

        /// <summary>
        /// Like SwitchSceneOnHeroDead, but pets are not moved along and no hero-dead event is cast.
        /// </summary>
        public void SwitchSceneOnHeroRevive()
        {
            this.ClearAllMonsters();
            Vector3 newPos = MoveAPI.GetBornPointByRandomRoom();
            Singleton<RoleManager>.Instance.MainHero().transform.position = newPos;
            this.SwitchVisualScene();
        }

        /// <summary>
        /// Stops the boss's skill AI, turns attacking off for both sides and ends the fight on the
        /// hero.
        /// </summary>
        private void EndGuildBossFight()
        {
            this.m_FightingGuildBoss = false;
            this.currentGuildBossRoleCpt.GetComponent<SkillAICpt>().enabled = false;
            this.currentGuildBossRoleCpt.AttackOff();
            Singleton<RoleManager>.Instance.MyHero().AttackOff();
            Singleton<RoleManager>.Instance.MyHero().EndGuildBossFight();
        }

        private void EndWorldBossFight()
        {
            this.m_FightingWorldBoss = false;
            this.currentWorldBossRoleCpt.GetComponent<SkillAICpt>().enabled = false;
            this.currentWorldBossRoleCpt.AttackOff();
            Singleton<RoleManager>.Instance.MyHero().AttackOff();
            Singleton<RoleManager>.Instance.MyHero().EndWorldBossFight();
        }

        public void OnGotoNextRoom()
        {
        }

        /// <summary>
        /// Consumes rolesToBorn, so PreEnemyBorn must already have filled it under the same flags.
        /// In the normal stage the branch order (ghost, invading ghost, dungeon boss, guild boss,
        /// world boss, boss, guild battle, PVP, then common) matches PreEnemyBorn. Each special
        /// branch needs the countdown below 1.
        /// </summary>
        public void OnEnemyBorn()
        {
            if (this.CurrentStageType == StageType.Secret)
            {
                if (this.m_PendingSecretBoss)
                {
                    global::Singleton<MessageManager>.Instance.CastEvent("Stage", "CreateSecretBoss");
                    // The secret boss spawns as a boss, switches to boss BGM and refreshes hero
                    // skill cooldowns.
                    this.GenEnemyes("", true);
                    this.m_PendingSecretBoss = false;
                    this.m_FightingSecretBoss = true;
                    MonoSingleton<BGMManager>.Instance.StartABossBGM();
                    global::Singleton<RoleSkillAndTalentManager>.Instance.RefreshHeroSkillCD();
                }
                else
                {
                    this.GenEnemyes("", false);
                    this.m_FightingSecretMonsterGroup = true;
                    global::Singleton<MessageManager>.Instance.CastEvent("Stage", "CreateSecretCommonMonster");
                }
                this.m_PendingEnemyBorn = false;
            }
            else
            {
                List<RoleCpt> enemys;
                if ((this.m_PendingGhostEnemey && (this.m_PendingBossCountDown < 1)))
                {
                    // enemys[0] requires at least one spawned role. The ghost gets the invading
                    // hero's fashion, the PVPExtraHP buff with value 1, and a restore-to-full
                    // call.
                    enemys = this.GenEnemyes(global::Singleton<InvadeDataManager>.Instance.CurInvadeHeroInfo.UserHeroName, true);
                    enemys[0].GetComponent<FashionCpt>().SetFashion(global::Singleton<FashionManager>.Instance.GetFashionCptData((HeroInfo) global::Singleton<InvadeDataManager>.Instance.CurInvadeHeroInfo), 0);
                    MonoSingleton<RoleBuffManager>.Instance.AddABuff(enemys[0], enemys[0], RoleBuffEffect.PVPExtraHP, false, 0f, 1f, 0f, RoleBehaviourFxEnum.None);
                    MonoSingleton<RoleBuffManager>.Instance.TriggerRestoreToFull(enemys[0], 0.3f);
                    enemys[0].InitializePets();
                    this.m_PendingGhostEnemey = false;
                    this.m_InvadingGhostEnemey = true;
                    this.m_PendingBossCountDown = 0;
                }
                else if ((this.m_PendingInvadingGhostEnemey && (this.m_PendingBossCountDown < 1)))
                {
                    enemys = this.GenEnemyes(global::Singleton<InvadeDataManager>.Instance.CurInvaderHeroInfo.UserHeroName, true);
                    enemys[0].GetComponent<FashionCpt>().SetFashion(global::Singleton<FashionManager>.Instance.GetFashionCptData((HeroInfo) global::Singleton<InvadeDataManager>.Instance.CurInvaderHeroInfo), 0);
                    MonoSingleton<RoleBuffManager>.Instance.AddABuff(enemys[0], enemys[0], RoleBuffEffect.PVPExtraHP, false, 0f, 1f, 0f, RoleBehaviourFxEnum.None);
                    MonoSingleton<RoleBuffManager>.Instance.TriggerRestoreToFull(enemys[0], 0.3f);
                    enemys[0].InitializePets();
                    this.m_PendingInvadingGhostEnemey = false;
                    this.m_DefendingGhostEnemey = true;
                    this.m_PendingBossCountDown = 0;
                }
                else if ((this.m_PendingDungeonBoss && (this.m_PendingBossCountDown < 1)))
                {
                    enemys = this.GenEnemyes("", true);
                    this.m_PendingDungeonBoss = false;
                    this.m_FightingDungeonBoss = true;
                }
                else if ((this.m_PendingGuildBoss && (this.m_PendingBossCountDown < 1)))
                {
                    enemys = this.GenEnemyes("", true);
                    enemys[0].GetComponent<FashionCpt>().SetFashion(global::Singleton<FashionManager>.Instance.GetFashionCptData(global::Singleton<GuildDataManager>.Instance.CurSelectGuildBoss), 1);
                    int bossLevel = global::Singleton<GuildDataManager>.Instance.CurSelectGuildBoss.LevelID;
                    // LevelID is 1-based into GuildBossDataList. Both values are cast to float, so
                    // with HPRemain 2500 and totalHP 10000 the ratio is 0.25.
                    float bossNowHpRatio = ((float) global::Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.GuildBossDataList[bossLevel - 1].HPRemain) / ((float) global::Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.GuildBossDataList[bossLevel - 1].totalHP);
                    enemys[0].RoleData.CurHPRatio = bossNowHpRatio;
                    this.m_PendingGuildBoss = false;
                    this.m_FightingGuildBoss = true;
                    this.m_PendingBossCountDown = 0;
                    this.currentGuildBossRoleCpt = enemys[0];
                }
                else if ((this.m_PendingWorldBoss && (this.m_PendingBossCountDown < 1)))
                {
                    enemys = this.GenEnemyes("", true);
                    // Same ratio for the world boss, computed in double and then narrowed to
                    // float.
                    float bossNowHpRatio = (float) (((double) global::Singleton<WorldBossManager>.Instance.CurWorldBossData.HPRemain) / ((double) global::Singleton<WorldBossManager>.Instance.CurWorldBossData.totalHP));
                    enemys[0].RoleData.CurHPRatio = bossNowHpRatio;
                    this.m_PendingWorldBoss = false;
                    this.m_FightingWorldBoss = true;
                    this.m_PendingBossCountDown = 0;
                    this.currentWorldBossRoleCpt = enemys[0];
                }
                else if ((this.m_PendingBoss && (this.m_PendingBossCountDown < 1)))
                {
                    enemys = this.GenEnemyes("", true);
                    this.m_PendingBoss = false;
                    this.m_FightingBoss = true;
                    this.m_PendingBossCountDown = 0;
                }
                else if ((this.m_PendingGuildBattle && (this.m_PendingBossCountDown < 1)))
                {
                    enemys = this.GenEnemyes(global::Singleton<GuildBattleManager>.Instance.TempPlayerBattleInfo.UserHeroName, true);
                    enemys[0].GetComponent<FashionCpt>().SetFashion(global::Singleton<FashionManager>.Instance.GetFashionCptData((HeroInfo) global::Singleton<GuildBattleManager>.Instance.TempPlayerBattleInfo), 0);
                    // The buff value is 1 plus PVPDefenceHPBonus, so a bonus of 0.5 gives 1.5. The
                    // guild manager's enemy HP and attack bonuses are then passed to
                    // DealBattleEncourageBuff.
                    MonoSingleton<RoleBuffManager>.Instance.AddABuff(enemys[0], enemys[0], RoleBuffEffect.PVPExtraHP, false, 0f, 1f + (float) global::Singleton<CommonData>.Instance.PVPDefenceHPBonus, 0f, RoleBehaviourFxEnum.None);
                    global::Singleton<RoleSkillAndTalentManager>.Instance.DealBattleEncourageBuff(global::Singleton<GuildBattleManager>.Instance.GetEnemyHPBonus(), global::Singleton<GuildBattleManager>.Instance.GetEnemyAtkBonus());
                    MonoSingleton<RoleBuffManager>.Instance.TriggerRestoreToFull(enemys[0], 0.3f);
                    enemys[0].InitializePets();
                    this.m_PendingGuildBattle = false;
                    this.m_FightingGuildBattle = true;
                    this.m_PendingBossCountDown = 0;
                }
                else if ((this.m_PendingPVPEnemey && (this.m_PendingBossCountDown < 1)))
                {
                    enemys = this.GenEnemyes(global::Singleton<PvpManager>.Instance.CurrentOpponent.UserHeroName, true);
                    enemys[0].GetComponent<FashionCpt>().SetFashion(global::Singleton<FashionManager>.Instance.GetFashionCptData((HeroInfo) global::Singleton<PvpManager>.Instance.CurrentOpponent), 0);
                    MonoSingleton<RoleBuffManager>.Instance.AddABuff(enemys[0], enemys[0], RoleBuffEffect.PVPExtraHP, false, 0f, 1f + (float) global::Singleton<CommonData>.Instance.PVPDefenceHPBonus, 0f, RoleBehaviourFxEnum.None);
                    MonoSingleton<RoleBuffManager>.Instance.TriggerRestoreToFull(enemys[0], 0.3f);
                    enemys[0].InitializePets();
                    this.m_PendingPVPEnemey = false;
                    this.m_FightingPVPEnemey = true;
                    this.m_PendingBossCountDown = 0;
                }
                else
                {
                    // The common branch runs when no special case applies or the countdown is
                    // still positive. Its random draws have the same form as those in
                    // PreEnemyBorn.
                    if ((User.Me.CurHero.CurMaxStage > 8) && (UnityEngine.Random.Range(0, 100) < MonoSingleton<UniData>.Instance.GoldExpMonsterBornRatio))
                    {
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            this.GenEnemyes("", false);
                        }
                        else
                        {
                            this.GenEnemyes("", false);
                        }
                    }
                    else
                    {
                        this.GenEnemyes("", false);
                    }
                    global::Singleton<MessageManager>.Instance.CastEvent("Stage", "CreateCommonMonster");
                    this.m_FightingMonsterGroup = true;
                    // Decremented on every common wave, so it can fall below zero; the < 1 checks
                    // still pass.
                    this.m_PendingBossCountDown--;
                }
                this.m_PendingEnemyBorn = false;
            }
        }

        /// <summary>
        /// Chooses the roles for the next wave into rolesToBorn and preloads each through RoleLib.
        /// The branch priority matches OnEnemyBorn, but the countdown is not checked here.
        /// </summary>
        public void PreEnemyBorn()
        {
            if (this.CurrentStageType == StageType.Secret)
            {
                if (this.m_PendingSecretBoss)
                {
                    this.rolesToBorn = this.RoleManagerLogic.GiveMeSecretBoss();
                }
                else
                {
                    this.rolesToBorn = this.RoleManagerLogic.GiveMeSomeSecretMonster();
                }
                foreach (IRoleBehaviorData i in this.rolesToBorn)
                {
                    MonoSingleton<RoleLib>.Instance.PreLoad(i);
                }
            }
            else
            {
                if (this.m_PendingGhostEnemey)
                {
                    // The ghost branches append a RoleData built from the stored hero info, while
                    // the other branches replace the list.
                    this.rolesToBorn.Add(new RoleData(global::Singleton<InvadeDataManager>.Instance.CurInvadeHeroInfo));
                }
                else if (this.m_PendingInvadingGhostEnemey)
                {
                    this.rolesToBorn.Add(new RoleData(global::Singleton<InvadeDataManager>.Instance.CurInvaderHeroInfo));
                }
                else if (this.m_PendingDungeonBoss)
                {
                    this.rolesToBorn = this.RoleManagerLogic.GiveMeDungeonBoss();
                }
                else if (this.m_PendingGuildBoss)
                {
                    this.rolesToBorn = this.RoleManagerLogic.GiveMeGuildBoss();
                }
                else if (this.m_PendingWorldBoss)
                {
                    this.rolesToBorn = this.RoleManagerLogic.GiveMeWorldBoss();
                }
                else if (this.m_PendingBoss)
                {
                    this.rolesToBorn = this.RoleManagerLogic.GiveMeBoss();
                }
                else if (this.m_PendingGuildBattle)
                {
                    this.rolesToBorn = this.RoleManagerLogic.GiveMeGuildBattleEnemy();
                }
                else if (this.m_PendingPVPEnemey)
                {
                    this.rolesToBorn = this.RoleManagerLogic.GiveMePVPEnemey();
                }
                else if ((User.Me.CurHero.CurMaxStage > 8) && (UnityEngine.Random.Range(0, 100) < MonoSingleton<UniData>.Instance.GoldExpMonsterBornRatio))
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        this.rolesToBorn = this.RoleManagerLogic.GiveMeCoinMonster();
                    }
                    else
                    {
                        this.rolesToBorn = this.RoleManagerLogic.GiveMeExpMonster();
                    }
                }
                else
                {
                    this.rolesToBorn = this.RoleManagerLogic.GiveMeSomeMonster();
                }
                foreach (IRoleBehaviorData i in this.rolesToBorn)
                {
                    MonoSingleton<RoleLib>.Instance.PreLoad(i);
                }
            }
        }

        /// <summary>
        /// Spawns every role in rolesToBorn and then clears the list. Spawn points are sorted
        /// nearest-first to the main hero. Ranged roles take points from the far end inward, and
        /// melee roles take points upward from index Count − allPoint. With 6 points, 2 melee and 1
        /// ranged, melee use indices 3 and 4 and ranged uses 5, so the two ranges meet without
        /// overlapping.
        /// </summary>
        private List<RoleCpt> GenEnemyes(string owerName = "", bool IsBoss = false)
        {
            List<IRoleBehaviorData> roles = this.rolesToBorn;
            List<Vector3> enemyPosList = this.SortDistance(this.EnemyPosList, Singleton<RoleManager>.Instance.MainHero());
            int meleePoint = 0;
            int rangedPoint = 0;
            int allPoint = roles.Count;
            List<RoleCpt> retList = new List<RoleCpt>();
            for (int i = 0; i < roles.Count; i++)
            {
                IRoleBehaviorData rd = roles[i];
                GameObject monster = Singleton<RoleManager>.Instance.CreateRole(rd, IsBoss);
                // A ShootRange above zero counts as ranged; zero or less counts as melee.
                if (rd.ShootRange > 0f)
                {
                    Vector3 rangedBornPos = enemyPosList[(enemyPosList.Count - 1) - rangedPoint];
                    monster.transform.position = rangedBornPos;
                    rangedPoint++;
                }
                else
                {
                    Vector3 meleeBornPos = enemyPosList[meleePoint + (enemyPosList.Count - allPoint)];
                    monster.transform.position = meleeBornPos;
                    meleePoint++;
                }
                Monster mCpt = monster.GetComponent<Monster>();
                mCpt.LookAtHero();
                // The owner name is shown only on monsters whose component reports IsBoss.
                if (mCpt.IsBoss)
                {
                    mCpt.OwnerName = owerName;
                    mCpt.UpdateOwerName();
                }
                // Pets are set up only when the whole wave was spawned as bosses.
                if (IsBoss)
                {
                    monster.GetComponent<RoleCpt>().InitializePets();
                }
                retList.Add(mCpt);
            }
            this.rolesToBorn.Clear();
            return retList;
        }

        /// <summary>
        /// Sorts the given list in place by squared distance to the role, nearest first. Squared
        /// distances give the same order without square roots. The same list is returned, so
        /// EnemyPosList itself is reordered.
        /// </summary>
        private List<Vector3> SortDistance(List<Vector3> posList, RoleCpt role)
        {
            posList.Sort(delegate (Vector3 first, Vector3 next) {
                if ((first - role.transform.position).sqrMagnitude > (next - role.transform.position).sqrMagnitude)
                {
                    return 1;
                }
                if ((first - role.transform.position).sqrMagnitude < (next - role.transform.position).sqrMagnitude)
                {
                    return -1;
                }
                return 0;
            });
            return posList;
        }

        /// <summary>
        /// Source of the hero, friend, boss and monster role data. Start falls back to
        /// RoleDataManager when it is unset.
        /// </summary>
        public IRoleManagerLogic RoleManagerLogic { get; set; }

        /// <summary>
        /// True once role logic has been assigned, by Start or by a caller.
        /// </summary>
        public bool Playing
        {
            get
            {
                return (this.RoleManagerLogic != null);
            }
        }

        /// <summary>
        /// Covers every special pending flag except the secret boss flag.
        /// </summary>
        public bool PendingAnyBoss
        {
            get
            {
                return ((((this.m_PendingPVPEnemey || this.m_PendingBoss) || (this.m_PendingDungeonBoss || this.m_PendingInvadingGhostEnemey)) || (this.m_PendingGhostEnemey || this.m_PendingGuildBoss)) || (this.m_PendingWorldBoss || this.m_PendingGuildBattle));
            }
        }

        /// <summary>
        /// Includes the secret boss but not the ghost invading or defending flags.
        /// </summary>
        public bool FightAnyBoss
        {
            get
            {
                return ((((this.m_FightingPVPEnemey || this.m_FightingBoss) || (this.m_FightingDungeonBoss || this.m_FightingWorldBoss)) || (this.m_FightingGuildBoss || this.m_FightingSecretBoss)) || this.m_FightingGuildBattle);
            }
        }

        public bool PendingBoss
        {
            get
            {
                return this.m_PendingBoss;
            }
        }

        /// <summary>
        /// Start and ExitSecret set Normal; nothing in this class sets Secret.
        /// </summary>
        public enum StageType
        {
            Normal,
            Secret
        }

        /// <summary>
        /// One loading phase's share of the overall progress bar, from StartValue to EndValue.
        /// </summary>
        private class LoadPhasePair
        {
            public float StartValue;
            public float EndValue;

            public LoadPhasePair(float start, float end)
            {
                this.StartValue = start;
                this.EndValue = end;
            }
        }
    }
}
