/*
 * Keeps the current hero's daily counters: remaining stage, dungeon and PVP rush attempts,
 * one-based counters of how often each paid purchase or refresh has been bought today, and the
 * friend-coin send and receive allowances. Values start from the first DailyCommonData row in
 * LocalData with every counter at 1. A local hero save or a server payload can overwrite them, and
 * ResetDailyData refills them when the server or an account reset event asks for it. Every public
 * property setter writes through to Save, which stores one record locally and hands it to
 * ServerDataManager; the load paths assign backing fields directly and never save. Remaining
 * purchase counts come from privilege allowances, and PurchaseTimes and IsRefreshTimeAvailable
 * turn them into dialogs and diamond cost checks.
 */
namespace IxdeZo.Data
{
    using CodeStage.AntiCheat.ObscuredTypes;
    using LitJson;
    using System;
    using XLua;

    [Hotfix(HotfixFlag.Stateless), LuaCallCSharp(GenFlag.No)]
    public class DailyDataManager : Singleton<DailyDataManager>
    {
        /// <summary>
        /// Template row of daily defaults, taken from the first LocalData entry in InitLocalData;
        /// InitNewHeroData and ResetDailyData read it, so it must be set before either of them
        /// runs.
        /// </summary>
        public DailyCommonData DailyCommonData;
        /// <summary>
        /// Remaining attempts; these three are refilled from DailyCommonData on a daily reset
        /// instead of being set to a constant.
        /// </summary>
        private ObscuredInt leftStageRushTime;
        private ObscuredInt leftDungeonStageRushTime;
        private ObscuredInt leftPvpRushTime;
        /// <summary>
        /// Counters from here down start at 1 and grow by one per paid purchase, so they hold
        /// purchases made plus one. The Left... properties subtract them from privilege allowances,
        /// and GetTimesDiamondPrice uses them as the price tier.
        /// </summary>
        private ObscuredInt stageRushBuyTime_num;
        private ObscuredInt dungeonStageRushBuyTime_num;
        private ObscuredInt pvpBuyTimes_Num;
        private ObscuredInt blackStoreTimes_Num;
        private ObscuredInt buildTime_num;
        private ObscuredInt fastFight_num;
        private ObscuredInt purchaseGoldTime_num;
        private ObscuredInt refreshPetTime_num;
        private ObscuredInt petDrawingOnceTimes;
        private ObscuredInt dressStoreRefreshTime;
        private ObscuredInt guildTaskRefreshTimes;
        private ObscuredInt guildStoreRefreshTime;
        private ObscuredInt worldStoreRefreshTime;
        private ObscuredInt battleStoreRefreshTime;
        /// <summary>
        /// Friend-coin allowances are set only by LoadResetData from the reset payload; Save, Load,
        /// LoadServerData and ResetDailyData all leave them out.
        /// </summary>
        public ObscuredInt LeftFriCoinReceiveTime;
        public ObscuredInt LeftFriCoinSendTime;

        /// <summary>
        /// Sends the current hero's UUID to the server under "confirmRefresh"; nothing here reads a
        /// reply or changes a local counter.
        /// </summary>
        public void ConfirmRefresh()
        {
            JsonData request = new JsonData();
            request["heroUUID"] = (JsonData) User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("confirmRefresh", request);
        }

        public DailyDataManager()
        {
        }

        /// <summary>
        /// Tells whether one more paid refresh or purchase of the given kind may go ahead. With no
        /// uses left it shows the used-up message and returns false; otherwise the answer is
        /// RewardHelper.IsCostAvailable for the diamond price. No counter changes here, and any
        /// type without a case returns false.
        /// </summary>
        public bool IsRefreshTimeAvailable(PurchaseTimesType type)
        {
            switch (type)
            {
                case PurchaseTimesType.BlackStore:
                    // LeftBlackStoreTime is allowance minus counter plus one; with an allowance of
                    // 2 and BlackStoreTimes_Num at 3 it is 0, so this branch stops before pricing.
                    if (((int) this.LeftBlackStoreTime) <= 0)
                    {
                        MessageHelper.ShowTimesUsedUpMessage(type);
                        return false;
                    }
                    // The price tier is the current one-based counter, so the first refresh of the
                    // day is priced at tier 1.
                    return RewardHelper.IsCostAvailable(UsedItemType.Diamond, (int) Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.BlackStore, (int) this.BlackStoreTimes_Num), LocalizationHelper.FormatString("LOCAL_TEXT_CS_365"), IxviVexDataLog.ConsumeChangeType.BlackStoreRefresh);

                case PurchaseTimesType.GuildStore:
                    if (((int) this.LeftGuildStoreRefresh) <= 0)
                    {
                        MessageHelper.ShowTimesUsedUpMessage(type);
                        return false;
                    }
                    // Guild and world store prices come from their own managers, not from the
                    // per-count price table used by the other cases.
                    return RewardHelper.IsCostAvailable(UsedItemType.Diamond, Singleton<GuildStoreManager>.Instance.GuildRefreshPrice, LocalizationHelper.FormatString("LOCAL_TEXT_CS_366"), IxviVexDataLog.ConsumeChangeType.GuildStoreRefresh);

                case PurchaseTimesType.WorldStore:
                    if (((int) this.LeftWorldStoreRefresh) <= 0)
                    {
                        MessageHelper.ShowTimesUsedUpMessage(type);
                        return false;
                    }
                    return RewardHelper.IsCostAvailable(UsedItemType.Diamond, Singleton<WorldStoreManager>.Instance.WorldRefreshPrice, LocalizationHelper.FormatString("LOCAL_TEXT_CS_367"), IxviVexDataLog.ConsumeChangeType.WorldStoreRefresh);

                case PurchaseTimesType.FastFight:
                    if (((int) this.LeftFastFightTime) <= 0)
                    {
                        MessageHelper.ShowTimesUsedUpMessage(type);
                        return false;
                    }
                    return RewardHelper.IsCostAvailable(UsedItemType.Diamond, (int) Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.FastFight, (int) this.FastFightTime_Num), LocalizationHelper.FormatString("LOCAL_TEXT_CS_368"), IxviVexDataLog.ConsumeChangeType.FastFight);

                case PurchaseTimesType.Build:
                    if (((int) this.LeftBuildTime) <= 0)
                    {
                        MessageHelper.ShowTimesUsedUpMessage(type);
                        return false;
                    }
                    return RewardHelper.IsCostAvailable(UsedItemType.Diamond, (int) Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.Build, (int) this.BuildTime_Num), LocalizationHelper.FormatString("LOCAL_TEXT_CS_369"), IxviVexDataLog.ConsumeChangeType.RefreshMake);

                case PurchaseTimesType.PurchaseGold:
                    if (((int) this.LeftPurchaseGoldTime) <= 0)
                    {
                        MessageHelper.ShowTimesUsedUpMessage(type);
                        return false;
                    }
                    return RewardHelper.IsCostAvailable(UsedItemType.Diamond, (int) Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.PurchaseGold, (int) this.PurchaseGoldTime_Num), LocalizationHelper.FormatString("LOCAL_TEXT_CS_370"), IxviVexDataLog.ConsumeChangeType.PurchaseGoldOnce);
            }
            return false;
        }

        /// <summary>
        /// Handler for AccountManager.ResetEvent. The counts are JSON values passed through
        /// ToString, so int.Parse throws on a missing or non-numeric value. The two friend-coin
        /// fields are assigned without calling Save.
        /// </summary>
        private void LoadResetData(JsonData data)
        {
            this.LeftFriCoinReceiveTime = int.Parse(data["FCReceiveTime"].ToString());
            this.LeftFriCoinSendTime = int.Parse(data["FCSendTime"].ToString());
            // Only when the payload sets needRefreshCommonData are the daily counters refilled,
            // and that path also saves them.
            bool needRefresh = (bool) data["needRefreshCommonData"];
            if (needRefresh)
            {
                this.ResetDailyData();
            }
        }

        /// <summary>
        /// Restores counters from the hero's local "DailyResetData" save; when none exists, the
        /// values from InitLocalData or InitNewHeroData stay. Fields are assigned directly, so
        /// loading triggers no Save.
        /// </summary>
        [SingletonData("LoadData", new string[0])]
        public void Load()
        {
            DailyCommonSaveData saveData = LocalSaveDataManager.Instance.LoadHeroData<DailyCommonSaveData>("DailyResetData");
            if (saveData != null)
            {
                this.leftStageRushTime = saveData.LeftStageRushTime;
                this.leftDungeonStageRushTime = saveData.LeftDungeonStageRushTime;
                this.stageRushBuyTime_num = saveData.StageRushBuyTime_Num;
                this.dungeonStageRushBuyTime_num = saveData.DungeonStageRushBuyTime_Num;
                this.leftPvpRushTime = saveData.LeftPvpRushTime;
                this.pvpBuyTimes_Num = saveData.PvpBuyTimes_Num;
                this.blackStoreTimes_Num = saveData.BlackStoreTimes_Num;
                this.buildTime_num = saveData.BuildTime_Num;
                this.fastFight_num = saveData.FastFightTime_Num;
                this.purchaseGoldTime_num = saveData.PurchaseGoldTime_Num;
                this.refreshPetTime_num = saveData.RefreshPetTime_num;
                this.petDrawingOnceTimes = saveData.PetDrawingOnceTimes;
                this.guildTaskRefreshTimes = saveData.GuildTaskRefreshTimes;
                this.guildStoreRefreshTime = saveData.GuildStoreRefreshTime;
                this.dressStoreRefreshTime = saveData.DressStoreRefreshTime;
                this.worldStoreRefreshTime = saveData.WorldStoreRefreshTime;
                this.battleStoreRefreshTime = saveData.BattleStoreRefreshTime;
            }
        }

        /// <summary>
        /// Applies the server copy of the same record, found under dailyResetData and then
        /// DailyResetData. A null entry returns early and leaves current values. The JSON is turned
        /// back into text so JsonHelper can deserialize it into DailyCommonSaveData, and, as in
        /// Load, backing fields are set without saving.
        /// </summary>
        public void LoadServerData(JsonData data)
        {
            JsonData resetJson = data["dailyResetData"];
            JsonData saveJson = resetJson["DailyResetData"];
            if (saveJson == null)
            {
                return;
            }
            DailyCommonSaveData saveData = JsonHelper.Deserialize<DailyCommonSaveData>(saveJson.ToString());
            if (saveData != null)
            {
                this.leftStageRushTime = saveData.LeftStageRushTime;
                this.leftDungeonStageRushTime = saveData.LeftDungeonStageRushTime;
                this.stageRushBuyTime_num = saveData.StageRushBuyTime_Num;
                this.dungeonStageRushBuyTime_num = saveData.DungeonStageRushBuyTime_Num;
                this.leftPvpRushTime = saveData.LeftPvpRushTime;
                this.pvpBuyTimes_Num = saveData.PvpBuyTimes_Num;
                this.blackStoreTimes_Num = saveData.BlackStoreTimes_Num;
                this.buildTime_num = saveData.BuildTime_Num;
                this.fastFight_num = saveData.FastFightTime_Num;
                this.purchaseGoldTime_num = saveData.PurchaseGoldTime_Num;
                this.refreshPetTime_num = saveData.RefreshPetTime_num;
                this.petDrawingOnceTimes = saveData.PetDrawingOnceTimes;
                this.guildTaskRefreshTimes = saveData.GuildTaskRefreshTimes;
                this.guildStoreRefreshTime = saveData.GuildStoreRefreshTime;
                this.dressStoreRefreshTime = saveData.DressStoreRefreshTime;
                this.worldStoreRefreshTime = saveData.WorldStoreRefreshTime;
                this.battleStoreRefreshTime = saveData.BattleStoreRefreshTime;
            }
        }

        /// <summary>
        /// Picks the first DailyCommonData row as the template, fills remaining attempts from it
        /// and sets every counter to 1, meaning no purchases yet today.
        /// </summary>
        [SingletonData("Init", new string[0])]
        public override void InitLocalData()
        {
            this.DailyCommonData = MonoSingleton<LocalData>.Instance.DailyCommonData[0];
            this.leftStageRushTime = this.DailyCommonData.LeftStageRushTime;
            this.leftDungeonStageRushTime = this.DailyCommonData.LeftDungeonStageRushTime;
            this.leftPvpRushTime = this.DailyCommonData.PvpTime;
            this.stageRushBuyTime_num = 1;
            this.dungeonStageRushBuyTime_num = 1;
            this.pvpBuyTimes_Num = 1;
            this.blackStoreTimes_Num = 1;
            this.buildTime_num = 1;
            this.fastFight_num = 1;
            this.purchaseGoldTime_num = 1;
            this.refreshPetTime_num = 1;
            this.petDrawingOnceTimes = 1;
            this.guildTaskRefreshTimes = 1;
            this.guildStoreRefreshTime = 1;
            this.worldStoreRefreshTime = 1;
            this.battleStoreRefreshTime = 1;
            this.dressStoreRefreshTime = 1;
        }

        /// <summary>
        /// Wires the two refresh triggers: the account reset event goes through LoadResetData,
        /// which refills only when flagged, while DailyCommonRefreshServer calls ResetDailyData
        /// directly. Each call adds one more subscription to both events.
        /// </summary>
        [SingletonData("InitEventListener", new string[0])]
        public override void InitEventListener()
        {
            Singleton<AccountManager>.Instance.ResetEvent += new AccountManager.ResetEventHandler(this.LoadResetData);
            MonoSingleton<ServerManager>.Instance.DailyCommonRefreshServer += new Action(this.ResetDailyData);
        }

        /// <summary>
        /// Same defaults as InitLocalData but reuses the stored template, so it depends on
        /// InitLocalData having set DailyCommonData first; otherwise the first line throws a
        /// NullReferenceException.
        /// </summary>
        [SingletonData("NewHeroData", new string[0])]
        public override void InitNewHeroData()
        {
            this.leftStageRushTime = this.DailyCommonData.LeftStageRushTime;
            this.leftDungeonStageRushTime = this.DailyCommonData.LeftDungeonStageRushTime;
            this.leftPvpRushTime = this.DailyCommonData.PvpTime;
            this.stageRushBuyTime_num = 1;
            this.dungeonStageRushBuyTime_num = 1;
            this.pvpBuyTimes_Num = 1;
            this.blackStoreTimes_Num = 1;
            this.buildTime_num = 1;
            this.fastFight_num = 1;
            this.purchaseGoldTime_num = 1;
            this.refreshPetTime_num = 1;
            this.petDrawingOnceTimes = 1;
            this.guildTaskRefreshTimes = 1;
            this.guildStoreRefreshTime = 1;
            this.worldStoreRefreshTime = 1;
            this.battleStoreRefreshTime = 1;
            this.dressStoreRefreshTime = 1;
        }

        /// <summary>
        /// Daily refill: remaining attempts are raised to the day's amount but never lowered, so
        /// attempts bought beyond it survive the reset, and every purchase and refresh counter goes
        /// back to 1. Friend-coin counts are not touched. Fields are written directly and a single
        /// Save at the end persists the result.
        /// </summary>
        public void ResetDailyData()
        {
            // Example: with a default of 5, a current 2 becomes 5 while a current 8 stays 8.
            this.leftStageRushTime = (this.leftStageRushTime <= this.DailyCommonData.LeftStageRushTime) ? ((ObscuredInt) this.DailyCommonData.LeftStageRushTime) : this.leftStageRushTime;
            // When the activity check for ActivityModel.地牢翻倍 returns true the refill is twice the
            // default; otherwise it is the default.
            ObscuredInt dungeonRushRefill = !Singleton<EDActivityManager>.Instance.CheckActivityModel(ActivityModel.地牢翻倍) ? ((ObscuredInt) this.DailyCommonData.LeftDungeonStageRushTime) : ((ObscuredInt) (this.DailyCommonData.LeftDungeonStageRushTime * 2));
            // The threshold here is the undoubled default, not the refill. Example with a default
            // of 3 and the activity on: a current 3 becomes 6, but a current 4 stays 4.
            this.leftDungeonStageRushTime = (this.leftDungeonStageRushTime <= this.DailyCommonData.LeftDungeonStageRushTime) ? dungeonRushRefill : this.leftDungeonStageRushTime;
            this.stageRushBuyTime_num = 1;
            this.dungeonStageRushBuyTime_num = 1;
            // Same doubling rule, keyed on ActivityModel.竞技场翻倍. Unlike the dungeon case, the
            // comparison below uses the refill itself: with PvpTime 5 and the activity on the
            // refill is 10, so a current 7 becomes 10 and only values above 10 are kept.
            ObscuredInt pvpRushRefill = !Singleton<EDActivityManager>.Instance.CheckActivityModel(ActivityModel.竞技场翻倍) ? ((ObscuredInt) this.DailyCommonData.PvpTime) : ((ObscuredInt) (this.DailyCommonData.PvpTime * 2));
            // pvpRushRefill is cast back to int by the comparison, and the ObscuredInt conversions keep
            // both branches of the conditional the same type.
            this.leftPvpRushTime = ((int) this.leftPvpRushTime) <= pvpRushRefill ? pvpRushRefill : this.leftPvpRushTime;
            this.pvpBuyTimes_Num = 1;
            this.blackStoreTimes_Num = 1;
            this.buildTime_num = 1;
            this.fastFight_num = 1;
            this.purchaseGoldTime_num = 1;
            this.refreshPetTime_num = 1;
            this.petDrawingOnceTimes = 1;
            this.guildTaskRefreshTimes = 1;
            this.guildStoreRefreshTime = 1;
            this.dressStoreRefreshTime = 1;
            this.worldStoreRefreshTime = 1;
            this.battleStoreRefreshTime = 1;
            this.Save();
        }

        /// <summary>
        /// Snapshots every counter except the friend-coin ones into DailyCommonSaveData, writes it
        /// to the hero's local "DailyResetData" slot and passes the same object to
        /// ServerDataManager. Every property setter calls this, so a purchase that changes two
        /// properties saves twice.
        /// </summary>
        public void Save()
        {
            DailyCommonSaveData data = new DailyCommonSaveData {
                LeftStageRushTime = this.LeftStageRushTime,
                LeftDungeonStageRushTime = this.LeftDungeonStageRushTime,
                StageRushBuyTime_Num = this.StageRushBuyTime_Num,
                DungeonStageRushBuyTime_Num = this.DungeonStageRushBuyTime_Num,
                LeftPvpRushTime = this.LeftPvpRushTime,
                PvpBuyTimes_Num = this.PvpBuyTimes_Num,
                BlackStoreTimes_Num = this.BlackStoreTimes_Num,
                BuildTime_Num = this.BuildTime_Num,
                FastFightTime_Num = this.FastFightTime_Num,
                PurchaseGoldTime_Num = this.PurchaseGoldTime_Num,
                RefreshPetTime_num = this.RefreshPetTime_num,
                PetDrawingOnceTimes = this.PetDrawingOnceTimes,
                GuildTaskRefreshTimes = (int) this.guildTaskRefreshTimes,
                GuildStoreRefreshTime = (int) this.guildStoreRefreshTime,
                DressStoreRefreshTime = (int) this.dressStoreRefreshTime,
                WorldStoreRefreshTime = (int) this.worldStoreRefreshTime,
                BattleStoreRefreshTime = (int) this.battleStoreRefreshTime
            };
            LocalSaveDataManager.Instance.SaveHeroData("DailyResetData", data);
            Singleton<ServerDataManager>.Instance.SaveDailyResetData(data);
        }

        /// <summary>
        /// Opens the purchase dialog for one more Dungeon, Stage or Pvp attempt, passing the
        /// current counter, remaining purchases and price; other types do nothing. The delegate
        /// handed to ShowPurchaseTimesMessage performs the purchase, and after any grant
        /// PurchaseTimes calls itself so the dialog comes back with the next tier and updated
        /// counts.
        /// </summary>
        public void PurchaseTimes(PurchaseTimesType type)
        {
            ObscuredInt price = 0;
            switch (type)
            {
                case PurchaseTimesType.Dungeon:
                    // The price is looked up once, before the dialog, and captured by the
                    // delegate, so the cost check inside uses the same tier the dialog shows.
                    price = Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.Dungeon, (int) this.DungeonStageRushBuyTime_Num);
                    MessageHelper.ShowPurchaseTimesMessage(type, (int) this.DungeonStageRushBuyTime_Num, (int) this.LeftDungeonStageRushBuyTime, (int) price, delegate {
                        // A held item keyed 21 in AllItemDic comes first: one is removed and an
                        // attempt granted without diamonds and without advancing the purchase
                        // counter, so remaining purchases and price stay the same.
                        if (((int) User.Me.CurHero.ItemInfoList[Singleton<ItemManager>.Instance.AllItemDic[21]]) > 0)
                        {
                            User.Me.CurHero.RemoveItem(Singleton<ItemManager>.Instance.AllItemDic[21], 1);
                            this.LeftDungeonStageRushTime++;
                            Singleton<MessageManager>.Instance.CastEvent("Data", "purchaseTimeSuccess");
                            this.PurchaseTimes(type);
                            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_269"));
                        }
                        else if (((int) this.LeftDungeonStageRushBuyTime) <= 0)
                        {
                            // Reached only when no item is held; with no purchases left nothing is
                            // granted and the dialog does not reopen.
                            MessageHelper.ShowTimesUsedUpMessage(type);
                        }
                        else if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, (int) price, LocalizationHelper.FormatString("LOCAL_TEXT_CS_362"), IxviVexDataLog.ConsumeChangeType.PurchaseDailyDungeon))
                        {
                            // Paid path: the counter advances, raising the next price tier, then
                            // one attempt is added, each setter saving. Example: allowance 3 and
                            // counter 1 show 3 left; afterwards the counter is 2 and 2 are left.
                            this.DungeonStageRushBuyTime_Num++;
                            this.LeftDungeonStageRushTime++;
                            Singleton<MessageManager>.Instance.CastEvent("Data", "purchaseTimeSuccess");
                            this.PurchaseTimes(type);
                            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_269"));
                        }
                    });
                    break;

                case PurchaseTimesType.Stage:
                    price = Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.Stage, (int) this.StageRushBuyTime_Num);
                    MessageHelper.ShowPurchaseTimesMessage(type, (int) this.StageRushBuyTime_Num, (int) this.LeftStageRushBuyTime, (int) price, delegate {
                        // Same order as the dungeon branch, with a held item keyed 20 in
                        // AllItemDic granting a stage attempt before any diamond purchase.
                        if (((int) User.Me.CurHero.ItemInfoList[Singleton<ItemManager>.Instance.AllItemDic[20]]) > 0)
                        {
                            User.Me.CurHero.RemoveItem(Singleton<ItemManager>.Instance.AllItemDic[20], 1);
                            this.LeftStageRushTime++;
                            Singleton<MessageManager>.Instance.CastEvent("Data", "purchaseTimeSuccess");
                            this.PurchaseTimes(type);
                            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_269"));
                        }
                        else if (((int) this.LeftStageRushBuyTime) <= 0)
                        {
                            MessageHelper.ShowTimesUsedUpMessage(type);
                        }
                        else if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, (int) price, LocalizationHelper.FormatString("LOCAL_TEXT_CS_363"), IxviVexDataLog.ConsumeChangeType.PurchaseDailyRush))
                        {
                            this.StageRushBuyTime_Num++;
                            this.LeftStageRushTime++;
                            Singleton<MessageManager>.Instance.CastEvent("Data", "purchaseTimeSuccess");
                            this.PurchaseTimes(type);
                            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_269"));
                        }
                    });
                    break;

                case PurchaseTimesType.Pvp:
                    price = Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.Pvp, (int) this.PvpBuyTimes_Num);
                    MessageHelper.ShowPurchaseTimesMessage(type, (int) this.PvpBuyTimes_Num, (int) this.LeftPvpBuyTime, (int) price, delegate {
                        // Pvp has no item shortcut; only paid purchases within LeftPvpBuyTime
                        // grant an attempt.
                        if (((int) this.LeftPvpBuyTime) <= 0)
                        {
                            MessageHelper.ShowTimesUsedUpMessage(type);
                        }
                        else if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, (int) price, LocalizationHelper.FormatString("LOCAL_TEXT_CS_364"), IxviVexDataLog.ConsumeChangeType.PurchaseDailyPvp))
                        {
                            this.PvpBuyTimes_Num++;
                            this.LeftPvpRushTime++;
                            Singleton<MessageManager>.Instance.CastEvent("Data", "purchaseTimeSuccess");
                            this.PurchaseTimes(type);
                            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_269"));
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Read on every access, so the Left... values always follow the allowances
        /// PrivilegeManager currently holds.
        /// </summary>
        public PrivilegeDataInfo PrivilegeData
        {
            get => 
                Singleton<PrivilegeManager>.Instance.Privilege;
        }

        /// <summary>
        /// Attempt and counter properties save on every set, unlike the direct field writes in the
        /// load, init and reset paths.
        /// </summary>
        public ObscuredInt LeftStageRushTime
        {
            get => 
                this.leftStageRushTime;
            set
            {
                this.leftStageRushTime = value;
                this.Save();
            }
        }

        public ObscuredInt LeftDungeonStageRushTime
        {
            get => 
                this.leftDungeonStageRushTime;
            set
            {
                this.leftDungeonStageRushTime = value;
                this.Save();
            }
        }

        public ObscuredInt LeftPvpRushTime
        {
            get => 
                this.leftPvpRushTime;
            set
            {
                this.leftPvpRushTime = value;
                this.Save();
            }
        }

        public ObscuredInt StageRushBuyTime_Num
        {
            get => 
                this.stageRushBuyTime_num;
            set
            {
                this.stageRushBuyTime_num = value;
                this.Save();
            }
        }

        /// <summary>
        /// Purchases still allowed today: allowance minus the one-based counter plus one. Example:
        /// an allowance of 4 with the counter at 2 gives 3. Nothing here clamps the result at zero.
        /// </summary>
        public ObscuredInt LeftStageRushBuyTime =>
            ((int) this.PrivilegeData.StageRushBuyTime) - ((int) this.StageRushBuyTime_Num) + 1;

        public ObscuredInt DungeonStageRushBuyTime_Num
        {
            get => 
                this.dungeonStageRushBuyTime_num;
            set
            {
                this.dungeonStageRushBuyTime_num = value;
                this.Save();
            }
        }

        /// <summary>
        /// Same formula for dungeon purchases, against the privilege DungeonStageRushBuyTime
        /// allowance.
        /// </summary>
        public ObscuredInt LeftDungeonStageRushBuyTime =>
            ((int) this.PrivilegeData.DungeonStageRushBuyTime) - ((int) this.DungeonStageRushBuyTime_Num) + 1;

        public ObscuredInt PvpBuyTimes_Num
        {
            get => 
                this.pvpBuyTimes_Num;
            set
            {
                this.pvpBuyTimes_Num = value;
                this.Save();
            }
        }

        /// <summary>
        /// Same formula for PVP purchases; PurchaseTimes checks it before the diamond cost.
        /// </summary>
        public ObscuredInt LeftPvpBuyTime =>
            ((int) this.PrivilegeData.PvpBuyTime) - ((int) this.PvpBuyTimes_Num) + 1;

        public ObscuredInt BlackStoreTimes_Num
        {
            get => 
                this.blackStoreTimes_Num;
            set
            {
                this.blackStoreTimes_Num = value;
                this.Save();
            }
        }

        /// <summary>
        /// Read by IsRefreshTimeAvailable for the black store case, with the same
        /// allowance-minus-counter-plus-one formula.
        /// </summary>
        public ObscuredInt LeftBlackStoreTime =>
            ((int) this.PrivilegeData.BlackStoreRefreshTime) - ((int) this.BlackStoreTimes_Num) + 1;

        public ObscuredInt BuildTime_Num
        {
            get => 
                this.buildTime_num;
            set
            {
                this.buildTime_num = value;
                this.Save();
            }
        }

        /// <summary>
        /// Read by IsRefreshTimeAvailable for the Build case.
        /// </summary>
        public ObscuredInt LeftBuildTime =>
            ((int) this.PrivilegeData.BuildTime) - ((int) this.BuildTime_Num) + 1;

        public ObscuredInt FastFightTime_Num
        {
            get => 
                this.fastFight_num;
            set
            {
                this.fastFight_num = value;
                this.Save();
            }
        }

        /// <summary>
        /// Read by IsRefreshTimeAvailable for the FastFight case.
        /// </summary>
        public ObscuredInt LeftFastFightTime =>
            ((int) this.PrivilegeData.FastFightTime) - ((int) this.FastFightTime_Num) + 1;

        public ObscuredInt PurchaseGoldTime_Num
        {
            get => 
                this.purchaseGoldTime_num;
            set
            {
                this.purchaseGoldTime_num = value;
                this.Save();
            }
        }

        /// <summary>
        /// Read by IsRefreshTimeAvailable for the PurchaseGold case.
        /// </summary>
        public ObscuredInt LeftPurchaseGoldTime =>
            ((int) this.PrivilegeData.PurchaseGoldTime) - ((int) this.PurchaseGoldTime_Num) + 1;

        /// <summary>
        /// Counter with no matching Left... property here; it resets to 1 daily and saves on every
        /// set.
        /// </summary>
        public ObscuredInt RefreshPetTime_num
        {
            get => 
                this.refreshPetTime_num;
            set
            {
                this.refreshPetTime_num = value;
                this.Save();
            }
        }

        /// <summary>
        /// Counter with no matching Left... property here; it resets to 1 daily and saves on every
        /// set.
        /// </summary>
        public ObscuredInt PetDrawingOnceTimes
        {
            get => 
                this.petDrawingOnceTimes;
            set
            {
                this.petDrawingOnceTimes = value;
                this.Save();
            }
        }

        /// <summary>
        /// Counter with no matching Left... property here; it resets to 1 daily and saves on every
        /// set.
        /// </summary>
        public ObscuredInt DressStoreRefreshTime
        {
            get => 
                this.dressStoreRefreshTime;
            set
            {
                this.dressStoreRefreshTime = value;
                this.Save();
            }
        }

        /// <summary>
        /// Counter with no matching Left... property here; it resets to 1 daily and saves on every
        /// set.
        /// </summary>
        public ObscuredInt GuildTaskRefreshTimes
        {
            get => 
                this.guildTaskRefreshTimes;
            set
            {
                this.guildTaskRefreshTimes = value;
                this.Save();
            }
        }

        /// <summary>
        /// Uses the privilege GuildStoreRefreshTime allowance against the guild store counter;
        /// IsRefreshTimeAvailable reads it for the guild store case.
        /// </summary>
        public ObscuredInt LeftGuildStoreRefresh =>
            ((int) this.PrivilegeData.GuildStoreRefreshTime) - ((int) this.GuildStoreRefreshTime) + 1;

        public ObscuredInt GuildStoreRefreshTime
        {
            get => 
                this.guildStoreRefreshTime;
            set
            {
                this.guildStoreRefreshTime = value;
                this.Save();
            }
        }

        /// <summary>
        /// Takes its allowance from the privilege GuildStoreRefreshTime value, paired with the
        /// world store counter; IsRefreshTimeAvailable reads it for the world store case.
        /// </summary>
        public ObscuredInt LeftWorldStoreRefresh =>
            ((int) this.PrivilegeData.GuildStoreRefreshTime) - ((int) this.WorldStoreRefreshTime) + 1;

        public ObscuredInt WorldStoreRefreshTime
        {
            get => 
                this.worldStoreRefreshTime;
            set
            {
                this.worldStoreRefreshTime = value;
                this.Save();
            }
        }

        /// <summary>
        /// Reads the backing field directly and takes its allowance from the privilege
        /// GuildStoreRefreshTime value.
        /// </summary>
        public ObscuredInt LeftBattleStoreRefresh =>
            ((int) this.PrivilegeData.GuildStoreRefreshTime) - ((int) this.battleStoreRefreshTime) + 1;

        public ObscuredInt BattleStoreRefreshTime
        {
            get => 
                this.battleStoreRefreshTime;
            set
            {
                this.battleStoreRefreshTime = value;
                this.Save();
            }
        }
    }
}
