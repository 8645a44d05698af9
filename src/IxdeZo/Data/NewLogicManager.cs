/*
 * Tracks which game features of the current hero have something new or claimable, and tells
 * listeners whenever one of these states is recomputed. InitEventListener subscribes to the
 * message channels. EventHandler and HandleActivityEvents map each incoming message key to one or
 * more Update methods. Each Update method rebuilds its cached fields, if it has any, and then
 * raises NewLogicEvent with a fixed string key so listeners can re-read the matching field or
 * property. Some flags are cached fields that only Update methods write, while others are
 * properties computed on every read. IsCastleNew combines many of both kinds, and Refresh runs
 * most of the Update methods in one pass.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// These XLua attributes are metadata for XLua's code generation and hotfix support, and they
    /// leave the C# behaviour unchanged.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class NewLogicManager : Singleton<NewLogicManager>
    {
        #region NewLogic Event
        /// <summary>
        /// Every notification carries a string key such as "NewEquipDataChange", and handlers
        /// compare it to find which feature's state was just recomputed.
        /// </summary>
        public event NewLogicEventHandler NewLogicEvent;
        /// <summary>
        /// Because this manager is a singleton, any handler added here stays referenced until
        /// RemoveEventListener is called with the same delegate.
        /// </summary>
        public void AddEventListener(NewLogicEventHandler handler)
        {
            this.NewLogicEvent += handler;
        }
        /// <summary>
        /// Removing a delegate that was never added leaves the invocation list unchanged, by normal
        /// C# event semantics.
        /// </summary>
        public void RemoveEventListener(NewLogicEventHandler handler)
        {
            this.NewLogicEvent -= handler;
        }
        /// <summary>
        /// The null check covers the case with no subscribers. Handlers run synchronously in the
        /// order they were added, and an exception in one handler stops the rest from running.
        /// </summary>
        public void OnNewLogicEvent(string key)
        {
            if (this.NewLogicEvent != null)
                this.NewLogicEvent(key);
        }
        #endregion

        #region Castle Logic
        /// <summary>
        /// While MaxStage is 15 or lower this returns false whatever else is pending: at 15 it is
        /// false even with a sign-up reward waiting, and at 16 the OR chain below decides. The card
        /// and VIP terms count only while IsPurchaseOpen. HaveNewGenius, HaveAvailableGenius,
        /// HasNewGuild and HasNewFinishedActivity are cached fields, so they are only as current as
        /// their last Update call. The other terms are computed live, left to right, and evaluation
        /// stops at the first true one.
        /// </summary>
        public bool IsCastleNew
        {
            get
            {
                if (Singleton<GameStatisticsData>.Instance.MaxStage <= 15)
                    return false;
                else
                    return hasNewSign || HasNewApply || HasNewStoreReward || HasNewPetDrawing || HasNewFinishedActivity || (HasNewCard && Singleton<SDKPayMentManager>.Instance.IsPurchaseOpen) || (HasNewOfflineReward || HasNewHappySeven || HaveNewGenius || HaveAvailableGenius || HasNewGuild) || (HasNewVipReward && Singleton<SDKPayMentManager>.Instance.IsPurchaseOpen) || HasFriendsReward;
            }
        }
        #endregion

        #region Init
        /// <summary>
        /// HandleActivityEvents listens on the "Activity" channel, while EventHandler listens on
        /// both the "Data" and "Stage" channels through Register.
        /// </summary>
        [SingletonData("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(this.HandleActivityEvents), "Activity");
            Register("Data");
            Register("Stage");
        }
        /// <summary>
        /// Each call recomputes its cached state and raises its own key, so listeners receive a
        /// burst of events. The guild, pet, jewel and privilege Update methods are not in this
        /// list, so their keys fire only from EventHandler.
        /// </summary>
        public void Refresh()
        {
            this.UpdateEquipLogicData();
            this.UpdateRefineLogicData();
            this.UpdateMakeEquipLogicData();
            this.UpdateSkillLogicData();
            this.UpdateGeniusLogicData();
            this.UpdateMailLogicData();
            this.UpdateArtifactLogicData();
            this.UpdateAttriLogicData();
            this.UpdateBagFullLogicData();
            this.UpdateUpgradeLogicData();
            this.UpdateTaskLogicData();
            this.UpdateStoreLogicData();
            this.UpdateSignLogicData();
            this.UpdateFriendLogicData();
            this.UpdateMailLogicData();
            this.UpdateCardLogicdata();
            this.UpdateFashionLogicData();
            this.UpdateBigMapChestNew();
            this.UpdateWorldLogicData();
            this.UpdateActivityNewLogic();
        }
        #endregion

        #region Bag Logic
        /// <summary>
        /// BagCapacity is cast to int before comparing. For example, 50 items with a capacity of 50
        /// already counts as full.
        /// </summary>
        public bool IsBagFull
        {
            get { return User.Me.CurHero.BagEquipList.Count >= (int)User.Me.CurHero.BagCapacity; }
        }
        #endregion

        #region Jewel Bag Logic
        /// <summary>
        /// Adds the held counts of seven fixed item ids and is true only when the total is at least
        /// 3. For example, counts of 1, 1 and 1 give true, while a total of 2 gives false.
        /// </summary>
        public bool HasAvailableJewelBag
        {
            get { return Singleton<ItemManager>.Instance.GetItemNumById(26) + Singleton<ItemManager>.Instance.GetItemNumById(27) + Singleton<ItemManager>.Instance.GetItemNumById(35) + Singleton<ItemManager>.Instance.GetItemNumById(36) + Singleton<ItemManager>.Instance.GetItemNumById(37) + Singleton<ItemManager>.Instance.GetItemNumById(38) + Singleton<ItemManager>.Instance.GetItemNumById(39) > 2; }
        }
        #endregion

        #region Equip Logic
        /// <summary>
        /// Written only by UpdateEquipLogicData. It is true when NewEquipList is non-empty.
        /// </summary>
        public bool HaveNewEquip;
        public List<EquipInfo> NewEquipList = new List<EquipInfo>();
        /// <summary>
        /// Holds the distinct positions of the new equipment, in the order each position first
        /// appears in NewEquipList.
        /// </summary>
        public List<EquipPos> NewEquipPosList = new List<EquipPos>();

        public void UpdateEquipLogicData()
        {
            // Clearing happens before the reassignment below, so any code still holding the
            // previous list instance sees that instance emptied.
            this.NewEquipList.Clear();
            this.NewEquipPosList.Clear();
            // FindAll returns a fresh list, so NewEquipList is replaced on every call rather than
            // filled in place. The lambda keeps exactly the items whose IsNew is true.
            this.NewEquipList = User.Me.CurHero.BagEquipList.FindAll((EquipInfo equip) => { bool isTrue = true; return equip.IsNew == isTrue; });
            HaveNewEquip = this.NewEquipList.Count > 0 ? true : false;
            // The Contains check removes duplicate positions, so three new items in one slot add
            // that position once.
            foreach (EquipInfo equip in this.NewEquipList)
            {
                if (this.NewEquipPosList.Contains(equip.EquipPosition))
                    continue;
                this.NewEquipPosList.Add(equip.EquipPosition);
            }

            OnNewLogicEvent("NewEquipDataChange");
        }
        #endregion

        #region BagFull Logic
        /// <summary>
        /// Holds no state of its own. Listeners are expected to read IsBagFull when "BagFullLogic"
        /// arrives.
        /// </summary>
        public void UpdateBagFullLogicData()
        {
            OnNewLogicEvent("BagFullLogic");
        }
        #endregion

        #region Artifact Logic
        /// <summary>
        /// Written only by UpdateArtifactLogicData. It stays false while the Artifact module is
        /// locked.
        /// </summary>
        public bool HaveNewActivate;

        public void UpdateArtifactLogicData()
        {
            // The flag is reset before the module check, so a locked module leaves it false.
            HaveNewActivate = false;

            // This early return also skips OnNewLogicEvent, so listeners get no
            // "NewArtifactDataChange" while the Artifact module is locked.
            if (!Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Artifact))
                return;

            foreach (ArtifactInfo artifactInfo in User.Me.CurHero.ArtifactList)
            {
                // The loop stops at the first artifact that can either activate or double, because
                // one is enough to set the flag.
                if (artifactInfo.CanActivate || artifactInfo.CanDouble)
                {
                    HaveNewActivate = true;
                    break;
                }
            }

            OnNewLogicEvent("NewArtifactDataChange");
        }
        #endregion

        #region Refine Logic
        public bool HaveNewRefine;
        /// <summary>
        /// Lists every equip position that can be refined right now. It is rebuilt in place, so the
        /// list instance itself is kept.
        /// </summary>
        public List<EquipPos> RefinePosList = new List<EquipPos>();

        /// <summary>
        /// Unlike the artifact update, this raises its key even when the Refine module is locked,
        /// and in that case the flag is false and the list is empty.
        /// </summary>
        public void UpdateRefineLogicData()
        {
            this.HaveNewRefine = false;
            this.RefinePosList.Clear();
            if (Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Refine))
            {
                foreach (var item in User.Me.CurHero.PosRefineData)
                {
                    if (item.Value.CanLevelUp)
                    {
                        // A position counts only when its refine data can level up, an item is
                        // equipped there, and the refine level would not exceed the hero's level.
                        if (User.Me.CurHero.EquipedList[item.Key] != null && !item.Value.IsOverHeroLevel)
                        {
                            this.HaveNewRefine = true;
                            this.RefinePosList.Add(item.Key);
                        }
                    }
                }
            }

            OnNewLogicEvent("NewRefineDataChange");
        }
        #endregion

        #region MakeEquip Logic
        public bool HaveNewMakeEquip;

        /// <summary>
        /// No module check applies here. Null entries in MakeEquipList are skipped, and the loop
        /// stops at the first item marked new.
        /// </summary>
        public void UpdateMakeEquipLogicData()
        {
            this.HaveNewMakeEquip = false;
            foreach (EquipInfo item in User.Me.CurHero.MakeEquipList.Values)
            {
                if (item != null && item.IsNew)
                {
                    this.HaveNewMakeEquip = true;
                    break;
                }
            }
            OnNewLogicEvent("NewMakeEquipDataChange");
        }
        #endregion

        #region Genius Logic
        public bool HaveNewGenius;
        public bool HaveAvailableGenius;
        /// <summary>
        /// Owned geniuses that can level up. The list is rebuilt in place on each
        /// UpdateGeniusLogicData call.
        /// </summary>
        public List<GeniusInfo> GeniusToLevelUp = new List<GeniusInfo>();
        /// <summary>
        /// Geniuses that are not yet owned but report IsLevelUpAvailable.
        /// </summary>
        public List<GeniusInfo> GeniusToUnlock = new List<GeniusInfo>();
        /// <summary>
        /// Owned geniuses that are not equipped. These are the candidates for filling empty slots.
        /// </summary>
        public List<GeniusInfo> AvailableGeniusList = new List<GeniusInfo>();
        /// <summary>
        /// Works in three passes: owned geniuses fill GeniusToLevelUp and AvailableGeniusList, the
        /// full genius list fills GeniusToUnlock, and then empty slots are counted to set
        /// HaveAvailableGenius. All results stay empty or false while the Genius module is locked,
        /// and the key is still raised in that case.
        /// </summary>
        public void UpdateGeniusLogicData()
        {
            this.HaveNewGenius = false;
            HaveAvailableGenius = false;
            this.GeniusToLevelUp.Clear();
            this.GeniusToUnlock.Clear();
            AvailableGeniusList.Clear();
            if (Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Genius))
            {
                foreach (GeniusInfo geniusInfo in User.Me.CurHero.GeniusList)
                {
                    if (geniusInfo.IsLevelUpAvailable)
                    {
                        this.HaveNewGenius = true;
                        this.GeniusToLevelUp.Add(geniusInfo);
                    }
                    if (!geniusInfo.IsEquiped)
                        AvailableGeniusList.Add(geniusInfo);
                }
                foreach (GeniusInfo geniusInfo in Singleton<GeniusManager>.Instance.AllGeniusList)
                {
                    // Only geniuses the hero does not own are checked in this pass, so no genius
                    // can appear in both GeniusToLevelUp and GeniusToUnlock.
                    if (!User.Me.CurHero.ContainsGenius(geniusInfo))
                    {
                        if (geniusInfo.IsLevelUpAvailable)
                        {
                            this.HaveNewGenius = true;
                            this.GeniusToUnlock.Add(geniusInfo);
                        }
                    }
                }
                int slotNum = 0;
                // Slots are numbered from 1 up to and including UnlockedGeniusNum, and a null
                // entry marks an empty slot.
                for (int i = 1; i <= User.Me.CurHero.UnlockedGeniusNum; i++)
                {
                    if (User.Me.CurHero.GeniusSlotInfo[i] == null)
                        slotNum++;
                }
                // This is true only when at least one slot is empty and there are enough
                // unequipped geniuses to fill every empty slot. For example, 2 empty slots with 3
                // unequipped gives true, 3 empty with 2 unequipped gives false, and 0 empty gives
                // false.
                if (slotNum <= AvailableGeniusList.Count && slotNum > 0)
                    HaveAvailableGenius = true;

            }

            OnNewLogicEvent("NewGeniusLogicDataChange");
        }
        #endregion

        #region Skill Logic
        public bool HaveNewSkill;
        public List<SkillInfo> SkillToLevelUp = new List<SkillInfo>();
        public List<SkillInfo> SkillToUnlock = new List<SkillInfo>();

        /// <summary>
        /// Rebuilds SkillToLevelUp from owned skills and SkillToUnlock from every skill of the
        /// hero's type that the hero lacks. It sets HaveNewSkill if either list gains an entry.
        /// </summary>
        public void UpdateSkillLogicData()
        {
            this.HaveNewSkill = false;
            this.SkillToLevelUp.Clear();
            this.SkillToUnlock.Clear();

            if (Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Skill))
            {
                foreach (SkillInfo skillInfo in User.Me.CurHero.SkillList)
                {
                    // An owned skill counts only if it can level up, is selected, and would not
                    // exceed the hero's level.
                    if (skillInfo.CanLevelUp && skillInfo.IsSelect && !skillInfo.IsOverHeroLevel)
                    {
                        this.HaveNewSkill = true;
                        this.SkillToLevelUp.Add(skillInfo);
                    }
                }
                // This is the complete skill list for the current HeroType, not just the owned
                // skills. Owned skills are filtered out below.
                List<SkillInfo> skillList = Singleton<SkillManager>.Instance.GetHeroAllSkillList(User.Me.CurHero.HeroType);
                foreach (SkillInfo skillInfo in skillList)
                {

                    if (!User.Me.CurHero.ContainsSkill(skillInfo))
                    {
                        if (skillInfo.CanUnlock)
                        {
                            this.HaveNewSkill = true;
                            this.SkillToUnlock.Add(skillInfo);
                        }
                    }
                }
            }

            OnNewLogicEvent("NewSkillLogicDataChange");
        }
        #endregion

        #region Attri Logic
        public bool HaveNewAttriPoint
        {
            get
            {
                if (!Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Attribute))
                    return false;

                // Both values are cast to int before adding. For example, 0 unspent points plus 3
                // unsaved points gives a total of 3, so this returns true.
                return (int)User.Me.CurHero.LeftAttribute + (int)User.Me.CurHero.UnSavedAttriNum > 0;
            }
        }

        /// <summary>
        /// Holds no state of its own. Listeners read HaveNewAttriPoint on
        /// "NewAttriLogicDataChange".
        /// </summary>
        public void UpdateAttriLogicData()
        {
            OnNewLogicEvent("NewAttriLogicDataChange");
        }
        #endregion

        #region Upgrade Logic
        /// <summary>
        /// This is false once UpgradeManager reports IsMax, even if IsUpgradeAvailable is still
        /// true.
        /// </summary>
        public bool IsUpgradeAvailable { get { return Singleton<UpgradeManager>.Instance.IsUpgradeAvailable && !Singleton<UpgradeManager>.Instance.IsMax; } }

        public void UpdateUpgradeLogicData()
        {
            OnNewLogicEvent("NewUpgrade");
        }
        #endregion

        #region Task Logic
        public bool HasAvailableTask
        {
            get { return AvailableTaskNum > 0; }
        }
        /// <summary>
        /// Adds the achievement and daily counts from EDTaskManager. HasAvailableTask is true when
        /// the sum is above zero.
        /// </summary>
        public int AvailableTaskNum
        {
            get { return Singleton<EDTaskManager>.Instance.AchievementAvailableNum + Singleton<EDTaskManager>.Instance.DailyAvailableNum; }
        }

        /// <summary>
        /// The checks run in this order: a closed seven-day window gives false, a closed activity
        /// phase inside an open window gives true, and otherwise any unlocked entry that is
        /// completed but not received gives true.
        /// </summary>
        public bool HasNewHappySeven
        {
            get
            {
                if (Singleton<HappySevenDayManager>.Instance.IsSevenDayClose)
                    return false;

                // In this case the property returns true without looking at any individual
                // activity entry.
                if (Singleton<HappySevenDayManager>.Instance.IsActivityClose && !Singleton<HappySevenDayManager>.Instance.IsSevenDayClose)
                    return true;

                HappySevenActivityInfo infoToCheck = Singleton<HappySevenDayManager>.Instance.AllHappySevenActivityInfo.Find((HappySevenActivityInfo t) =>
                {
                    // An entry qualifies only if its OpenDay has been reached, it is completed,
                    // and it has not been received yet.
                    return t.OpenDay <= Singleton<HappySevenDayManager>.Instance.OpenDay && t.IsCompleted && !t.IsReceived && !Singleton<HappySevenDayManager>.Instance.IsActivityClose;
                });
                if (infoToCheck == null)
                    return false;

                return true;
            }
        }

        public void UpdateTaskLogicData()
        {
            OnNewLogicEvent("NewTaskGet");
        }
        #endregion

        #region Store Logic
        public bool HasNewStoreReward
        {
            get
            {
                // The parentheses group the two reward conditions, so either one satisfies that
                // part, but the Genius module must also be unlocked.
                return (Singleton<GeniusStoreManager>.Instance.IsTodayFree || !Singleton<GeniusStoreManager>.Instance.IsTenFreeGet) && Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Genius);
            }
        }

        public bool HasNewPetDrawing
        {
            get
            {
                // Requires both a free single pet drawing and the PetCommon module to be unlocked.
                return Singleton<PetDrawingManager>.Instance.IsDrawingOnceFree && Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.PetCommon);
            }
        }

        public void UpdateStoreLogicData()
        {
            OnNewLogicEvent("NewStoreReward");
        }
        #endregion

        #region Friends Logic
        public bool HasFriendsReward
        {
            get
            {
                bool isAvailable = false;
                // When no friend-coin receives are left for the day, this returns false without
                // scanning the friend list.
                if (Singleton<DailyDataManager>.Instance.LeftFriCoinReceiveTime <= 0)
                    return false;
                foreach (FriendInfo friendInfo in Singleton<FriendsManager>.Instance.FriendsList)
                {
                    // The loop stops at the first friend whose reward is in the Available state.
                    if (friendInfo.ReceiveState == ReceiveState.Available)
                    {
                        isAvailable = true;
                        break;
                    }
                }
                return isAvailable;
            }
        }
        /// <summary>
        /// True whenever at least one friend request is pending.
        /// </summary>
        public bool HasNewApply { get { return Singleton<FriendsManager>.Instance.FriendRequestList.Count > 0; } }
        public void UpdateFriendLogicData()
        {
            OnNewLogicEvent("NewFriend");
        }
        #endregion

        #region Fashion Logic
        public bool HaveNewFashion;
        /// <summary>
        /// Holds distinct positions of new fashion items. It is cleared in place, so the list
        /// instance is kept across calls.
        /// </summary>
        public List<FashionPos> NewFashionPos = new List<FashionPos>();

        /// <summary>
        /// Works like UpdateEquipLogicData, except the filtered fashion list is local and only
        /// HaveNewFashion and NewFashionPos are kept.
        /// </summary>
        public void UpdateFashionLogicData()
        {
            this.NewFashionPos.Clear();

            List<FashionInfo> newFashionList = User.Me.CurHero.BagFashionList.FindAll((FashionInfo fashion) => { bool isTrue = true; return fashion.IsNew == isTrue; });
            // HaveNewFashion is true when at least one fashion item in the bag is marked new.
            HaveNewFashion = newFashionList.Count > 0 ? true : false;
            foreach (FashionInfo fashion in newFashionList)
            {
                if (this.NewFashionPos.Contains(fashion.FaPosition))
                    continue;
                this.NewFashionPos.Add(fashion.FaPosition);
            }

            OnNewLogicEvent("NewFashionDataChange");
        }
        #endregion

        #region SignUp Logic
        public bool hasNewSign { get { return Singleton<SignUpManager>.Instance.isSignUpAvailable; } }
        public void UpdateSignLogicData()
        {
            OnNewLogicEvent("NewSignGet");
        }
        #endregion

        #region Mail Logic
        /// <summary>
        /// Both conditions must hold: the box must report a new mail and at least one mail must be
        /// unreceived. An empty CurrentMailDataList therefore gives false even when IsNewMailInBox
        /// is set.
        /// </summary>
        public bool hasNewMail
        {
            get
            {
                foreach (MailData item in Singleton<MailBoxManager>.Instance.CurrentMailDataList)
                {
                    if (!item.IsReceived && Singleton<MailBoxManager>.Instance.IsNewMailInBox)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Holds no state of its own. Listeners read hasNewMail on "NewMail".
        /// </summary>
        public void UpdateMailLogicData()
        {
            OnNewLogicEvent("NewMail");
        }
        #endregion

        #region Activity Logic
        /// <summary>
        /// Through XLua's CSharpCallLua marking, a Lua function can be converted into this delegate
        /// type and subscribed with AddEventListener.
        /// </summary>
        [XLua.CSharpCallLua]
        public delegate void NewLogicEventHandler(string key);

        /// <summary>
        /// Only UpdateActivityNewLogic writes this, so it reads false until that method has run.
        /// </summary>
        public bool HasNewFinishedActivity
        {
            get; private set;
        }

        /// <summary>
        /// This stays null until the first UpdateActivityNewLogic call, so readers must handle null
        /// before then.
        /// </summary>
        public List<int> NewFinishedActivityIds
        {
            get; private set;
        }

        public void UpdateActivityNewLogic()
        {
            // The list is created lazily here and then cleared in place on each later call.
            if (this.NewFinishedActivityIds == null)
            {
                this.NewFinishedActivityIds = new List<int>();
            }
           
            this.NewFinishedActivityIds.Clear();
            this.HasNewFinishedActivity = false;
            foreach (ActivityInfo activityInfo in Singleton<EDActivityManager>.Instance.AllActivities.Values)
            {
                // The break after the first detail that is complete but not received means each
                // activity id is added at most once. For example, an activity with two such
                // details contributes one id.
                foreach (var activityDetailInfo in activityInfo.DetailDic.Values)
                {
                    if (activityDetailInfo.Status == ActivityDetailStatus.COMPLETE_BUT_NOT_RECEIVED)
                    {
                        this.HasNewFinishedActivity = true;
                        this.NewFinishedActivityIds.Add(activityInfo.ActivityId);
                        break;
                    }
                }
            }

            OnNewLogicEvent("UpdateActivityNew"); 
        }
        #endregion

        #region Offline Logic
        /// <summary>
        /// Requires both that a reward is available and that the offline feature is open.
        /// </summary>
        public bool HasNewOfflineReward { get { return Singleton<OffLineRewardManager>.Instance.IsRewardAvailable && Singleton<OffLineRewardManager>.Instance.IsOfflineOpen; } }
        #endregion

        #region Weekly Logic
        /// <summary>
        /// Requires both a new weekly task and an active activity of the weekly model.
        /// </summary>
        public bool HasNewWeeklyTask { get { return Singleton<WeeklyActivityManager>.Instance.HasNewWeeklyTask && Singleton<EDActivityManager>.Instance.CheckActivityModel(ActivityModel.每周福利); } }
        #endregion

        #region Card Logic
        /// <summary>
        /// This is false while cards are closed. Otherwise it is true when the player holds either
        /// card type and has not yet collected that type's reward for today.
        /// </summary>
        public bool HasNewCard
        {
            get
            {
                if (!Singleton<MonthCardManager>.Instance.IsCardOpen)
                    return false;

                return (Singleton<MonthCardManager>.Instance.IsMonthCardUser && !Singleton<MonthCardManager>.Instance.HasTodayMonthCardGet) || (Singleton<MonthCardManager>.Instance.IsUltraCardUser && !Singleton<MonthCardManager>.Instance.HasTodayUltraCardGet);
            }
        }

        public void UpdateCardLogicdata()
        {
            OnNewLogicEvent("NewCard");
        }
        #endregion

        #region Privilege Logic
        /// <summary>
        /// Returns on the first privilege entry that is completed but not received. An empty
        /// dictionary gives false.
        /// </summary>
        public bool HasNewVipReward
        {
            get
            {
                foreach (var item in Singleton<PrivilegeManager>.Instance.PrivilegeRewardDic)
                {
                    if (item.Value.IsCompleted && !item.Value.IsReceived)
                        return true;
                }
                return false;
            }
        }

        public void UpdatePrivilegeLogicData()
        {
            OnNewLogicEvent("NewPrivilege");
        }
        #endregion

        #region Pet Logic
        /// <summary>
        /// The checks return early in this order: PetCommon locked gives false, any pet with a star
        /// upgrade available gives true, then the level and skill counts below.
        /// </summary>
        public bool HasNewPet
        {
            get
            {
                if (!Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.PetCommon))
                    return false;
                foreach (var item in Singleton<PetManager>.Instance.AllPetList)
                {
                    if (item.Value.IsPetStarAvailable)
                        return true;
                }
                var count = 0;
                // Counts pets from AllPetList whose level can rise and is still below the hero's
                // level.
                foreach (var item in Singleton<PetManager>.Instance.AllPetList)
                {
                    if (item.Value.IsPetLevelAvailable && item.Value.CurrentLevel < User.Me.CurHero.CurLevel)
                        count++;
                }

                // The count must equal the size of CurrentPetList exactly. For example, 3 current
                // pets with 3 matches gives true, while 2 matches falls through. With an empty
                // CurrentPetList and no matches, 0 equals 0 and this returns true.
                if (count == Singleton<PetManager>.Instance.CurrentPetList.Count)
                    return true;

                var num = 0;
                foreach (var item in Singleton<PetManager>.Instance.CurrentPetList)
                {
                    if (item.IsPetSkillAvailable)
                        num++;
                }

                // This is true only when every pet in CurrentPetList has a skill upgrade
                // available.
                if (num == Singleton<PetManager>.Instance.CurrentPetList.Count)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Returns true only when the number of pets is at least the number of slots and at least
        /// one slot is empty. For example, 4 pets, 4 slots and 1 empty slot gives true, while 3
        /// pets with 4 slots gives false.
        /// </summary>
        public bool HasAvailablePet
        {
            get
            {
                if (!Singleton<FensaVel.Guider.GuiderManager>.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.PetCommon))
                    return false;
                int freeSlotNum = 0;
                foreach (var item in Singleton<PetManager>.Instance.CurrentPetSlot)
                {
                    if (item.Value == null)
                        freeSlotNum++;
                }

                if (Singleton<PetManager>.Instance.CurrentPetList.Count >= Singleton<PetManager>.Instance.CurrentPetSlot.Count && freeSlotNum > 0)
                    return true;

                return false;
            }
        }

        public void UpdatePetLogicData()
        {
            OnNewLogicEvent("NewPet");
        }
        #endregion

        #region Jewel Logic
        /// <summary>
        /// Each bag key is looked up in AllJewelList to find its type. Quantities of every
        /// non-Super type are cast to int and summed.
        /// </summary>
        public int AvailableNormalJewelNum
        {
            get
            {
                int num = 0;
                foreach (var item in Singleton<JewelManager>.Instance.JewelsBag)
                {
                    if (Singleton<JewelManager>.Instance.AllJewelList[item.Key].ThisJewelType != JewelType.Super)
                        num += (int)item.Value;
                }
                return num;
            }
        }
        /// <summary>
        /// This is the counterpart of AvailableNormalJewelNum and sums only the Super-type
        /// quantities.
        /// </summary>
        public int AvailableSuperJewelNum
        {
            get
            {
                int num = 0;
                foreach (var item in Singleton<JewelManager>.Instance.JewelsBag)
                {
                    if (Singleton<JewelManager>.Instance.AllJewelList[item.Key].ThisJewelType == JewelType.Super)
                        num += (int)item.Value;
                }
                return num;
            }
        }

        /// <summary>
        /// Returns at the first equipped item that reports IsJewelAvailable. Empty positions are
        /// skipped.
        /// </summary>
        public bool HasAvailableJewelSlot
        {
            get
            {
                foreach (var item in User.Me.CurHero.EquipedList)
                {
                    if (item.Value != null && item.Value.IsJewelAvailable)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Does the same check as HasAvailableJewelSlot, but for one equip position only.
        /// </summary>
        public bool HasNewJewelSlot(EquipPos pos)
        {
            return User.Me.CurHero.EquipedList[pos] != null && User.Me.CurHero.EquipedList[pos].IsJewelAvailable;
        }

        public void UpdateJewelLogicData()
        {
            OnNewLogicEvent("NewJewel");
        }
        #endregion

        #region Guild Logic
        /// <summary>
        /// When the player is not in a guild this returns false. Otherwise completed tasks count
        /// only while the finished count is below GuildDailyTimes. For example, 5 of 5 finished
        /// gives false even if a completed task has not been received.
        /// </summary>
        public bool IsGuildTaskAvailable
        {
            get
            {
                if (!Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.IsInGuild)
                    return false;

                if (Singleton<GuildTaskManager>.Instance.FinishedGuildTaskList.Count < Singleton<GuildTaskManager>.Instance.GuildDailyTimes)
                {
                    foreach (var item in Singleton<GuildTaskManager>.Instance.CurrentGuildTaskDic)
                    {
                        if (item.Value.IsCompleted && !item.Value.IsReceived)
                            return true;
                    }
                }
                return false;
            }
        }

        public bool IsNewGuildBossLoot
        {
            get
            {
                return IsNewGuildBossTotalDamageReward || IsNewGuildBossKillReward;
            }
        }
        /// <summary>
        /// First collects every reward row whose DamageValue is at or below the guild boss's
        /// TotalDamage, copying each row into its obscured form. It then returns true at the first
        /// such row whose claim record is false.
        /// </summary>
        public bool IsNewGuildBossTotalDamageReward
        {
            get
            {
                List<GuildBossTotalDamageRewardDataObscured> rewardableList = new List<GuildBossTotalDamageRewardDataObscured>();
                foreach (var item in MonoSingleton<LocalData>.Instance.GuildBossTotalDamageRewardDataList)
                {
                    if (item.DamageValue <= Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.TotalDamage)
                    {
                        GuildBossTotalDamageRewardDataObscured reward = new GuildBossTotalDamageRewardDataObscured(item);
                        rewardableList.Add(reward);
                    }
                }

                if (rewardableList.Count == 0)
                    return false;

                foreach (var item in rewardableList)
                {
                    // Reward IDs are 1-based positions in the record list. For example, ID 3 needs
                    // a record list of at least 3 entries and reads index 2, and IDs beyond the
                    // list length are skipped.
                    if (Singleton<GuildDataManager>.Instance.BossTotalDamagePrizeRecordList.Count >= item.ID)
                    {
                        if (!Singleton<GuildDataManager>.Instance.BossTotalDamagePrizeRecordList[item.ID - 1])
                            return true;
                    }
                }
                return false;
            }
        }
        public bool IsNewGuildBossKillReward
        {
            get
            {
                List<GuildBossData> rewardableList = new List<GuildBossData>();

                // Joins local boss rows to the guild's boss list by LevelID equal to BossID, and
                // keeps only the bosses marked defeated.
                foreach (GuildBossData guildBossDataLocal in MonoSingleton<LocalData>.Instance.GuildBossDataList)
                {
                    int bossID = guildBossDataLocal.LevelID;
                    foreach (GuildBossSimpleData guildBossDataNet in Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.GuildBossDataList)
                    {
                        if (guildBossDataNet.BossID == bossID)
                        {
                            if (guildBossDataNet.IsDefeated)
                            {
                                rewardableList.Add(guildBossDataLocal);
                            }
                        }
                    }
                }

                if (rewardableList.Count == 0)
                    return false;

                foreach (var item in rewardableList)
                {
                    // Uses the same 1-based indexing as the damage rewards, with LevelID n read at
                    // index n-1.
                    if (Singleton<GuildDataManager>.Instance.BossKillPrizeRecordList.Count >= item.LevelID)
                    {
                        if (!Singleton<GuildDataManager>.Instance.BossKillPrizeRecordList[item.LevelID - 1])
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Both UpdateGuildLogicData and UpdateWorldLogicData write this field, so its value comes
        /// from whichever of the two ran last.
        /// </summary>
        public bool HasNewGuild;

        /// <summary>
        /// Combines task availability with both kinds of boss reward and stores the result in
        /// HasNewGuild before raising "NewGuild".
        /// </summary>
        public void UpdateGuildLogicData()
        {
            if (IsGuildTaskAvailable || IsNewGuildBossTotalDamageReward || IsNewGuildBossKillReward)
                HasNewGuild = true;
            else
                HasNewGuild = false;
            OnNewLogicEvent("NewGuild");
        }
        #endregion

        #region WorldBoss Logic
        public bool HasNewWorld;

        public bool IsNewWorldBossLoot
        {
            get
            {
                return IsNewWorldBossKillReward;
            }
        }

        /// <summary>
        /// Keeps local rows that fall in the same block of 50 IDs as the current boss and have a
        /// LevelID below it, and whose two prize values are both non-zero. It then checks their
        /// claim records by 1-based LevelID.
        /// </summary>
        public bool IsNewWorldBossKillReward
        {
            get
            {
                List<WorldBossData> rewardableList = new List<WorldBossData>();

                foreach (WorldBossData worldBossDataLocal in MonoSingleton<LocalData>.Instance.WorldBossDataList)
                {
                    int bossID = worldBossDataLocal.LevelID;
                    // Integer division groups the IDs. For example, with a current BossID of 57,
                    // (57-1)/50 is 1, so LevelIDs 51 to 56 qualify, while LevelID 50 gives 49/50,
                    // which is 0, and is excluded.
                    if ((worldBossDataLocal.LevelID - 1) / 50 == (Singleton<WorldBossManager>.Instance.CurWorldBossData.BossID - 1) / 50 && worldBossDataLocal.LevelID < Singleton<WorldBossManager>.Instance.CurWorldBossData.BossID)
                    {
                        if (worldBossDataLocal.PrizeValue1 != 0 && worldBossDataLocal.PrizeValue2 != 0)
                            rewardableList.Add(worldBossDataLocal);
                    }
                }

                if (rewardableList.Count == 0)
                    return false;

                foreach (var item in rewardableList)
                {
                    if (Singleton<WorldBossManager>.Instance.BossKillPrizeRecordList.Count >= item.LevelID)
                    {
                        if (!Singleton<WorldBossManager>.Instance.BossKillPrizeRecordList[item.LevelID - 1])
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Sets HasNewGuild from IsNewGuildBossKillReward alone, replacing any value
        /// UpdateGuildLogicData stored, and raises the same "NewGuild" key.
        /// </summary>
        public void UpdateWorldLogicData()
        {
            if (IsNewGuildBossKillReward)
                HasNewGuild = true;
            else
                HasNewGuild = false;
            OnNewLogicEvent("NewGuild");
        }
        #endregion

        #region BigMap Chest Logic
        public bool HasNewChestInBigMap;
        public void UpdateBigMapChestNew()
        {
            {
                // The next chest to claim is the one whose Id is one more than the number already
                // claimed. For example, 2 claimed chests means Id 3 is checked.
                int id = User.Me.CurHero.StageChestGetList.Count + 1;
                StageChestInfo chestInfo = Singleton<StageManager>.Instance.StageChestRewardList.Find((StageChestInfo scInfo) =>
                {
                    return scInfo.Id == id;
                });
                // The chest counts as new once CurMaxStage is above ten times its Id. For example,
                // Id 3 needs 31 or more, so 30 gives false. When no chest with that Id exists, the
                // flag is false.
                if (chestInfo != null && User.Me.CurHero.CurMaxStage > chestInfo.Id * 10)
                    HasNewChestInBigMap = true;
                else
                    HasNewChestInBigMap = false;
            }
            OnNewLogicEvent("NewBigMapChest");
        }
        #endregion

        #region Event Manager
        /// <summary>
        /// Each call adds EventHandler as a listener for the given message type, so "Data" and
        /// "Stage" messages both arrive in EventHandler.
        /// </summary>
        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(this.EventHandler), type);
        }

        /// <summary>
        /// Every check below is independent, so one key can trigger several updates in order. For
        /// example, "ChangeEquip" updates refine, equipment, bag-full and jewel state, "LevelUp"
        /// updates skills and attributes, and "StageClear" updates genius and map-chest state.
        /// </summary>
        public void EventHandler(string key, System.Collections.Hashtable hash)
        {
            {
                if (key == "ChangeFashion" || key == "GetFashion")
                    UpdateFashionLogicData();

                if (key == "Gold" || key == "Refine" || key == "OneKeyRefine" || key == "QuickRefine" || key == "ChangeEquip" || key == "ModuleUnlock")
                    UpdateRefineLogicData();

                if (key == "Refine" || key == "OneKeyRefine" || key == "QuickRefine" || key == "UnlockArtifact" || key == "ArtifactActivate" || key == "CheckArtifact")
                    UpdateArtifactLogicData();

                if (key == "Skill_LevelUp" || key == "GainSkill" || key == "EquipSkill" || key == "CurrentHonourChange" || key == "TotalHonourChange" || key == "ModuleUnlock" || key == "ResetSkill" || key == "LevelUp")
                    UpdateSkillLogicData();

                if (key == "GetEquip" || key == "ChangeEquip" || key == "Melt_EquipNum")
                    UpdateEquipLogicData();

                if (key == "GeFragChange" || key == "GainNewGenius" || key == "EquipGenius" || key == "UnEquipGenius" || key == "GeniusLevelUp" || key == "StageClear" || key == "Upgrade_hero")
                    UpdateGeniusLogicData();

                if (key == "ConfirmUnsavedAttri" || key == "LevelUp")
                    UpdateAttriLogicData();

                if (key == "GetEquip" || key == "ChangeEquip" || key == "Melt")
                    UpdateBagFullLogicData();

                // The upgrade and task events are raised for every message on the registered
                // channels, whatever the key.
                UpdateUpgradeLogicData();

                UpdateTaskLogicData();

                if (key == "GoldOnce" || key == "GoldTence" || key == "PurchasePetOnce")
                    UpdateStoreLogicData();

                if (key == "ChangeANewPrizeLabel" || key == "GetATotalSignUpPrize" || key == "GetASignUpPrize")
                    UpdateSignLogicData();

                if (key == "sendFriendRequest" || key == "addFriend" || key == "deleteFriend" || key == "newFriendRequest" || key == "receiveFriendCoin" || key == "ignoreFriend")
                    UpdateFriendLogicData();

                if (key == "RecieveAMail" || key == "getMailList")
                    UpdateMailLogicData();

                if (key == "purchaseDiamond" || key == "purchaseMonthCard" || key == "purchaseUltraCard" || key == "ReceiveVIP" || key == "vipValue")
                    UpdatePrivilegeLogicData();

                if (key == "StageClear" || key == "RushStage" || key == "GetPlateReward" || key == "GetDiamondPlateReward" || key == "GetChestReward")
                    UpdateBigMapChestNew();

                if (key == "getMonthCard" || key == "purchaseMonthCard" || key == "getUltraCard" || key == "purchaseUltraCard")
                    UpdateCardLogicdata();

                if (key == "AddPetFrag" || key == "UsePetFrag" || key == "ItemChange" || key == "BackPet" || key == "UpPet" || key == "GeneratePet" || key == "PetLevelUpOne" || key == "PetLevelUp" || key == "PetSkillUp"
                    || key == "PetStarUp" || key == "RebornPet")
                    UpdatePetLogicData();

                if (key == "JewelChange" || key == "ChangeEquip")
                    UpdateJewelLogicData();

                if (key == "AutoRefreshGuildTask" || key == "RefreshGuildTask" || key == "SetGuildTaskValue" || key == "RefreshGuildBossLootUI" || key == "RefreshGuildBossUI" || key == "ReceiveGuildTask")
                    UpdateGuildLogicData();
            }
        }

        /// <summary>
        /// Only "RefreshActivityData" on the Activity channel rebuilds the finished-activity state.
        /// Every other key on that channel is ignored.
        /// </summary>
        private void HandleActivityEvents(string keyName, System.Collections.Hashtable hash)
        {
            if(keyName == "RefreshActivityData")
            {
                UpdateActivityNewLogic();
            }
        }
        #endregion
    }
}
