/*
 * Tracks which phase of a stage the hero is in and turns raw "Stage" messages into that phase plus
 * a renamed notification. InitEventListener registers DataEventHandler on the MessageManager
 * "Stage" channel. Each incoming key sets CurStageState, may apply or cancel fight buffs, and may
 * report analytics and time marks, then calls InvokeStageStateEvent so StageStateEvent subscribers
 * receive the outgoing name. Clear keys return to Normal unless a preparation state is already
 * current, and InitNewHeroData and Refresh both reset to Normal. WorldBossManager listens on the
 * same channel for WorldBossClear, and its EncourageCount feeds the world boss buff here.
 */
namespace IxdeZo.Data
{
    #region

    using System;
    using System.Collections;
    using System.Threading;
    using Data;
    using IxdeZo.Stage;
    using IxdeZo.Utils;
    using XLua;

    #endregion

    #region StageStateManager

    [Hotfix]
    [LuaCallCSharp]
    public class StageStateManager : Singleton<StageStateManager>
    {
        #region StageStateEventHandler

        /// <summary>
        /// Receives the outgoing event name, which for several keys differs from the incoming
        /// message key. For example, CreateBoss is announced as ChallengeBoss and PvpClear as
        /// PvpStageClear.
        /// </summary>
        public delegate void StageStateEventHandler(string key);

        #endregion

        /// <summary>
        /// Backing multicast delegate of StageStateEvent, null while no handler is subscribed; only
        /// the accessors below write it.
        /// </summary>
        private StageStateEventHandler stageStateEventHandler;

        public event StageStateEventHandler StageStateEvent
        {
            add
            {
                StageStateEventHandler handler2;
                // Lock-free subscribe: delegates are immutable, so Delegate.Combine builds a new
                // list from the snapshot, and CompareExchange publishes it only if the field still
                // holds that snapshot. If another thread swapped the field in the meantime,
                // CompareExchange returns the newer value and the loop retries against it, so no
                // concurrent subscription is lost.
                StageStateEventHandler stageStateEvent = this.stageStateEventHandler;
                do
                {
                    handler2 = stageStateEvent;
                    stageStateEvent =
                        Interlocked.CompareExchange(ref this.stageStateEventHandler, (StageStateEventHandler)Delegate.Combine(handler2, value),
                                                    stageStateEvent);
                } while (stageStateEvent != handler2);
            }
            remove
            {
                StageStateEventHandler handler2;
                // Same retry loop as add, but with Delegate.Remove. Removing a handler that is not
                // subscribed leaves the list as it was, and removing the last one sets the field
                // back to null.
                StageStateEventHandler stageStateEvent = this.stageStateEventHandler;
                do
                {
                    handler2 = stageStateEvent;
                    stageStateEvent =
                        Interlocked.CompareExchange(ref this.stageStateEventHandler, (StageStateEventHandler)Delegate.Remove(handler2, value),
                                                    stageStateEvent);
                } while (stageStateEvent != handler2);
            }
        }

        /// <summary>
        /// Calls the subscribers synchronously on the caller's thread, in subscription order, and
        /// does nothing when there are none. An exception thrown by a handler skips the later
        /// handlers and propagates out of DataEventHandler.
        /// </summary>
        public void InvokeStageStateEvent(string key)
        {
            if (this.stageStateEventHandler != null)
                this.stageStateEventHandler(key);
        }

        /// <summary>
        /// True for the six preparation states listed here. PrepareForGuildBattle,
        /// PrepareForWorldBoss and PrepairForQuitSecret are not among them, so a clear key that
        /// arrives in one of those states still resets to Normal.
        /// </summary>
        public bool IsInPrepareStage
        {
            get
            {
                return
                    (((this.CurStageState == StageState.PrepairForBoss)
                      || (this.CurStageState == StageState.PrepairForDungeonBoss))
                     || ((this.CurStageState == StageState.PrepairForEnterSecret) || (this.CurStageState == StageState.PrepairForInvade)))
                    || (this.CurStageState == StageState.PrepairForPVPBoss) || this.CurStageState == StageState.PrepaireForGuildBoss;
            }
        }

        public override void InitNewHeroData()
        {
            this.CurStageState = StageState.Normal;
        }

        /// <summary>
        /// Written only by this class: set to Normal by InitNewHeroData and Refresh, and otherwise
        /// changed only as DataEventHandler processes keys.
        /// </summary>
        public StageState CurStageState { get; private set; }

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            // Without this subscription no key reaches DataEventHandler and CurStageState stays
            // Normal.
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Stage");
        }

        /// <summary>
        /// Resets the phase without raising StageStateEvent, unlike the message-driven transitions.
        /// </summary>
        public void Refresh()
        {
            this.CurStageState = StageState.Normal;
        }

        #region Event Handler

        /// <summary>
        /// Independent if blocks compare the key against fixed strings; the strings are distinct,
        /// so at most one block runs per call, and an unknown key changes nothing. Within a block
        /// the state is set before InvokeStageStateEvent, so subscribers that read CurStageState
        /// see the new phase. Example sequence: PrepareForBoss sets PrepairForBoss, CreateBoss sets
        /// ChallengeBoss, and StageClear then returns to Normal because ChallengeBoss is not a
        /// preparation state.
        /// </summary>
        public void DataEventHandler(string key, Hashtable hash)
        {
            if (key == "PrepareForBoss")
            {
                this.CurStageState = StageState.PrepairForBoss;
                InvokeStageStateEvent("PrepareForBoss");
            }

            if (key == "PrepareForDungeonBoss")
            {
                this.CurStageState = StageState.PrepairForDungeonBoss;
                InvokeStageStateEvent("PrepareForDungeonBoss");

                string dungeonLevelID = string.Format("{0}.{1}",
                                                      Singleton<DungeonManager>.Instance.CurSelect.DungeonId.ToString(),
                                                      Singleton<DungeonManager>.Instance.CurSelect.LevelId.ToString());
            }

            if (key == "PrepareForPVPBoss")
            {
                this.CurStageState = StageState.PrepairForPVPBoss;
                InvokeStageStateEvent("PrepareForPVPBoss");
            }

            if (key == "PrepareForGuildBattle")
            {
                this.CurStageState = StageState.PrepareForGuildBattle;
                InvokeStageStateEvent("PrepareForGuildBattle");
            }

            if(key == "CreateBoss")
            {

                // Reports the level start with CurMaxStage cast to int; StageFail reports the
                // failure with the same value.
                DataAnalysisManager.SharedInstance.OnLevelBegin((int)User.Me.CurHero.CurMaxStage);

                this.CurStageState = StageState.ChallengeBoss;
                InvokeStageStateEvent("ChallengeBoss");

                // Records the BossFight Begin mark that StageClear and StageFail later pair with
                // an End mark.
                TimeDebugHelper.Insert("BossFight", "Begin");
            }

            if (key == "CreateDungeonBoss")
            {
                this.CurStageState = StageState.ChallengeDungeonBoss;
                InvokeStageStateEvent("ChallengeDungeonBoss");

                // The dungeon level ID has the form DungeonId.LevelId, so dungeon 3, level 7 gives
                // "3.7". It needs DungeonManager.CurSelect to be set when this key arrives.
                string dungeonLevelID = string.Format("{0}.{1}",
                                                      Singleton<DungeonManager>.Instance.CurSelect.DungeonId.ToString(),
                                                      Singleton<DungeonManager>.Instance.CurSelect.LevelId.ToString());

                DataAnalysisManager.SharedInstance.OnDungeonBegin(dungeonLevelID);

                TimeDebugHelper.Insert("DungeonBossFight", "Begin");
            }

            if (key == "CreatePVPBoss")
            {
                // The PVP HP buff is applied before the state change and announcement; PvpClear
                // cancels it.
                Singleton<RoleSkillAndTalentManager>.Instance.DealPVPHPBuff();
                this.CurStageState = StageState.ChallengePVPBoss;
                DataAnalysisManager.SharedInstance.OnPVPBegin();
                InvokeStageStateEvent("ChallengePVPBoss");
                TimeDebugHelper.Insert("PVPFight", "Begin");
            }

            if (key == "CreateGuildBattleEnemy")
            {
                Singleton<RoleSkillAndTalentManager>.Instance.DealPVPHPBuff();
                // A guild battle applies both the PVP HP buff and an encourage buff built from the
                // guild battle's current HP and attack bonuses; guildBattleWin and guildBattleLose
                // cancel both.
                Singleton<RoleSkillAndTalentManager>.Instance.DealBattleEncourageBuff(
                    Singleton<GuildBattleManager>.Instance.GetCurrentHPBonus(),
                    Singleton<GuildBattleManager>.Instance.GetCurrentAtkBonus());

                this.CurStageState = StageState.ChanllengeGuildBattleBoss;
                InvokeStageStateEvent("ChallengeGuildBattleBoss");
            }

            if (key == "PrepareEnterSecret")
            {
                this.CurStageState = StageState.PrepairForEnterSecret;
                // Announced as PrepareForEnterSecret, which differs from the incoming key
                // PrepareEnterSecret.
                InvokeStageStateEvent("PrepareForEnterSecret");
                string title =
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_371",
                                                    Singleton<SecretStageManager>.Instance.CurrentSecretInfo.LocalTitle,
                                                    Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentLayer.ToString());
            }

            if (key == "EnterSecret")
            {
                this.CurStageState = StageState.ChallengeSecret;
                InvokeStageStateEvent("EnterSecret");
                string title =
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_371",
                                                    Singleton<SecretStageManager>.Instance.CurrentSecretInfo.LocalTitle,
                                                    Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentLayer.ToString());
            }

            if (key == "PrepareForSecretBoss")
            {
                // Goes straight to ChallengeSecret rather than to a preparation state, so
                // IsInPrepareStage stays false afterwards.
                this.CurStageState = StageState.ChallengeSecret;
                InvokeStageStateEvent("PrepareForSecretBoss");
                string title =
                    LocalizationHelper.FormatString("LOCAL_TEXT_CS_371",
                                                    Singleton<SecretStageManager>.Instance.CurrentSecretInfo.LocalTitle,
                                                    Singleton<SecretStageManager>.Instance.CurrentSecretInfo.CurrentLayer.ToString());
            }

            if (key == "CreateSecretBoss")
            {
                this.CurStageState = StageState.ChallengeSecret;
                InvokeStageStateEvent("ChallengeSecretBoss");
                string title = LocalizationHelper.FormatString("LOCAL_TEXT_CS_371",
                                                               Singleton<SecretStageManager>.Instance.CurrentSecretInfo.
                                                                   LocalTitle,
                                                               Singleton<SecretStageManager>.Instance.CurrentSecretInfo.
                                                                   CurrentLayer.ToString());

                TimeDebugHelper.Insert("SecretBossFight", "Begin");
            }

            // Leaves a preparation state as it is and otherwise returns to Normal; subscribers are
            // told in either case.
            if (key == "SwitchSceneOnHeroDead")
            {
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }

                InvokeStageStateEvent("SwitchSceneOnHeroDead");
            }

            // Example: in state ChallengeBoss this becomes Normal; in state PrepairForBoss the
            // state is kept.
            if (key == "StageClear")
            {
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }

                InvokeStageStateEvent("StageClear");

                // Closes the BossFight timing opened by CreateBoss.
                TimeDebugHelper.Insert("BossFight", "End");
            }

            if (key == "DungeonStageClear")
            {
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }

                InvokeStageStateEvent("DungeonStageClear");

                string dungeonLevelID = string.Format("{0}.{1}",
                                                      Singleton<DungeonManager>.Instance.CurSelect.DungeonId.ToString(),
                                                      Singleton<DungeonManager>.Instance.CurSelect.LevelId.ToString());

                TimeDebugHelper.Insert("DungeonBossFight", "End");
            }

            if (key == "PvpClear")
            {
                // Cancels the PVP HP buff that CreatePVPBoss applied.
                Singleton<RoleSkillAndTalentManager>.Instance.CancelPVPHPBuff();
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }

                InvokeStageStateEvent("PvpStageClear");
                // The End mark is inserted before GetTime is asked for the Begin-to-End span. This
                // logs the value 1, while StageFail and DungeonFail pass 0.
                TimeDebugHelper.Insert("PVPFight", "End");

                //log
                IxviVexDataLog.LogScene(IxviVexDataLog.SceneType.PVP, 1, TimeDebugHelper.GetTime("PVPFight", "Begin", "End"));
            }

            if (key == "guildBattleWin")
            {
                // Removes both buffs that CreateGuildBattleEnemy applied.
                Singleton<RoleSkillAndTalentManager>.Instance.CancelPVPHPBuff();
                Singleton<RoleSkillAndTalentManager>.Instance.CancelBattleEncourageBuff();
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }

                InvokeStageStateEvent("guildBattleWin");
            }

            if (key == "guildBattleLose")
            {
                Singleton<RoleSkillAndTalentManager>.Instance.CancelPVPHPBuff();
                Singleton<RoleSkillAndTalentManager>.Instance.CancelBattleEncourageBuff();
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }

                InvokeStageStateEvent("guildBattleLose");
            }


            if (key == "PrepareQuitSecret")
            {
                this.CurStageState = StageState.PrepairForQuitSecret;
                InvokeStageStateEvent("PrepareQuitSecret");
            }

            // Both quit keys exit the secret through StageShell and reset to Normal
            // unconditionally, ignoring IsInPrepareStage. Both are announced as QuitSecret.
            if (key == "QuitSecret" || key == "QuitSecretOnDead")
            {
                Singleton<StageShell>.Instance.ExitSecret();
                this.CurStageState = StageState.Normal;
                InvokeStageStateEvent("QuitSecret");
            }

            if (key == "SwitchSceneOnStageClear")
            {
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }

                InvokeStageStateEvent("SwitchSceneOnStageClear");
            }

            // The normal and invading ghost enemy keys map to the same state and the same
            // PrepareInvade announcement.
            if (key == "PrepareForGhostEnemey")
            {
                this.CurStageState = StageState.PrepairForInvade;
                InvokeStageStateEvent("PrepareInvade");
            }

            if (key == "PrepareForInvadingGhostEnemey")
            {
                this.CurStageState = StageState.PrepairForInvade;
                InvokeStageStateEvent("PrepareInvade");
            }

            if (key == "CreateGhostBoss")
            {
                this.CurStageState = StageState.ChallengeInvade;
                // Invade fights apply the PVP HP buff; DefeatInvadeEnemey and LoseInvade cancel
                // it.
                Singleton<RoleSkillAndTalentManager>.Instance.DealPVPHPBuff();
                InvokeStageStateEvent("StartInvadeFight");
            }

            if (key == "CreateInvadingGhostBoss")
            {
                this.CurStageState = StageState.ChallengeInvade;
                Singleton<RoleSkillAndTalentManager>.Instance.DealPVPHPBuff();
                InvokeStageStateEvent("StartInvadeFight");
            }

            if (key == "DefeatInvadeEnemey")
            {
                Singleton<RoleSkillAndTalentManager>.Instance.CancelPVPHPBuff();
                this.CurStageState = StageState.Normal;
                InvokeStageStateEvent("InvadeFightEnd");
            }

            if (key == "LoseInvade")
            {
                // Only cancels the buff; the state stays as it was and no event is raised.
                Singleton<RoleSkillAndTalentManager>.Instance.CancelPVPHPBuff();
            }

            if (key == "StageFail")
            {
                // Leaves CurStageState unchanged, unlike the clear keys; only analytics, the
                // notification and the BossFight timing run.
                DataAnalysisManager.SharedInstance.OnLevelFailed((int)User.Me.CurHero.CurMaxStage);
                InvokeStageStateEvent("StageFail");

                TimeDebugHelper.Insert("BossFight", "End");

                IxviVexDataLog.LogScene(IxviVexDataLog.SceneType.Normal, 0, TimeDebugHelper.GetTime("BossFight", "Begin", "End"));
            }


            if (key == "DungeonFail")
            {
                // Raises no StageStateEvent and keeps the state; it only reports the dungeon
                // failure and its timing.
                string dungeonLevelID = string.Format("{0}.{1}",
                                                      Singleton<DungeonManager>.Instance.CurSelect.DungeonId.
                                                          ToString(),
                                                      Singleton<DungeonManager>.Instance.CurSelect.LevelId.
                                                          ToString());

                DataAnalysisManager.SharedInstance.OnDungeonFailed(dungeonLevelID);
                TimeDebugHelper.Insert("DungeonBossFight", "End");

                IxviVexDataLog.LogScene(IxviVexDataLog.SceneType.Dungeon, 0, TimeDebugHelper.GetTime("DungeonBossFight", "Begin", "End"));
            }

            if (key == "PrepareForGuildBoss")
            {
                this.CurStageState = StageState.PrepaireForGuildBoss;
                InvokeStageStateEvent("PrepareForGuildBoss");
            }

            if (key == "CreateGuildBoss")
            {
                // Encourage buff strength comes from the guild boss's EncourageCount, cast to int;
                // GuildBossClear cancels it.
                Singleton<RoleSkillAndTalentManager>.Instance.DealEncourageBuff((int)Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.EncourageCount);
                this.CurStageState = StageState.ChallengeGuildBoss;
                InvokeStageStateEvent("ChallengeGuildBoss");

                TimeDebugHelper.Insert("GuildBossFight", "Begin");
            }

            if (key == "PrepareForWorldBoss")
            {
                this.CurStageState = StageState.PrepareForWorldBoss;
                InvokeStageStateEvent("PrepareForWorldBoss");
            }

            if (key == "CreateWorldBoss")
            {
                // Uses WorldBossManager.EncourageCount, which DealBossData sets from the latest
                // server reply; WorldBossClear cancels the buff.
                Singleton<RoleSkillAndTalentManager>.Instance.DealEncourageBuff((int)Singleton<WorldBossManager>.Instance.EncourageCount);
                this.CurStageState = StageState.ChanllengeWorldBoss;
                InvokeStageStateEvent("ChallengeWorldBoss");

                TimeDebugHelper.Insert("WorldBossFight", "Begin");
            }

            if (key == "GuildBossClear")
            {
                Singleton<RoleSkillAndTalentManager>.Instance.CancelEncourageBuff();
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }

                InvokeStageStateEvent("GuildBossClear");

                TimeDebugHelper.Insert("GuildBossFight", "End");

                IxviVexDataLog.LogScene(IxviVexDataLog.SceneType.Guild, 1,
                                        TimeDebugHelper.GetTime("GuildBossFight", "Begin", "End"));
            }

            if (key == "WorldBossClear")
            {
                // WorldBossManager also handles WorldBossClear on the same Stage channel,
                // uploading the fight's damage.
                Singleton<RoleSkillAndTalentManager>.Instance.CancelEncourageBuff();
                if (!this.IsInPrepareStage)
                {
                    this.CurStageState = StageState.Normal;
                }

                InvokeStageStateEvent("WorldBossClear");

                TimeDebugHelper.Insert("WorldBossFight", "End");

                IxviVexDataLog.LogScene(IxviVexDataLog.SceneType.Guild, 1,
                                        TimeDebugHelper.GetTime("WorldBossFight", "Begin", "End"));
            }
        }

        #endregion
    }

    #endregion
}
