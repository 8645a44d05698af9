/*
 * Runs the castle hub window. It finds its buttons, badge children, lock overlays and hero
 * portraits by name once, then keeps them in step with several singleton managers. OnInitialize
 * hooks click handlers and subscriptions onto the objects LoadContent cached, so LoadContent has
 * to run first. OnWindowOpen does a full refresh. After that, updates come from NewLogicManager
 * key events and "Data" channel messages, and Update polls the offline-reward countdown on every
 * frame. OnDestroy detaches both subscriptions so the managers stop calling into a destroyed
 * window.
 */
namespace IxdeZo.UI
{
    using IxdeZo.Data;
    using IxdeZo.Stage;
    using IxdeZo.Utils;
    using FensaVel.Guider;
    using FensaVel.UI;
    using System;
    using System.Collections;
    using UnityEngine;
    using XLua;

    /// <summary>
    /// Hub window class. Each member below reads its state from singleton managers instead of
    /// storing it, so every refresh method can be rerun at any time and rebuilds its part of the
    /// view from scratch.
    /// </summary>
    [Hotfix(HotfixFlag.Stateless), LuaCallCSharp(GenFlag.No)]
    public class CastleWindowUI : MMUIBaseWindow
    {
        /// <summary>
        /// Clickable buttons cached by LoadContent. ContentBtnClick tells them apart by GameObject
        /// name, not by these references, so renaming a scene object breaks its click branch even
        /// though the field still resolves. btn_bigMap is found under the name "btn_map", and
        /// btn_guild under "btn_consorita".
        /// </summary>
        private GameObject btn_adventure;
        private GameObject btn_store;
        private GameObject btn_weapon;
        private GameObject btn_dungeon;
        private GameObject btn_signIn;
        private GameObject btn_bigMap;
        private GameObject btn_pvp;
        private GameObject btn_friend;
        private GameObject btn_activity;
        private GameObject btn_purchase;
        private GameObject btn_monthcard;
        private GameObject btn_team;
        private GameObject btn_rank;
        private GameObject btn_offLineReward;
        private GameObject btn_sevenDay;
        private GameObject btn_worldBoss;
        private GameObject btn_guild;
        private GameObject btn_genius;
        /// <summary>
        /// Badge children of the buttons. Each "_new" field is a button's "haveNew" child, each
        /// "_discount" field its "discount_spr" child, and each "_double" field its "double_spr"
        /// child. RefreshNewLogic decides their visibility.
        /// </summary>
        private GameObject weapon_new;
        private GameObject weapon_discount;
        private GameObject store_new;
        private GameObject store_discount;
        private GameObject dungeon_double;
        private GameObject dungeon_lockObj;
        private GameObject dungeon_new;
        private GameObject sign_new;
        private GameObject pvp_new;
        private GameObject pvp_double;
        private GameObject team_double;
        private GameObject friend_new;
        private GameObject activity_new;
        private GameObject monthcard_new;
        private GameObject sevenDay_new;
        private GameObject purchase_new;
        private GameObject genius_new;
        private GameObject guild_new;
        private GameObject bigMap_new;
        /// <summary>
        /// Together with dungeon_lockObj, these are the "lock" overlays on gated buttons.
        /// RefreshBtnUnlockState fills in their text and shows them only while the matching module
        /// is still locked.
        /// </summary>
        private GameObject pvp_lockObj;
        private GameObject team_lockObj;
        private GameObject genius_lockObj;
        private GameObject guild_lockObj;
        private GameObject adv_lockObj;
        private GameObject worldBoss_lockObj;
        /// <summary>
        /// Countdown label found inside the offline-reward button, rewritten by
        /// RefreshOfflineReward.
        /// </summary>
        private UILabel label_time;
        /// <summary>
        /// Four hero portrait objects. RefreshSpineUI shows at most one of them at a time.
        /// </summary>
        private GameObject lihuiSpine_1;
        private GameObject lihuiSpine_2;
        private GameObject lihuiSpine_3;
        private GameObject lihuiSpine_4;

        /// <summary>
        /// Subscribed to NewLogicManager.NewLogicEvent in OnInitialize. Both checks lead to the
        /// same full badge rebuild, so any of the ten listed keys refreshes every badge and any
        /// other key is ignored. Unlike EventHandler, this does not check whether the window is
        /// active.
        /// </summary>
        public void HandleNewLogicChange(string key)
        {
            if (key == "NewMakeEquipDataChange" || key == "NewStoreReward" || key == "NewSignGet" || key == "NewBigMapChest")
            {
                this.RefreshNewLogic();
            }
            if (key == "UpdateActivityNew" || key == "NewCard" || key == "NewTaskGet" || key == "NewPrivilege" || key == "NewPet" || key == "NewGuild")
            {
                this.RefreshNewLogic();
            }
        }

        /// <summary>
        /// OnDestroy removes the listener with a new delegate over the same method and instance,
        /// which C# delegate equality treats as the same one. The removal only happens for "Data",
        /// so a listener registered under any other type would stay attached.
        /// </summary>
        public void Register(string type)
        {
            MessageManager.Instance.AddListener(new MessageDelegate(EventHandler), type);
        }

        public void Obsolete()
        {
        }

        /// <summary>
        /// Rebuilds all seven lock overlays. It first writes each lock's text, then switches every
        /// lock on, then switches off those whose module is in UnlockedModuleList. Starting from
        /// all-on means a module that drops out of the list gets its lock back. The dungeon lock
        /// follows ModuleEnum.Artifact, not a dungeon entry.
        /// </summary>
        private void RefreshBtnUnlockState()
        {
            // Each label is looked up again by its direct child name "label". The module's
            // UnlockStage is formatted into key LOCAL_TEXT_CS_454 as its single argument; for
            // example, UnlockStage 12 passes "12".
            dungeon_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_454", GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.Artifact].UnlockStage.ToString());
            pvp_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_454", GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.PVP].UnlockStage.ToString());
            team_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_454", GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.Team].UnlockStage.ToString());
            genius_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_454", GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.Genius].UnlockStage.ToString());
            guild_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_454", GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.Guild].UnlockStage.ToString());
            adv_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_454", GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.Adventure].UnlockStage.ToString());
            worldBoss_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_454", GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.WorldBoss].UnlockStage.ToString());
            dungeon_lockObj.SetActive(true);
            pvp_lockObj.SetActive(true);
            team_lockObj.SetActive(true);
            genius_lockObj.SetActive(true);
            guild_lockObj.SetActive(true);
            adv_lockObj.SetActive(true);
            worldBoss_lockObj.SetActive(true);
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Artifact))
            {
                dungeon_lockObj.SetActive(false);
            }
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PVP))
            {
                pvp_lockObj.SetActive(false);
            }
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Team))
            {
                team_lockObj.SetActive(false);
            }
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Genius))
            {
                genius_lockObj.SetActive(false);
            }
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Guild))
            {
                guild_lockObj.SetActive(false);
            }
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Adventure))
            {
                adv_lockObj.SetActive(false);
            }
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.WorldBoss))
            {
                worldBoss_lockObj.SetActive(false);
            }
            // Purchase and month card buttons are shown or hidden together from the same
            // IsPurchaseOpen flag, apart from the module locks.
            btn_purchase.SetActive(SDKPayMentManager.Instance.IsPurchaseOpen);
            btn_monthcard.SetActive(SDKPayMentManager.Instance.IsPurchaseOpen);
        }

        /// <summary>
        /// Hides all four portraits, then shows the one matching the current hero type: Knight uses
        /// 1, Warrior 2, Archer 3 and Mage 4. Any other type leaves all four hidden, because the
        /// switch has no default case.
        /// </summary>
        private void RefreshSpineUI()
        {
            this.lihuiSpine_1.SetActive(false);
            this.lihuiSpine_2.SetActive(false);
            this.lihuiSpine_3.SetActive(false);
            this.lihuiSpine_4.SetActive(false);
            switch (User.Me.CurHero.HeroType)
            {
                case HeroType.Knight:
                    this.lihuiSpine_1.SetActive(true);
                    return;

                case HeroType.Warrior:
                    this.lihuiSpine_2.SetActive(true);
                    return;

                case HeroType.Archer:
                    this.lihuiSpine_3.SetActive(true);
                    return;

                case HeroType.Mage:
                    this.lihuiSpine_4.SetActive(true);
                    return;
            }
        }

        /// <summary>
        /// Called from Update on every frame. When the offline feature is closed it only hides the
        /// button. Otherwise it takes the remaining time as NextRefreshTime minus the current
        /// server time and switches between a countdown state and a claimable state.
        /// </summary>
        public void RefreshOfflineReward()
        {
            if (!OffLineRewardManager.Instance.IsOfflineOpen)
            {
                this.btn_offLineReward.SetActive(false);
            }
            else
            {
                TimeSpan timeSpan = OffLineRewardManager.Instance.NextRefreshTime - ServerManager.Instance.CurrentServerTime;
                // Countdown state: the label joins the span's Minutes and Seconds components, with
                // seconds padded to two digits, so 5 min 7 s reads "5:07". Both claim effects
                // under the button are hidden while time remains.
                if (timeSpan.TotalSeconds > 0.0)
                {
                    this.label_time.text = timeSpan.Minutes + ":" + timeSpan.Seconds.ToString("00");
                    MMUIHelper.FindDeepChild(this.btn_offLineReward, "UI_Castle").gameObject.SetActive(false);
                    MMUIHelper.FindDeepChild(this.btn_offLineReward, "haveNew").gameObject.SetActive(false);
                }
                else
                {
                    // Zero or negative remaining time is the claimable state. The claim text and
                    // effects are only touched while this window's own object is active.
                    if (this.gameObject.activeSelf)
                    {
                        this.label_time.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_81", new string[0]);
                        MMUIHelper.FindDeepChild(this.btn_offLineReward, "UI_Castle").gameObject.SetActive(true);
                        MMUIHelper.FindDeepChild(this.btn_offLineReward, "haveNew").gameObject.SetActive(true);
                    }
                    // Cast on every call where the time is up and the feature is open, whether or
                    // not the window is active. EventHandler listens on "Data" but does not handle
                    // this key.
                    MessageManager.Instance.CastEvent("Data", "GetOfflineReward");
                }
            }
        }

        /// <summary>
        /// Single click dispatcher for all content buttons except the big map, which goes to
        /// OpenBigMap. The weapon name is tested first through the negated check, and then each
        /// other name is tested in turn. A name that matches no branch does nothing.
        /// </summary>
        private void ContentBtnClick(GameObject button)
        {
            string name = button.name;
            if (name != null)
            {
                if (!(name == "btn_weapon"))
                {
                    if (name == "btn_store")
                    {
                        MMUIManager.Instance.OpenWindow("StoreWindow", null);
                    }
                    else if (name == "btn_dungeon")
                    {
                        // Dungeon, PVP and team clicks are ignored without any message when
                        // GetChallengeAvailable is false. The dungeon click is also turned away
                        // with a short localized message while m_FightingDungeonBoss is set.
                        if (StageShell.Instance.GetChallengeAvailable())
                        {
                            if (StageShell.Instance.m_FightingDungeonBoss)
                            {
                                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_431", new string[0]));
                            }
                            else
                            {
                                MMUIManager.Instance.OpenWindow("DungeonWindow", null);
                            }
                        }
                    }
                    else if (name == "btn_signIn")
                    {
                        MMUIManager.Instance.OpenWindow("SignUpWindow", null);
                    }
                    else if (name == "btn_pvp")
                    {
                        if (StageShell.Instance.GetChallengeAvailable())
                        {
                            PvpManager.Instance.EnterPvp();
                        }
                    }
                    else if (name == "btn_friend")
                    {
                        MMUIManager.Instance.OpenWindow("FriendsWindow", null);
                    }
                    else if (name == "btn_activity")
                    {
                        MMUIManager.Instance.OpenWindow("EDActivityPopup", null);
                    }
                    else if (name == "btn_purchase")
                    {
                        MMUIManager.Instance.OpenWindow("EDPurchasePopup", null);
                    }
                    else if (name == "btn_monthcard")
                    {
                        MMUIManager.Instance.OpenWindow("MonthCardPopup", null);
                    }
                    else if (name == "btn_team")
                    {
                        if (StageShell.Instance.GetChallengeAvailable())
                        {
                            MMUIManager.Instance.OpenWindow("TeamWindow", null);
                        }
                    }
                    else if (name == "btn_rank")
                    {
                        MMUIManager.Instance.OpenWindow("EDTotalRankPopup", null);
                    }
                    else if (name == "btn_offLineReward")
                    {
                        OffLineRewardManager.Instance.GetOfflineReward();
                    }
                    else if (name == "btn_sevenDay")
                    {
                        MMUIManager.Instance.OpenWindow("EDSevenDayPopup", null);
                    }
                    else if (name == "btn_genius")
                    {
                        MMUIManager.Instance.OpenWindow("GeniusWindow", null);
                    }
                    else if (name == "btn_consorita")
                    {
                        // Guild button, matched by its scene name "btn_consorita". A member goes
                        // through GuildDataManager.InitGuildMainData, which opens no window here.
                        // A player without a guild gets the create/join window.
                        if (GuildDataManager.Instance.MyCurrentGuildStatus.IsInGuild)
                        {
                            GuildDataManager.Instance.InitGuildMainData();
                        }
                        else
                        {
                            MMUIManager.Instance.OpenWindow("GuildCreateJoinWindow", null);
                        }
                    }
                    else if (name == "btn_adventure")
                    {
                        this.OpenAdventureWindow();
                    }
                    else if (name == "btn_worldBoss")
                    {
                        WorldBossManager.Instance.OpenBaseWindow();
                    }
                }
                else
                {
                    // Weapon button: opens MeltWindow with the pairs "SelectPage"/"Make" and
                    // "From"/"Castle", passed through MMUIHelper.Hash as the open parameters.
                    MMUIManager.Instance.OpenWindow("MeltWindow", MMUIHelper.Hash(new object[] { "SelectPage", "Make", "From", "Castle" }));
                }
            }
        }

        /// <summary>
        /// "Data" channel listener. Messages that arrive while this object's own active flag is off
        /// are dropped and the hash is not read. OnWindowOpen therefore redoes both refreshes
        /// handled here, so a reopened window is correct even though it missed messages.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (this.gameObject.activeSelf)
            {
                if (key == "ModuleUnlock")
                {
                    this.RefreshBtnUnlockState();
                }
                if (key == "ReceiveSevenDay")
                {
                    this.btn_sevenDay.SetActive(!HappySevenDayManager.Instance.IsSevenDayClose);
                }
            }
        }

        /// <summary>
        /// Resolves every cached reference by object name after the base setup. The weapon, store
        /// and dungeon buttons are searched only under "ContentBg"; every other button is searched
        /// in the whole window. The badge lookups after that depend on the button fields set just
        /// before them.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            GameObject gameObject = MMUIHelper.FindDeepChild(base.gameObject, "ContentBg").gameObject;
            this.btn_weapon = MMUIHelper.FindDeepChild(gameObject, "btn_weapon").gameObject;
            this.btn_store = MMUIHelper.FindDeepChild(gameObject, "btn_store").gameObject;
            this.btn_dungeon = MMUIHelper.FindDeepChild(gameObject, "btn_dungeon").gameObject;
            this.btn_signIn = MMUIHelper.FindDeepChild(base.gameObject, "btn_signIn").gameObject;
            this.btn_bigMap = MMUIHelper.FindDeepChild(base.gameObject, "btn_map").gameObject;
            this.btn_pvp = MMUIHelper.FindDeepChild(base.gameObject, "btn_pvp").gameObject;
            this.btn_friend = MMUIHelper.FindDeepChild(base.gameObject, "btn_friend").gameObject;
            this.btn_genius = MMUIHelper.FindDeepChild(base.gameObject, "btn_genius").gameObject;
            this.btn_activity = MMUIHelper.FindDeepChild(base.gameObject, "btn_activity").gameObject;
            this.btn_purchase = MMUIHelper.FindDeepChild(base.gameObject, "btn_purchase").gameObject;
            this.btn_monthcard = MMUIHelper.FindDeepChild(base.gameObject, "btn_monthcard").gameObject;
            this.btn_team = MMUIHelper.FindDeepChild(base.gameObject, "btn_team").gameObject;
            this.btn_rank = MMUIHelper.FindDeepChild(base.gameObject, "btn_rank").gameObject;
            this.btn_offLineReward = MMUIHelper.FindDeepChild(base.gameObject, "btn_offLineReward").gameObject;
            this.btn_sevenDay = MMUIHelper.FindDeepChild(base.gameObject, "btn_sevenDay").gameObject;
            this.btn_adventure = MMUIHelper.FindDeepChild(base.gameObject, "btn_adventure").gameObject;
            this.btn_worldBoss = MMUIHelper.FindDeepChild(base.gameObject, "btn_worldBoss").gameObject;
            // The countdown label is searched only inside the offline-reward button, so a
            // "label_time" elsewhere in the window cannot be picked up.
            this.label_time = MMUIHelper.FindDeepChild<UILabel>(this.btn_offLineReward, "label_time");
            // The guild button's scene name is "btn_consorita". ContentBtnClick matches on that
            // same string.
            this.btn_guild = MMUIHelper.FindDeepChild(base.gameObject, "btn_consorita").gameObject;
            this.guild_new = MMUIHelper.FindDeepChild(this.btn_guild, "haveNew").gameObject;
            this.weapon_new = MMUIHelper.FindDeepChild(this.btn_weapon, "haveNew").gameObject;
            this.weapon_discount = MMUIHelper.FindDeepChild(this.btn_weapon, "discount_spr").gameObject;
            this.store_new = MMUIHelper.FindDeepChild(this.btn_store, "haveNew").gameObject;
            this.store_discount = MMUIHelper.FindDeepChild(this.btn_store, "discount_spr").gameObject;
            this.dungeon_new = MMUIHelper.FindDeepChild(this.btn_dungeon, "haveNew").gameObject;
            this.dungeon_double = MMUIHelper.FindDeepChild(this.btn_dungeon, "double_spr").gameObject;
            this.sign_new = MMUIHelper.FindDeepChild(this.btn_signIn, "haveNew").gameObject;
            this.pvp_new = MMUIHelper.FindDeepChild(this.btn_pvp, "haveNew").gameObject;
            this.pvp_double = MMUIHelper.FindDeepChild(this.btn_pvp, "double_spr").gameObject;
            this.team_double = MMUIHelper.FindDeepChild(this.btn_team, "double_spr").gameObject;
            this.friend_new = MMUIHelper.FindDeepChild(this.btn_friend, "haveNew").gameObject;
            this.activity_new = MMUIHelper.FindDeepChild(this.btn_activity, "haveNew").gameObject;
            this.monthcard_new = MMUIHelper.FindDeepChild(this.btn_monthcard, "haveNew").gameObject;
            this.sevenDay_new = MMUIHelper.FindDeepChild(this.btn_sevenDay, "haveNew").gameObject;
            this.purchase_new = MMUIHelper.FindDeepChild(this.btn_purchase, "haveNew").gameObject;
            // Lock overlays use transform.FindChild, which looks only at direct children, unlike
            // the deep search used for the badges. A "lock" nested deeper would not be found.
            this.dungeon_lockObj = this.btn_dungeon.transform.FindChild("lock").gameObject;
            this.pvp_lockObj = this.btn_pvp.transform.FindChild("lock").gameObject;
            this.team_lockObj = this.btn_team.transform.FindChild("lock").gameObject;
            this.genius_lockObj = this.btn_genius.transform.FindChild("lock").gameObject;
            this.guild_lockObj = this.btn_guild.transform.FindChild("lock").gameObject;
            this.adv_lockObj = this.btn_adventure.transform.FindChild("lock").gameObject;
            this.worldBoss_lockObj = this.btn_worldBoss.transform.FindChild("lock").gameObject;
            this.genius_new = MMUIHelper.FindDeepChild(this.btn_genius, "haveNew").gameObject;
            this.bigMap_new = MMUIHelper.FindDeepChild(this.btn_bigMap, "haveNew").gameObject;
            // Portraits are searched across the whole window, not under a particular button.
            this.lihuiSpine_1 = MMUIHelper.FindDeepChild(base.gameObject, "lihuiSpine_1").gameObject;
            this.lihuiSpine_2 = MMUIHelper.FindDeepChild(base.gameObject, "lihuiSpine_2").gameObject;
            this.lihuiSpine_3 = MMUIHelper.FindDeepChild(base.gameObject, "lihuiSpine_3").gameObject;
            this.lihuiSpine_4 = MMUIHelper.FindDeepChild(base.gameObject, "lihuiSpine_4").gameObject;
        }

        /// <summary>
        /// Wiring runs after LoadContent has filled the fields. It registers the "Data" listener
        /// and assigns onClick. Assignment replaces any earlier onClick delegate on that listener
        /// rather than adding to it. Every content button shares ContentBtnClick, and btn_bigMap
        /// alone gets OpenBigMap.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            this.Register("Data");
            UIEventListener.Get(this.btn_weapon).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_store).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_dungeon).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_signIn).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_pvp).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_friend).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_activity).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_purchase).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_monthcard).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_rank).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_offLineReward).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_team).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_sevenDay).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_genius).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_guild).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_adventure).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            UIEventListener.Get(this.btn_worldBoss).onClick = new UIEventListener.VoidDelegate(this.ContentBtnClick);
            NewLogicManager.Instance.NewLogicEvent += new NewLogicManager.NewLogicEventHandler(this.HandleNewLogicChange);
            UIEventListener.Get(this.btn_bigMap).onClick = new UIEventListener.VoidDelegate(this.OpenBigMap);
        }

        /// <summary>
        /// Undoes both subscriptions made in OnInitialize. Without this, the singleton managers
        /// would keep a reference to this window and keep calling its handlers after it is
        /// destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            NewLogicManager.Instance.NewLogicEvent -= new NewLogicManager.NewLogicEventHandler(this.HandleNewLogicChange);
            MessageManager.Instance.RemoveListener(new MessageDelegate(EventHandler), "Data");
        }

        /// <summary>
        /// Full refresh on each open: badges, locks and the portrait. The seven-day button is
        /// hidden once that event is closed. Rank and activity buttons follow
        /// MonthCardManager.IsCardOpen, not a rank or activity flag of their own.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            this.RefreshNewLogic();
            this.RefreshBtnUnlockState();
            this.RefreshSpineUI();
            this.btn_sevenDay.SetActive(!HappySevenDayManager.Instance.IsSevenDayClose);
            this.btn_rank.SetActive(MonthCardManager.Instance.IsCardOpen);
            this.btn_activity.SetActive(MonthCardManager.Instance.IsCardOpen);
            // The buttonArray grid is enabled after all the show/hide calls above, so it runs with
            // the final set of visible buttons.
            MMUIHelper.FindDeepChild(base.gameObject, "buttonArray").GetComponent<UIGrid>().enabled = true;
        }

        private void OpenAdventureWindow()
        {
            MMUIManager.Instance.OpenWindow("AdventureWindow");
        }

        /// <summary>
        /// The button argument is unused. It exists so the method matches
        /// UIEventListener.VoidDelegate.
        /// </summary>
        private void OpenBigMap(GameObject button)
        {
            MMUIManager.Instance.OpenWindow("BigMapWindow");
        }

        /// <summary>
        /// Rebuilds every badge from NewLogicManager and EDActivityManager. Some badges are cleared
        /// and then switched on by a condition, while others are set directly from a flag, so each
        /// badge always ends up reflecting the current state. The store badge lights for either a
        /// store reward or a pet drawing, and the genius badge for either new or available genius.
        /// </summary>
        private void RefreshNewLogic()
        {
            this.weapon_new.SetActive(false);
            this.store_new.SetActive(false);
            this.dungeon_new.SetActive(false);
            this.sign_new.SetActive(false);
            this.pvp_new.SetActive(false);
            this.friend_new.SetActive(false);
            this.activity_new.SetActive(false);
            this.monthcard_new.SetActive(false);
            this.bigMap_new.SetActive(false);
            this.sevenDay_new.SetActive(NewLogicManager.Instance.HasNewHappySeven);
            this.purchase_new.SetActive(NewLogicManager.Instance.HasNewVipReward);
            this.genius_new.SetActive(NewLogicManager.Instance.HaveNewGenius || NewLogicManager.Instance.HaveAvailableGenius);
            this.guild_new.SetActive(NewLogicManager.Instance.HasNewGuild);
            if (NewLogicManager.Instance.HasNewStoreReward || NewLogicManager.Instance.HasNewPetDrawing)
            {
                this.store_new.SetActive(true);
            }
            if (NewLogicManager.Instance.hasNewSign)
            {
                this.sign_new.gameObject.SetActive(true);
            }
            if (NewLogicManager.Instance.HasNewApply || NewLogicManager.Instance.HasFriendsReward)
            {
                this.friend_new.SetActive(true);
            }
            if (NewLogicManager.Instance.HasNewFinishedActivity)
            {
                this.activity_new.SetActive(true);
            }
            if (NewLogicManager.Instance.HasNewCard)
            {
                this.monthcard_new.SetActive(true);
            }
            if (NewLogicManager.Instance.HasNewChestInBigMap)
            {
                this.bigMap_new.SetActive(true);
            }
            // The three discount checks are read once and reused for both visibility and label
            // text.
            bool smithyDiscount = EDActivityManager.Instance.CheckActivityModel(ActivityModel.铁匠铺打折);
            bool tenDrawDiscount = EDActivityManager.Instance.CheckActivityModel(ActivityModel.十连抽打折);
            bool petDiscount = EDActivityManager.Instance.CheckActivityModel(ActivityModel.宠物打折);
            this.weapon_discount.SetActive(smithyDiscount);
            if (smithyDiscount)
            {
                // The discount text is Para1 parsed as a float and multiplied by 10, then
                // formatted into LOCAL_TEXT_CS_76. A Para1 of "0.5" passes "5".
                MMUIHelper.FindDeepChild<UILabel>(this.weapon_discount, "Label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_76", new string[] { (EDActivityManager.Instance.GetActivity(ActivityModel.铁匠铺打折).Para1.ToFloat() * 10f).ToString() });
            }
            // The store shares one discount badge between two activities. When both are running,
            // its label shows the ten-draw value and the pet value is not displayed.
            this.store_discount.SetActive(tenDrawDiscount || petDiscount);
            if (tenDrawDiscount)
            {
                MMUIHelper.FindDeepChild<UILabel>(this.store_discount, "Label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_76", new string[] { (EDActivityManager.Instance.GetActivity(ActivityModel.十连抽打折).Para1.ToFloat() * 10f).ToString() });
            }
            else if (petDiscount)
            {
                MMUIHelper.FindDeepChild<UILabel>(this.store_discount, "Label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_76", new string[] { (EDActivityManager.Instance.GetActivity(ActivityModel.宠物打折).Para1.ToFloat() * 10f).ToString() });
            }
            // Double badges show only when the gating module is unlocked and its activity model is
            // active. The dungeon badge is gated by ModuleEnum.Artifact, the same module as the
            // dungeon lock.
            if (!GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Artifact))
            {
                this.dungeon_double.SetActive(false);
            }
            else
            {
                this.dungeon_double.SetActive(EDActivityManager.Instance.CheckActivityModel(ActivityModel.地牢翻倍));
            }
            if (!GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PVP))
            {
                this.pvp_double.SetActive(false);
            }
            else
            {
                this.pvp_double.SetActive(EDActivityManager.Instance.CheckActivityModel(ActivityModel.竞技场翻倍));
            }
            if (!GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Team))
            {
                this.team_double.SetActive(false);
            }
            else
            {
                this.team_double.SetActive(EDActivityManager.Instance.CheckActivityModel(ActivityModel.秘境翻倍));
            }
            // The month card label uses key LOCAL_TEXT_CS_79 while IsCardOpen is true and
            // LOCAL_TEXT_CS_80 otherwise.
            if (MonthCardManager.Instance.IsCardOpen)
            {
                MMUIHelper.FindDeepChild<UILabel>(this.btn_monthcard, "label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_79", new string[0]);
            }
            else
            {
                MMUIHelper.FindDeepChild<UILabel>(this.btn_monthcard, "label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_80", new string[0]);
            }
        }

        /// <summary>
        /// Per-frame hook that reruns RefreshOfflineReward, so the countdown and claim state follow
        /// the server clock without needing any event.
        /// </summary>
        private void Update()
        {
            this.RefreshOfflineReward();
        }
    }
}
