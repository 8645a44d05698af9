/*
 * Keeps each team secret area's progress, built from config rows and the hero's saves, and drives
 * a fight from its waves to its boss. Stage events count waves until the area's wave number is
 * reached, then start the boss fight. OnSecretBossClear then raises the layer counter and saves.
 * CurrentLayer counts layers cleared today, so the layer being fought is CurrentLayer + 1. Both
 * the daily server refresh and the once-a-day manual reset set it back to 0. Save writes the state
 * locally under two keys and sends it to the server; Load and LoadFromServer both restore it
 * through SetSaveData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Stage;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The team secret areas: the hero picks a team mate and an area, fights its layers (waves of
    /// monsters, then the layer's boss) and resumes there the same day; one reset a day starts
    /// every area over.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class SecretStageManager : Singleton<SecretStageManager>
    {
        /// <summary>
        /// Local key of the single SecretStageSaveData, which holds the team mate and the reset
        /// flag.
        /// </summary>
        const string SaveKey = "_TeamSecretData";
        /// <summary>
        /// Local key of the per-area SecretSaveData list.
        /// </summary>
        const string ListSaveKey = "_AllTeamSecretData";

        /// <summary>
        /// One entry per config row, sorted by ID in InitLocalData; saved progress is matched to it
        /// by ID.
        /// </summary>
        public List<TeamSecretInfo> AllSecretInfoList = new List<TeamSecretInfo>();

        /// <summary>
        /// The area being fought (the last one chosen).
        /// </summary>
        public TeamSecretInfo CurrentSecretInfo;

        /// <summary>
        /// The team mate as the friend lists show it.
        /// </summary>
        public FriendInfo MyTeammate;

        /// <summary>
        /// The team mate's hero, fighting beside the player in the secret areas.
        /// </summary>
        public HeroInfo CurrentTeamMate;

        /// <summary>
        /// Set only by ResetSecretData; cleared by the daily refresh and for a new hero, and
        /// restored from saves as IsTodayReset.
        /// </summary>
        bool isTodayReset;
        /// <summary>
        /// Waves created since entering the area or since the last boss started; ChooseSecret,
        /// PrepareEnterSecret and the boss start each set it to 0.
        /// </summary>
        int waveCount;

        /// <summary>
        /// True when some area has progress and today's reset is not used yet.
        /// </summary>
        public bool IsResetAvailable
        {
            // Both conditions are needed: with every area at layer 0 there is nothing to reset,
            // even if today's reset is unused.
            get { return !isTodayReset && AllSecretInfoList.Exists(s => s.CurrentLayer > 0); }
        }

        [SingletonData("Init", new string[] { "IxdeZo.Data.MonsterManager.InitLocalData" })]
        public override void InitLocalData()
        {
            // Clearing first makes a repeated call rebuild the list instead of adding duplicates.
            AllSecretInfoList.Clear();
            LocalData.Instance.SecretStageDataList.ForEach(delegate (SecretStageData data) { AllSecretInfoList.Add(new TeamSecretInfo(data)); });
            AllSecretInfoList.Sort((a, b) => a.ID.CompareTo(b.ID));
            // Defaults to the lowest-ID area, or null with no rows; the stage-event and monster
            // methods check for null.
            CurrentSecretInfo = AllSecretInfoList.Count > 0 ? AllSecretInfoList[0] : null;
        }

        [SingletonData("InitEventListener")]
        public override void InitEventListener()
        {
            // Stage events drive the wave count, and the server's daily common refresh calls
            // DailyReset.
            Singleton<MessageManager>.Instance.AddListener(StageEventHandler, "Stage");
            MonoSingleton<ServerManager>.Instance.DailyCommonRefreshServer += DailyReset;
        }

        /// <summary>
        /// A new day: every area starts over and the reset is available again.
        /// </summary>
        void DailyReset()
        {
            // Unlike ResetSecretData there is no availability check, and HasAllPass is kept.
            AllSecretInfoList.ForEach(delegate (TeamSecretInfo s) { s.CurrentLayer = 0; });
            isTodayReset = false;
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Data", "ResetSecret");
        }

        void StageEventHandler(string key, Hashtable hash)
        {
            // After the area's waves of a layer, its boss comes next.
            if (key == "CreateSecretCommonMonster" && CurrentSecretInfo != null)
            {
                waveCount++;
                // Math.Max makes a WaveNum of 0 or less still lead to the boss after one wave.
                // With WaveNum 3, the third wave event starts the boss and zeroes the counter.
                if (waveCount >= Math.Max(1, CurrentSecretInfo.WaveNum))
                {
                    waveCount = 0;
                    // The argument is true when the boss guards the last layer: with TotalLayer 5
                    // and 4 layers cleared, 4 + 1 >= 5.
                    Singleton<StageShell>.Instance.StartSecretBossFight(CurrentSecretInfo.CurrentLayer + 1 >= CurrentSecretInfo.TotalLayer);
                }
            }
            if (key == "PrepareEnterSecret")
            {
                waveCount = 0;
            }
        }

        /// <summary>
        /// The boss of the current layer is beaten: the layer is cleared ("NextSecretLayer",
        /// "SecretLayerClear"), and after the last one the area ("ClearAllSecret").
        /// </summary>
        public void OnSecretBossClear()
        {
            TeamSecretInfo info = CurrentSecretInfo;
            // With no area, or one already finished, a repeated clear call cannot push the layer
            // further.
            if (info == null || info.IsFinished)
            {
                return;
            }
            // The count rises before the events are cast, so their secretLevel is the new count,
            // e.g. 3 after the third layer.
            info.CurrentLayer++;
            Singleton<MessageManager>.Instance.CastEvent("Stage", "NextSecretLayer", MMUIHelper.Hash("secretID", info.ID, "secretLevel", info.CurrentLayer));
            Singleton<MessageManager>.Instance.CastEvent("Stage", "SecretLayerClear");
            if (info.IsFinished)
            {
                // Neither reset clears this flag; only InitNewHeroData or a loaded save changes
                // it.
                info.HasAllPass = true;
                Singleton<MessageManager>.Instance.CastEvent("Stage", "ClearAllSecret", MMUIHelper.Hash("secretID", info.ID, "secretLevel", info.CurrentLayer));
            }
            Save();
        }

        /// <summary>
        /// Enters an area at the layer reached today.
        /// </summary>
        public void ChooseSecret(TeamSecretInfo info)
        {
            CurrentSecretInfo = info;
            // Restarts wave counting for the new area before the stage starts.
            waveCount = 0;
            Singleton<MMUIManager>.Instance.CloseWindow("TeamWindow");
            Singleton<StageShell>.Instance.StartSecret();
        }

        public void PendingQuitSecret()
        {
            Singleton<StageShell>.Instance.PendingExitSecret();
        }

        /// <summary>
        /// Takes a friend as team mate.
        /// </summary>
        public void SelectTeamMate(FriendInfo friend)
        {
            // Passing null clears the team mate, and the choice is saved at once.
            SetTeammate(friend);
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Data", "selectTeamMate");
        }

        void SetTeammate(FriendInfo friend)
        {
            MyTeammate = friend;
            // A null friend clears both team mate fields.
            if (friend == null)
            {
                CurrentTeamMate = null;
                return;
            }
            // Builds the fighting hero from the friend's summary, with upgrade and reborn levels
            // summed into one argument.
            PvpSimpleInfo mate = new PvpSimpleInfo(friend.UUID, friend.Power, friend.Name, friend.HType, friend.CurLevel, 0, friend.CardType, friend.Privilege, friend.UpgradeLevel + friend.RebornLevel, 0, 0);
            // Final attributes are computed before the hero is used in a fight.
            mate.UpdateFinalAttribute();
            CurrentTeamMate = mate;
        }

        /// <summary>
        /// Every area starts over (once a day).
        /// </summary>
        public void ResetSecretData()
        {
            if (!IsResetAvailable)
            {
                return;
            }
            // Progress drops to 0 but HasAllPass is kept; marking the reset as used makes
            // IsResetAvailable false until the next daily refresh.
            AllSecretInfoList.ForEach(delegate (TeamSecretInfo s) { s.CurrentLayer = 0; });
            isTodayReset = true;
            Save();
            Singleton<MessageManager>.Instance.CastEvent("Data", "ResetSecret");
        }

        /// <summary>
        /// A wave of the current area's monsters at the layer's level.
        /// </summary>
        public List<MonsterInfo> GetSomeMonsters()
        {
            List<MonsterInfo> monsters = new List<MonsterInfo>();
            if (CurrentSecretInfo == null)
            {
                return monsters;
            }
            // Monster ids the MonsterManager does not know are skipped, so a wave can hold fewer
            // than GetWaveSize monsters, or none.
            int count = CurrentSecretInfo.GetWaveSize();
            for (int i = 0; i < count; i++)
            {
                int id = CurrentSecretInfo.GetRandomMonsterId();
                if (Singleton<MonsterManager>.Instance.MonsterList.Exists(m => m.ID == id))
                {
                    monsters.Add(Singleton<MonsterManager>.Instance.GetSecretMonsterCopyByID(id));
                }
            }
            return monsters;
        }

        /// <summary>
        /// The current layer's boss.
        /// </summary>
        public List<MonsterInfo> GetSecretBoss()
        {
            List<MonsterInfo> bosses = new List<MonsterInfo>();
            if (CurrentSecretInfo == null)
            {
                return bosses;
            }
            // The list holds at most one boss, and is empty when its id is unknown to
            // MonsterManager.
            int id = (int)CurrentSecretInfo.CurrentBossID;
            if (Singleton<MonsterManager>.Instance.MonsterList.Exists(m => m.ID == id))
            {
                MonsterInfo boss = Singleton<MonsterManager>.Instance.GetSecretMonsterCopyByID(id);
                boss.SetBossScale();
                bosses.Add(boss);
            }
            return bosses;
        }

        [SingletonData("NewHeroData")]
        public override void InitNewHeroData()
        {
            // Wipes both progress and full clears for a new hero; nothing is saved here.
            AllSecretInfoList.ForEach(delegate (TeamSecretInfo s) { s.CurrentLayer = 0; s.HasAllPass = false; });
            isTodayReset = false;
            SetTeammate(null);
        }

        SecretStageSaveData GetSaveData()
        {
            // Team mate fields stay null or zero when no team mate is chosen; the upgrade value
            // saved is the sum of upgrade and reborn levels.
            SecretStageSaveData data = new SecretStageSaveData { IsTodayReset = isTodayReset };
            if (MyTeammate != null)
            {
                data.TeammateUUID = MyTeammate.UUID;
                data.TeammateName = MyTeammate.Name;
                data.TeammateHeroType = MyTeammate.HType.ToString();
                data.TeammatePower = MyTeammate.Power;
                data.TeammateLevel = MyTeammate.CurLevel;
                data.TeammateCardType = MyTeammate.CardType;
                data.TeammatePrivilege = MyTeammate.Privilege;
                data.TeammateUpgradeLevel = MyTeammate.UpgradeLevel + MyTeammate.RebornLevel;
            }
            return data;
        }

        void SetSaveData(SecretStageSaveData data, List<SecretSaveData> list)
        {
            if (data != null)
            {
                isTodayReset = data.IsTodayReset;
                // Without a saved UUID the current team mate is kept as it is.
                if (!string.IsNullOrEmpty(data.TeammateUUID))
                {
                    // Enum.Parse throws when the saved name is not a HeroType member.
                    HeroType type = (HeroType)Enum.Parse(typeof(HeroType), data.TeammateHeroType);
                    SetTeammate(new FriendInfo(data.TeammateUUID, data.TeammateName, type, data.TeammatePower, data.TeammateLevel, DateTime.Now, data.TeammateCardType, data.TeammatePrivilege, data.TeammateUpgradeLevel));
                }
            }
            if (list != null)
            {
                foreach (SecretSaveData save in list)
                {
                    // Saved entries whose ID matches no configured area are skipped, and areas
                    // missing from the save keep their current values.
                    TeamSecretInfo info = AllSecretInfoList.Find(s => s.ID == save.ID);
                    if (info != null)
                    {
                        info.CurrentLayer = save.CurrentLayer;
                        info.HasAllPass = save.HasAllPass;
                    }
                }
            }
        }

        public void Save()
        {
            // Nothing is saved while no hero is current.
            if (User.Me.CurHero == null)
            {
                return;
            }
            SecretStageSaveData data = GetSaveData();
            List<SecretSaveData> list = new List<SecretSaveData>();
            AllSecretInfoList.ForEach(delegate (TeamSecretInfo s) { list.Add(s.GetSaveData()); });
            // Two local keys are written, then the same data is sent to the server.
            LocalSaveDataManager.Instance.SaveHeroData(SaveKey, data);
            LocalSaveDataManager.Instance.SaveHeroData(ListSaveKey, list);
            Singleton<ServerDataManager>.Instance.SaveTeamSecretData(data, list);
        }

        [SingletonData("LoadData")]
        public void Load()
        {
            SetSaveData(LocalSaveDataManager.Instance.LoadHeroData<SecretStageSaveData>(SaveKey),
                LocalSaveDataManager.Instance.LoadHeroDataList<SecretSaveData>(ListSaveKey));
        }

        public void LoadFromServer(JsonData data)
        {
            string json = ServerSaveReader.GetJson(data, "teamSecretData", "TeamSecretData");
            string listJson = ServerSaveReader.GetJson(data, "teamSecretData", "AllTeamSecretData");
            // Applied only when at least one text was saved; with no team state, null is passed,
            // so SetSaveData restores only the area list.
            if (json != null || listJson != null)
            {
                SetSaveData(json == null ? null : JsonHelper.Deserialize<SecretStageSaveData>(json), JsonHelper.JsonToClasses<SecretSaveData>(listJson));
            }
        }
    }
}
