/*
 * Runs the main battle screen. LoadContent binds child widgets by name, and every other method
 * works through those fields. OnInitialize wires the buttons and subscribes to stage-state changes
 * and to the "Stage" and "Data" message channels. OnWindowOpen redraws every panel and starts the
 * hero AI 0.75 s later, and the event handlers mostly turn stage states into titles, boss popups
 * and button visibility through RefreshWindowUI. Update also runs a one-line chat ticker: it takes
 * cached chat lines one at a time and shares the flags isMsgScrollMoving and isMsgFade and the
 * timer fadeCount with the scroll coroutines. A separate coroutine counts down vigor time and
 * stores it in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
using FensaVel.Guider;
using IxdeZo.Utils;
using IxdeZo.Stage;

namespace IxdeZo.UI
{
    /// <summary>
    /// 战斗主界面
    /// </summary>
    public class FightWindowUI : MMUIBaseWindow
    {
        /// <summary>
        /// Side panels that RefreshWindowUI switches back on every time it runs.
        /// </summary>
        GameObject right;
        GameObject left;

        /// <summary>
        /// Skill buttons for slots 1 to 3, hidden or filled by RefreshSkillBtnUI according to the
        /// hero's unlocked slot count.
        /// </summary>
        BtnSkillUI btn_skill1;
        BtnSkillUI btn_skill2;
        BtnSkillUI btn_skill3;
        GameObject btn_quickFight;
        /// <summary>
        /// FastFightTips is visible exactly while GameStatisticsData.FastFightState is 1. Its
        /// confirm button, TipsFirm, opens the same popup as btn_quickFight.
        /// </summary>
        GameObject FastFightTips;
        GameObject TipsFirm;

        /// <summary>
        /// label_title belongs to normalTitle. label_bossTitle and label_littleBossTitle belong to
        /// bossTitle, and SetStageTitle shows one of the two depending on whether the current
        /// stage's BossIconName contains "BOSS".
        /// </summary>
        UILabel label_title;
        UILabel label_bossTitle;
        UILabel label_littleBossTitle;
        /// <summary>
        /// normalTitle and bossTitle are toggled as a pair, so that only one title block shows at a
        /// time.
        /// </summary>
        GameObject normalTitle;
        GameObject nextBossIcon;
        UILabel label_nextBoss;
        GameObject bossTitle;

        GameObject guider;
        UILabel label_guider;

        /// <summary>
        /// Chest button that opens ChangeEquipPopup and hides itself afterwards.
        /// </summary>
        GameObject btn_chest;
        GameObject btn_geChest;
        UILabel geChestNum;
        GameObject btn_ChatRoom;

        UIGrid rewardGrid;                  //奖励区域

        GameObject btn_quitSecret;
        GameObject btn_magicCard;
        GameObject btn_petEgg;
        GameObject btn_gift;
        GameObject btn_autoSkill;

        /// <summary>
        /// Boss-challenge state widget. It is refreshed on every RefreshWindowUI and hidden in
        /// secret-stage states.
        /// </summary>
        ChallengeBossStateUI cbState;

        /// <summary>
        /// Timer button shown only while a guild boss or world boss is being challenged; Update
        /// writes the remaining seconds into label_guildBossTime.
        /// </summary>
        GameObject btn_guildBossTime;
        UILabel label_guildBossTime;
        /// <summary>
        /// Lock overlays over fast fight and auto skill, set by RefreshBtnUnlockState.
        /// </summary>
        GameObject fastFight_lockObj;
        GameObject autoSkill_lockObj;

        /// <summary>
        /// Tip shown on a stage failure while the highest reached stage is at most 30. It is hidden
        /// again when a boss challenge starts.
        /// </summary>
        StageFailSoftTipUI stageFailTip;
        /// <summary>
        /// Latest equipment that arrived with IsNew set through the "GetEquip" event.
        /// OpenChangeEquip reads its EquipPosition.
        /// </summary>
        EquipInfo cachedEquip;

        GameObject levelUpDes;

        /// <summary>
        /// Chat room popup embedded in this window, opened by OpenChatRoom and hidden by
        /// CloseChatRoom.
        /// </summary>
        ChatRoomBaseWindowUI chatRoomPage;
        GameObject ChatRoomHintLabel;
        GameObject ChatMsgShowScroll;

        /// <summary>
        /// The ticker uses two lines. The current one rests at y -4. A new line starts at y -36,
        /// and both move up until the new one reaches the rest position. Then the old one is
        /// destroyed and the new one becomes current.
        /// </summary>
        GameObject curMsgScrollLine;
        GameObject nextMsgScrollLine;
        /// <summary>
        /// Prefab for each ticker line. It is not assigned anywhere in this class, so it has to be
        /// set on the component before any chat line is shown.
        /// </summary>
        public GameObject msgScrollPrefeb;

        /// <summary>
        /// Ticker background. Its TweenScale shrinks it when the ticker fades and plays in reverse
        /// when it comes back.
        /// </summary>
        GameObject msgbg;

        UILabel label_goldPerMin;                       //每分钟获得的金币信息
        UILabel label_expPerMin;
        /// <summary>
        /// True while a ticker coroutine runs. Update takes no cached message while it is set, so
        /// lines never overlap.
        /// </summary>
        bool isMsgScrollMoving = false;
        ChatLineData comingcld = null;
        /// <summary>
        /// True once the ticker has faded out. The next incoming line then goes through
        /// MsgLineShow, which regrows the background first.
        /// </summary>
        bool isMsgFade = false;
        /// <summary>
        /// isNewMsgHint starts the dot animation on the chat hint, and dotCount collects seconds
        /// until the next 0.4 s step.
        /// </summary>
        bool isNewMsgHint = false;
        float dotCount = 0;

        /// <summary>
        /// Dot animation step. It cycles 0, 1, 2 and then back to 0.
        /// </summary>
        int NewMsgHintStatus = 0;
        /// <summary>
        /// Seconds since the ticker last changed. Update fades the ticker once this exceeds 20.
        /// </summary>
        float fadeCount = 0;
        /// <summary>
        /// Frame counter for VigorousCountDown. The label and the saved value update on every 60th
        /// counted frame.
        /// </summary>
        int _tick = 0;

        GameObject offlineTip;

        UILabel vigorousLeftTime;
        GameObject vigorousIcon;
        GameObject vigorousTip;

        /// <summary>
        /// Chooses which title block SetStageTitle fills.
        /// </summary>
        private enum TitleType
        {
            Normal, Boss
        }

        /// <summary>
        /// Every child name looked up here has to match the window prefab. Later code only reaches
        /// the scene through the fields set here.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            GameObject bottomObj = MMUIHelper.FindDeepChild(gameObject, "bottom").gameObject;
            btn_skill1 = MMUIHelper.FindDeepChild<BtnSkillUI>(bottomObj, "btn_skill1");
            btn_skill2 = MMUIHelper.FindDeepChild<BtnSkillUI>(bottomObj, "btn_skill2");
            btn_skill3 = MMUIHelper.FindDeepChild<BtnSkillUI>(bottomObj, "btn_skill3");

            GameObject topObj = MMUIHelper.FindDeepChild(gameObject, "top").gameObject;
            label_title = MMUIHelper.FindDeepChild<UILabel>(topObj, "label_titleDisplay");
            guider = MMUIHelper.FindDeepChild(topObj, "guider").gameObject;
            label_guider = MMUIHelper.FindDeepChild<UILabel>(guider, "Label");
            btn_chest = MMUIHelper.FindDeepChild(topObj, "chestButton").gameObject;

            left = MMUIHelper.FindDeepChild(gameObject, "left").gameObject;
            rewardGrid = MMUIHelper.FindDeepChild<UIGrid>(gameObject, "rewardGrid");
            btn_quickFight = MMUIHelper.FindDeepChild(left, "btn_quickFight").gameObject;
            FastFightTips = MMUIHelper.FindDeepChild(left, "FastFightTips").gameObject;
            // The confirm button is searched under FastFightTips, not under left.
            TipsFirm = MMUIHelper.FindDeepChild(FastFightTips, "btn_confirm1").gameObject;
            btn_magicCard = MMUIHelper.FindDeepChild(left, "btn_magicCard").gameObject;

            btn_petEgg = MMUIHelper.FindDeepChild(left, "btn_petEgg").gameObject;
            btn_gift = MMUIHelper.FindDeepChild(left, "btn_gift").gameObject;

            right = MMUIHelper.FindDeepChild(gameObject, "right").gameObject;
            cbState = MMUIHelper.FindDeepChild<ChallengeBossStateUI>(right, "challengeBossState");

            // The timer button is searched from the window root, while its label is searched under
            // right.
            btn_guildBossTime = MMUIHelper.FindDeepChild(gameObject, "btn_guildBossTime").gameObject;
            label_guildBossTime = MMUIHelper.FindDeepChild<UILabel>(right, "label_guildBossTime");

            btn_quitSecret = MMUIHelper.FindDeepChild(right, "btn_quitSecret").gameObject;

            normalTitle = MMUIHelper.FindDeepChild(topObj, "titleDes").gameObject;
            nextBossIcon = MMUIHelper.FindDeepChild(topObj, "nextBossIcon").gameObject;
            label_nextBoss = MMUIHelper.FindDeepChild<UILabel>(normalTitle, "label_nextBoss");

            bossTitle = MMUIHelper.FindDeepChild(topObj, "bossTitleDes").gameObject;
            label_littleBossTitle = MMUIHelper.FindDeepChild<UILabel>(bossTitle, "label_littleBossTitle");
            label_bossTitle = MMUIHelper.FindDeepChild<UILabel>(bossTitle, "label_bossTitle");

            // Transform.FindChild only looks at direct children, so "lock" has to sit directly
            // under the quick fight button (and, further down, under the auto skill button).
            fastFight_lockObj = btn_quickFight.transform.FindChild("lock").gameObject;

            btn_geChest = MMUIHelper.FindDeepChild(left, "geniusChestBtn").gameObject;
            geChestNum = MMUIHelper.FindDeepChild<UILabel>(btn_geChest, "num");

            btn_ChatRoom = MMUIHelper.FindDeepChild(bottomObj, "btn_ChatRoom").gameObject;

            btn_autoSkill = MMUIHelper.FindDeepChild(bottomObj, "btn_autoSkill").gameObject;
            autoSkill_lockObj = btn_autoSkill.transform.FindChild("lock").gameObject;

            stageFailTip = MMUIHelper.FindDeepChild<StageFailSoftTipUI>(right, "stageFailTip");

            levelUpDes = MMUIHelper.FindDeepChild(topObj, "levelUpDes").gameObject;

            label_goldPerMin = MMUIHelper.FindDeepChild<UILabel>(left, "label_goldPerMin");
            label_expPerMin = MMUIHelper.FindDeepChild<UILabel>(left, "label_expPerMin");

            chatRoomPage = MMUIHelper.FindDeepChild<ChatRoomBaseWindowUI>(gameObject, "ChatRoomPopup");
            ChatRoomHintLabel = MMUIHelper.FindDeepChild(gameObject, "chatRoomHint").gameObject;
            ChatMsgShowScroll = MMUIHelper.FindDeepChild(gameObject, "ChatMsgScroll").gameObject;
            msgbg = MMUIHelper.FindDeepChild(gameObject, "msgbg").gameObject;

            offlineTip = MMUIHelper.FindDeepChild(left, "offlineTip").gameObject;

            vigorousIcon = MMUIHelper.FindDeepChild(left, "vigorousIcon").gameObject;
            vigorousTip = MMUIHelper.FindDeepChild(vigorousIcon, "vigorousTip").gameObject;

            vigorousLeftTime = MMUIHelper.FindDeepChild<UILabel>(vigorousIcon, "leftTime");

        }

        /// <summary>
        /// Wires button handlers and subscribes to stage and data events. OnDestroy removes the
        /// two MessageManager listeners.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            // The quick fight button and the tip's confirm button (TipsFirm, below) both route to
            // FastFight.
            UIEventListener.Get(btn_quickFight).onClick = FastFight;
            UIEventListener.Get(btn_chest).onClick = OpenChangeEquip;

            UIEventListener.Get(btn_geChest).onClick = OpenGeChestPage;
            UIEventListener.Get(btn_ChatRoom).onClick = OpenChatRoom;

            UIEventListener.Get(btn_autoSkill).onClick = ChangeAutoSkillState;

            UIEventListener.Get(vigorousIcon).onPress = VigorousIconPress;

            UIEventListener.Get(btn_quitSecret).onClick = ((go) =>
            {
                SecretStageManager.Instance.PendingQuitSecret();
            });
            UIEventListener.Get(btn_magicCard).onClick = OpenMagicCardPage;
            UIEventListener.Get(btn_petEgg).onClick = OpenPetEgg;
            UIEventListener.Get(btn_gift).onClick = OpenPetGift;

            UIEventListener.Get(TipsFirm).onClick = FastFight;

            // Stage state names arrive through OnStageStateEvent. Data keys such as "LevelUp" or
            // "StageClear" arrive through DataEventHandler.
            StageStateManager.Instance.StageStateEvent += OnStageStateEvent;
            MessageManager.Instance.AddListener(DataEventHandler, "Stage");
            MessageManager.Instance.AddListener(DataEventHandler, "Data");

            //离线系统
            offlineTip.SetActive(false);

            FashionManager.Instance.RefreshMyselfRoleFashion();

            //舞姬活力值
            CommonBehavior cb = new GameObject().AddComponent<CommonBehavior>();
            // The coroutine runs on a newly created GameObject instead of this window, so
            // deactivating the window does not stop the countdown.
            cb.StartCoroutine(VigorousCountDown());
        }

        /// <summary>
        /// Redraws every panel from current data each time the window opens, because events may
        /// have been missed while it was closed.
        /// </summary>
        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            FashionManager.Instance.RefreshMyselfRoleFashion();
            RefreshSkillBtnUI();
            RefreshWindowUI();
            RefreshGuiderInfo();
            RefreshMagicCardInfo();
            RefreshPetEgg();
            RefreshPetGift();
            RefreshBtnUnlockState();
            RefreshGeChestInfo();

            // Applies the hero's saved auto-skill flag. SetAutoSkillState still keeps it off until
            // the highest stage is above 8.
            SetAutoSkillState(User.Me.CurHero.IsAutoSkill);

            // Invoke calls StartFight by name after 0.75 s, so renaming that method breaks this
            // silently.
            Invoke("StartFight", 0.75f);
            MessageManager.Instance.CastEvent("Stage", "BackToFightWindow");

            // Rebuilds the current ticker line at its rest position from the data it holds, which
            // resets a line left halfway through a scroll. A faded ticker is left as it is.
            if (!isMsgFade)
            {
                if (curMsgScrollLine != null)
                    InitMsgLine(curMsgScrollLine.GetComponent<MsgScrollLine>().curline);
            }
            // A coroutine started on this window stops if the window is deactivated, and then
            // never clears the flag. Clearing it here lets Update take cached messages again.
            isMsgScrollMoving = false;

            if (OfflineBonusManager.Instance.VigorousTime > 0)
            {
                vigorousIcon.SetActive(true);
            }
            else
            {
                vigorousIcon.SetActive(false);
            }
        }

        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(DataEventHandler, "Stage");
            MessageManager.Instance.RemoveListener(DataEventHandler, "Data");
            base.OnDestroy();
        }

        /// <summary>
        /// Every key check is a separate if, so one key can match more than one branch.
        /// "StageClear", for example, refreshes the chest button and also schedules the chest
        /// display.
        /// </summary>
        public void DataEventHandler(string key, Hashtable hash)
        {
            if (key == "GetEquip")
            {
                // Expects the payload under "newValue". Equipment that is not new returns early
                // and leaves cachedEquip unchanged.
                EquipInfo info = hash["newValue"] as EquipInfo;

                if (!info.IsNew)
                {
                    return;
                }

                cachedEquip = info;
            }
            if (key == "ModuleUnlock")
            {
                RefreshBtnUnlockState();
                RefreshPetEgg();
            }
            if (key == "EquipSkill")
            {
                RefreshSkillBtnUI();
            }
            if (key == "LevelUp")
            {
                // Restarts the banner tween from its start, so back-to-back level-ups replay it. A
                // delayed action hides the banner again.
                levelUpDes.SetActive(true);
                levelUpDes.GetComponent<TweenPosition>().ResetToBeginning();
                levelUpDes.GetComponent<TweenPosition>().PlayForward();
                levelUpDes.transform.FindChild("Label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_117", User.Me.CurHero.CurLevel.ToString());
                TimeHelper.StartDelayAction(() =>
                {
                    levelUpDes.SetActive(false);
                }, 3);

            }
            if (key == "NormalMonsterKill")
            {
                RefreshWindowUI();
                // A normal kill changes the counters cbState shows, so the whole layout is redrawn
                // and the kill label shakes.
                cbState.ShakeKillLabel();
            }
            if (key == "Reborn_hero")
            {
                RefreshWindowUI();
            }
            if (key == "GetNewStageChest" || key == "StageClear" || key == "UseStageChest")
            {
                RefreshGeChestInfo();
            }
            if (key == "StageClear")
            {
                // Runs after a longer delay than the 0.5 s chest refresh above, so the chest list
                // is already current when the first chest opens.
                TimeHelper.StartDelayAction(() =>
                {
                    ShowGeChestInfo();
                }, 1);
            }
            if (key == "AddPetEgg" || key == "UsePetEgg")
            {
                RefreshPetEgg();
            }
            if (key == "AddPetGift" || key == "UsePetGift")
            {
                RefreshPetGift();
            }
            if (key == "GetMagicCard" || key == "ReceiveMagicCard")
            {
                RefreshMagicCardInfo();
            }
            if (key == "SecretLayerClear")
            {
                RefreshWindowUI();
            }
            if (key == "CloseChatRoomUI")
            {
                NewMsgHintClose();
            }
            if (key == "ANewChatMsgCome")
            {
                // Only starts the dots. Update advances them and "CloseChatRoomUI" resets them.
                isNewMsgHint = true;
            }
            if (key == "FastFight")
            {
                FastFightTips.SetActive(GameStatisticsData.Instance.FastFightState == 1);
            }
        }

        /// <summary>
        /// RefreshWindowUI runs for every state name first, so the later branches that call it
        /// again just repeat it.
        /// </summary>
        public void OnStageStateEvent(string eName)
        {
            RefreshWindowUI();

            // The story, dungeon and guild boss popups only open while this window is active. The
            // PVP, guild battle, secret and world boss popups open either way.
            if (eName == "ChallengeBoss" && this.gameObject.activeSelf)
            {
                // Takes the boss from the monster list by the current stage's BossId. List.Find
                // yields null when no monster matches.
                MMUIManager.Instance.OpenWindow("BossShowPopup",
                     MMUIHelper.Hash("Boss", MonsterManager.Instance.MonsterList.Find(t => t.ID == StageManager.Instance.CurrentStage.BossId)));

                if (stageFailTip.gameObject.activeSelf)
                {
                    stageFailTip.gameObject.SetActive(false);
                }
            }

            if (eName == "ChallengeDungeonBoss" && this.gameObject.activeSelf)
            {
                MMUIManager.Instance.OpenWindow("BossShowPopup",
                    MMUIHelper.Hash("isDungeon", true));
            }

            if (eName == "ChallengeGuildBoss" && this.gameObject.activeSelf)
            {
                MMUIManager.Instance.OpenWindow("BossShowPopup",
                     MMUIHelper.Hash("Boss", GuildDataManager.Instance.CurSelectGuildBoss.GetGuildBoss()));
            }

            if (eName == "ChallengePVPBoss")
            {
                MMUIManager.Instance.OpenWindow("BossShowPopup",
                     MMUIHelper.Hash("pvpInfo", PvpManager.Instance.CurrentOpponent));
            }
            if (eName == "ChallengeGuildBattleBoss")
            {
                MMUIManager.Instance.OpenWindow("BossShowPopup",
                     MMUIHelper.Hash("pvpInfo", GuildBattleManager.Instance.TempPlayerBattleInfo));
            }
            if (eName == "ChallengeSecretBoss")
            {
                MMUIManager.Instance.OpenWindow("BossShowPopup",
                     MMUIHelper.Hash("Boss", MonsterManager.Instance.MonsterList.Find(t => t.ID == (int)SecretStageManager.Instance.CurrentSecretInfo.CurrentBossID)));
            }
            if (eName == "ChallengeWorldBoss")
            {
                MMUIManager.Instance.OpenWindow("BossShowPopup",
                     MMUIHelper.Hash("Boss", WorldBossManager.Instance.CurSelectWorldBoss.GetWorldBoss()));
            }
            // Extra redraws for these states; the RefreshWindowUI call at the top has already
            // drawn them once.
            if (eName == "PrepareForSecretBoss" || eName == "ChallengeSecretBoss" ||
                eName == "PrepareForEnterSecret" || eName == "EnterSecret" ||
                eName == "PrepareForGuildBoss" || eName == "PrepareForSecretBoss" || eName == "PrepareForGuildBattle")
            {
                RefreshWindowUI();
            }
            if (eName == "StageClear")
            {
                RefreshGuiderInfo();
                RefreshWindowUI();
                RefreshBtnUnlockState();

                // The offline tip appears when the highest stage reached is exactly 2 at the
                // moment a stage clears.
                if (GameStatisticsData.Instance.MaxStage == 2)
                {
                    //离线系统
                    offlineTip.SetActive(true);
                }
            }
            if (eName == "PrepareInvade")
            {
                RefreshWindowUI();
            }

            if (eName == "PvpStageClear" || eName == "GuildBossClear" || eName == "WorldBossClear")
            {
                RefreshWindowUI();
            }
            if (eName == "StartInvadeFight")
            {
                // The popup shows the opponent: the hero being invaded when this player invades,
                // or the invader when defending.
                if (InvadeDataManager.Instance.CurState == InvadeDataManager.InvadeState.invading)
                {
                    MMUIManager.Instance.OpenWindow("BossShowPopup",
                        MMUIHelper.Hash("InvadePVPInfo", InvadeDataManager.Instance.CurInvadeHeroInfo));
                }
                else if (InvadeDataManager.Instance.CurState == InvadeDataManager.InvadeState.defending)
                {
                    MMUIManager.Instance.OpenWindow("BossShowPopup",
                        MMUIHelper.Hash("InvadePVPInfo", InvadeDataManager.Instance.CurInvaderHeroInfo));
                }
                RefreshWindowUI();
            }

            if (eName == "InvadeFightEnd")
            {
                RefreshWindowUI();
            }

            if (eName == "PrepareQuitSecret" || eName == "QuitSecret")
            {
                RefreshWindowUI();
            }
            if (eName == "StageFail")
            {
                // Shows the soft failure tip only on early progress, up to highest stage 30.
                if (GameStatisticsData.Instance.MaxStage <= 30)
                {
                    stageFailTip.gameObject.SetActive(true);
                }
                // Counts each boss failure. The tips popup appears for the first five failures,
                // and from the sixth on only the counter grows.
                if (StageManager.Instance.CurrentStage.IsBossStage)
                {
                    GameStatisticsData.Instance.KillBossFailTimes++;
                    if (GameStatisticsData.Instance.KillBossFailTimes <= 5)
                    {
                        MMUIManager.Instance.OpenWindow("BossFailTipsPopup");
                    }
                }

                // Runs once per save. Past highest stage 10, FastFightState moves from 0 to 1, the
                // tip appears and the state is saved, so RefreshWindowUI keeps the tip visible
                // from then on.
                if (GameStatisticsData.Instance.MaxStage > 10 && GameStatisticsData.Instance.FastFightState == 0)
                {
                    GameStatisticsData.Instance.FastFightState = 1;
                    FastFightTips.SetActive(true);
                    GameStatisticsData.Instance.Save();
                }
            }
        }

        /// <summary>
        /// Runs every frame. It drives the ticker timers, the hint dots, the message queue, the
        /// boss countdown label and the idle fade.
        /// </summary>
        void Update()
        {
            // The idle timer only grows while the ticker is visible. A faded ticker never fades
            // again.
            if (!isMsgFade)
            {
                fadeCount += Time.deltaTime;
            }
            if (isNewMsgHint)
            {
                dotCount += Time.deltaTime;
            }
            // With dots active, the hint advances one step per 0.4 s, so the ".", "..", "..."
            // cycle lasts 1.2 s.
            if (dotCount >= 0.4f)
            {
                NewMsgHintChange();
                dotCount = 0;
            }
            // Takes at most one cached message per frame and only while no animation runs. Each
            // taken message is removed from the front of the list.
            if (ChatRoomDataManager.Instance.CachedChatMsgList.Count > 0 && !isMsgScrollMoving)
            {
                // Lines flagged iscached are placed straight at rest with no animation. The return
                // skips the rest of this frame, including the countdown label and the fade check.
                if (ChatRoomDataManager.Instance.CachedChatMsgList[0].iscached)
                {
                    InitMsgLine(ChatRoomDataManager.Instance.CachedChatMsgList[0]);
                    ChatRoomDataManager.Instance.CachedChatMsgList.Remove(ChatRoomDataManager.Instance.CachedChatMsgList[0]);
                    return;
                }
                else
                {
                    // A visible ticker scrolls the new line in. A faded one first regrows its
                    // background through MsgLineShow.
                    if (!isMsgFade)
                    {
                        AddNewMsgLine(ChatRoomDataManager.Instance.CachedChatMsgList[0]);
                        ChatRoomDataManager.Instance.CachedChatMsgList.Remove(ChatRoomDataManager.Instance.CachedChatMsgList[0]);
                    }
                    else
                    {
                        MsgLineShow(ChatRoomDataManager.Instance.CachedChatMsgList[0]);
                        ChatRoomDataManager.Instance.CachedChatMsgList.Remove(ChatRoomDataManager.Instance.CachedChatMsgList[0]);
                    }
                }
            }
            // Shows whole seconds of the active boss fight countdown, cut down by the int cast. A
            // value of 12.9 shows as "12".
            if (btn_guildBossTime.activeSelf)
            {
                if (Singleton<StageShell>.Instance.m_FightingGuildBoss)
                {
                    label_guildBossTime.text = ((int)Singleton<StageShell>.Instance.GuildBossFightCountDown).ToString();
                }
                if (Singleton<StageShell>.Instance.m_FightingWorldBoss)
                {
                    label_guildBossTime.text = ((int)Singleton<StageShell>.Instance.WorldBossFightCountDown).ToString();
                }
            }
            // After 20 s with no new line, the ticker scrolls an empty line in and shrinks its
            // background.
            if (fadeCount > 20)
            {
                MsgLineFade();
            }
        }

        /// <summary>
        /// Advances the hint label by one dot step. From step 0 it shows ".", from 1 it shows "..",
        /// and from 2 it shows "..." and wraps back to 0.
        /// </summary>
        void NewMsgHintChange()
        {
            if (NewMsgHintStatus == 0)
            {
                NewMsgHintStatus = 1;
                ChatRoomHintLabel.GetComponent<UILabel>().text = ".";
            }
            else if (NewMsgHintStatus == 1)
            {
                NewMsgHintStatus = 2;
                ChatRoomHintLabel.GetComponent<UILabel>().text = "..";
            }
            else if (NewMsgHintStatus == 2)
            {
                NewMsgHintStatus = 0;
                ChatRoomHintLabel.GetComponent<UILabel>().text = "...";
            }
        }

        /// <summary>
        /// Stops the animation and sets the label to "...". Step 0 is stored so the next animation
        /// starts at ".".
        /// </summary>
        void NewMsgHintClose()
        {
            isNewMsgHint = false;
            ChatRoomHintLabel.GetComponent<UILabel>().text = "...";
            NewMsgHintStatus = 0;
        }

        /// <summary>
        /// Resets the shared widgets to a baseline and then lets the current stage state override
        /// them. A state not listed in the switch keeps the baseline plus whatever title was last
        /// set.
        /// </summary>
        public void RefreshWindowUI()
        {
            //------------------------------------------------------------上
            btn_guildBossTime.SetActive(false);
            FastFightTips.SetActive(GameStatisticsData.Instance.FastFightState == 1);
            guider.SetActive(false);
            //------------------------------------------------------------左
            left.SetActive(true);
            // Current stage income rates, formatted by TaskValueStringHelper and followed by "/m".
            label_goldPerMin.text = TaskDataHelper.TaskValueStringHelper(StageManager.Instance.CurrentStage.GoldPerMin) + "/m";
            label_expPerMin.text = TaskDataHelper.TaskValueStringHelper(StageManager.Instance.CurrentStage.ExpPerMin) + "/m";
            //------------------------------------------------------------右
            right.SetActive(true);
            nextBossIcon.SetActive(false);
            btn_quitSecret.SetActive(false);

            cbState.gameObject.SetActive(true);
            cbState.RefreshState();

            switch (StageStateManager.Instance.CurStageState)
            {
                case StageState.Normal:
                    // Only the normal state shows the next-boss icon, and it refreshes the guider
                    // hint as well.
                    SetStageTitle(TitleType.Normal, StageManager.Instance.CurrentStage.LocalName);
                    nextBossIcon.SetActive(true);
                    RefreshGuiderInfo();
                    break;
                case StageState.PrepairForBoss:
                case StageState.PrepairForDungeonBoss:
                    // The last argument, true, makes the title pulse through its TweenAlpha while
                    // a boss fight is pending.
                    SetStageTitle(TitleType.Normal, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_64"), true);
                    break;
                case StageState.ChallengeBoss:
                case StageState.ChallengeDungeonBoss:
                    SetStageTitle(TitleType.Boss, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_65"));
                    break;
                case StageState.PrepairForPVPBoss:
                    SetStageTitle(TitleType.Normal, LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_24", PvpManager.Instance.CurrentOpponent.UserHeroName), true);
                    break;
                case StageState.ChallengePVPBoss:
                    SetStageTitle(TitleType.Boss, LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_25"));
                    break;
                case StageState.PrepairForEnterSecret:
                    normalTitle.SetActive(true);
                    bossTitle.SetActive(false);
                    cbState.gameObject.SetActive(false);
                    label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_118");
                    break;
                case StageState.PrepairForQuitSecret:
                    // SetStageTitle is still called for the title block and next-boss label. Its
                    // stage name text is then overwritten two lines below.
                    SetStageTitle(TitleType.Normal, StageManager.Instance.CurrentStage.LocalName);
                    RefreshGuiderInfo();
                    cbState.gameObject.SetActive(true);
                    label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_119");
                    break;
                case StageState.ChallengeSecret:
                    btn_quitSecret.SetActive(true);
                    normalTitle.SetActive(true);
                    bossTitle.SetActive(false);
                    cbState.gameObject.SetActive(false);
                    // Title is the secret stage's localized name, a space, and the current layer
                    // number.
                    label_title.text = string.Format("{0} {1}", SecretStageManager.Instance.CurrentSecretInfo.LocalTitle, SecretStageManager.Instance.CurrentSecretInfo.CurrentLayer.ToString());
                    break;
                case StageState.PrepairForInvade:
                    bossTitle.SetActive(false);
                    normalTitle.SetActive(true);

                    if (InvadeDataManager.Instance.CurState == InvadeDataManager.InvadeState.invading)
                    {
                        label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_120", InvadeDataManager.Instance.CurInvadeHeroInfo.UserHeroName);
                    }
                    else if (InvadeDataManager.Instance.CurState == InvadeDataManager.InvadeState.defending)
                    {
                        label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_121", InvadeDataManager.Instance.CurInvaderHeroInfo.UserHeroName);
                    }
                    break;
                // Both roles use the same text key and differ only in which hero's name fills it.
                case StageState.ChallengeInvade:
                    bossTitle.SetActive(true);
                    normalTitle.SetActive(false);
                    if (InvadeDataManager.Instance.CurState == InvadeDataManager.InvadeState.invading)
                    {
                        label_bossTitle.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_122", InvadeDataManager.Instance.CurInvadeHeroInfo.UserHeroName);
                    }
                    else if (InvadeDataManager.Instance.CurState == InvadeDataManager.InvadeState.defending)
                    {
                        label_bossTitle.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_122", InvadeDataManager.Instance.CurInvaderHeroInfo.UserHeroName);
                    }
                    break;
                case StageState.PrepaireForGuildBoss:
                    bossTitle.SetActive(false);
                    normalTitle.SetActive(true);
                    label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_123") + LocalizationHelper.FormatString("LOCAL_TEXT_CS_124");
                    break;
                case StageState.PrepareForWorldBoss:
                    bossTitle.SetActive(false);
                    normalTitle.SetActive(true);
                    label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_123") + LocalizationHelper.FormatString("LOCAL_TEXT_CS_125");
                    break;
                case StageState.ChallengeGuildBoss:
                    bossTitle.SetActive(true);
                    normalTitle.SetActive(false);
                    label_bossTitle.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_126") + LocalizationHelper.FormatString("LOCAL_TEXT_CS_124");
                    // Makes the timer visible. Update fills the label with the guild or world boss
                    // countdown.
                    btn_guildBossTime.SetActive(true);
                    break;
                case StageState.ChanllengeWorldBoss:
                    bossTitle.SetActive(true);
                    normalTitle.SetActive(false);
                    label_bossTitle.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_126") + LocalizationHelper.FormatString("LOCAL_TEXT_CS_125");
                    btn_guildBossTime.SetActive(true);
                    break;
                case StageState.PrepareForGuildBattle:
                    bossTitle.SetActive(false);
                    normalTitle.SetActive(true);
                    label_title.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_26");
                    break;
                case StageState.ChanllengeGuildBattleBoss:
                    bossTitle.SetActive(true);
                    normalTitle.SetActive(false);
                    // Only the small title text is set here. Which of the two boss labels is
                    // visible is left as the last SetStageTitle boss call set it.
                    label_littleBossTitle.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_27");
                    btn_guildBossTime.SetActive(false);
                    break;
            }

        }

        /// <summary>
        /// The fast fight lock shows its unlock stage and hides once the module is in the unlocked
        /// list. Auto skill locks by a fixed stage threshold.
        /// </summary>
        void RefreshBtnUnlockState()
        {
            fastFight_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_127",
                    GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.FastFight].UnlockStage.ToString());
            fastFight_lockObj.SetActive(true);
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.FastFight))
            {
                fastFight_lockObj.SetActive(false);
            }

            // The threshold 8 here must match the "MaxStage > 8" check in SetAutoSkillState. A
            // highest stage of 8 stays locked, and 9 unlocks.
            autoSkill_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_127", 8);
            if (GameStatisticsData.Instance.MaxStage <= 8)
            {
                autoSkill_lockObj.SetActive(true);
                btn_autoSkill.GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                autoSkill_lockObj.SetActive(false);
                btn_autoSkill.GetComponent<UIButton>().isEnabled = true;
            }
        }

        /// <summary>
        /// SkillSlotInfo is read from index 1. With two unlocked slots, slots 1 and 2 fill the
        /// first two buttons and the third is hidden.
        /// </summary>
        void RefreshSkillBtnUI()
        {
            int slotNum = User.Me.CurHero.UnlockedSkillSlotNum;
            btn_skill1.gameObject.SetActive(true);
            btn_skill2.gameObject.SetActive(true);
            btn_skill3.gameObject.SetActive(true);

            switch (slotNum)
            {
                case 1:
                    btn_skill1.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[1]);
                    btn_skill2.gameObject.SetActive(false);
                    btn_skill3.gameObject.SetActive(false);
                    break;
                case 2:
                    btn_skill1.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[1]);
                    btn_skill2.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[2]);
                    btn_skill3.gameObject.SetActive(false);
                    break;
                case 3:
                    btn_skill1.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[1]);
                    btn_skill2.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[2]);
                    btn_skill3.SetSkillInfo(User.Me.CurHero.SkillSlotInfo[3]);
                    break;
                // Any other count, 0 included, leaves all three buttons visible with whatever they
                // showed before.
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the chest list after a 0.5 s delay. When chests remain, the first chest's IsBoss
        /// picks the button sprite and the label shows the total count.
        /// </summary>
        void RefreshGeChestInfo()
        {

            TimeHelper.StartDelayAction(() =>
            {
                if (EDStageChestManager.Instance.CurrentStageChestInfo.Count > 0)
                {
                    btn_geChest.SetActive(true);
                    bool isboss = EDStageChestManager.Instance.CurrentStageChestInfo[0].IsBoss;
                    btn_geChest.GetComponent<UISprite>().spriteName = isboss ? "zhandou_6_1" : "zhandou_6_2";
                    geChestNum.text = EDStageChestManager.Instance.CurrentStageChestInfo.Count.ToString();

                    rewardGrid.enabled = true;
                }
                else
                {
                    btn_geChest.SetActive(false);
                    rewardGrid.enabled = true;
                }
            }, 0.5f);

        }

        /// <summary>
        /// Opens the first pending chest through the same path as a click on the chest button.
        /// </summary>
        void ShowGeChestInfo()
        {
            OpenGeChestPage(btn_geChest);
        }

        /// <summary>
        /// Shows the magic card button with the pending card count, or hides it when there are
        /// none.
        /// </summary>
        void RefreshMagicCardInfo()
        {
            if (MagicCardManager.Instance.CurrentMagicCardList.Count > 0)
            {
                btn_magicCard.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(btn_magicCard, "num").text = MagicCardManager.Instance.CurrentMagicCardList.Count.ToString();
                rewardGrid.enabled = true;
            }
            else
            {
                btn_magicCard.SetActive(false);
                rewardGrid.enabled = true;
            }
        }

        /// <summary>
        /// The egg button appears whenever eggs are pending, even before the pet module unlocks.
        /// Until then a lock overlay shows the unlock stage.
        /// </summary>
        void RefreshPetEgg()
        {
            if (PetDrawingManager.Instance.CurrentPetEggList.Count > 0)
            {
                btn_petEgg.SetActive(true);

                if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon))
                {
                    MMUIHelper.FindDeepChild(btn_petEgg, "lock").gameObject.SetActive(false);
                }
                else
                {
                    MMUIHelper.FindDeepChild(btn_petEgg, "lock").gameObject.SetActive(true);
                    MMUIHelper.FindDeepChild<UILabel>(btn_petEgg, "label_lock").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_127",
                        GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.PetCommon].UnlockStage.ToString());
                }


                MMUIHelper.FindDeepChild<UILabel>(btn_petEgg, "num").text = PetDrawingManager.Instance.CurrentPetEggList.Count.ToString();

                // The extra "Sprite" marker only shows with two or more eggs. One egg hides it.
                if (PetDrawingManager.Instance.CurrentPetEggList.Count > 1)
                {
                    MMUIHelper.FindDeepChild(btn_petEgg, "Sprite").gameObject.SetActive(true);
                }
                else
                {
                    MMUIHelper.FindDeepChild(btn_petEgg, "Sprite").gameObject.SetActive(false);
                }

                rewardGrid.enabled = true;
            }
            else
            {
                btn_petEgg.SetActive(false);
                rewardGrid.enabled = true;
            }
        }

        /// <summary>
        /// Works like RefreshPetEgg but has no lock check. The "Sprite" marker likewise needs two
        /// or more gifts.
        /// </summary>
        void RefreshPetGift()
        {
            if (PetDrawingManager.Instance.CurrentPetGiftList.Count > 0)
            {
                btn_gift.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(btn_gift, "num").text = PetDrawingManager.Instance.CurrentPetGiftList.Count.ToString();
                if (PetDrawingManager.Instance.CurrentPetGiftList.Count > 1)
                {
                    MMUIHelper.FindDeepChild(btn_gift, "Sprite").gameObject.SetActive(true);
                }
                else
                {
                    MMUIHelper.FindDeepChild(btn_gift, "Sprite").gameObject.SetActive(false);
                }
                rewardGrid.enabled = true;
            }
            else
            {
                btn_gift.SetActive(false);
                rewardGrid.enabled = true;
            }
        }

        /// <summary>
        /// Shows the hint of the first module, in the enumeration order of
        /// AllModuleUnlockData.Values, whose range from StartGuiderStage to UnlockStage contains
        /// the highest stage. With a start of 5, an unlock of 10 and a highest stage of 7, that
        /// module's text shows.
        /// </summary>
        void RefreshGuiderInfo()
        {
            ModuleUnlockInfo selectinfo = null;
            foreach (ModuleUnlockInfo temp in GuiderManager.Instance.AllModuleUnlockData.Values)
            {
                if (temp.StartGuiderStage <= GameStatisticsData.Instance.MaxStage
                    && temp.UnlockStage >= GameStatisticsData.Instance.MaxStage)
                {
                    selectinfo = temp;
                    break;
                }
            }

            if (selectinfo != null)
            {
                guider.SetActive(true);
                label_guider.text = selectinfo.GuiderText;
            }
            else
            {
                guider.SetActive(false);
            }
        }

        /// <summary>
        /// Each frame it subtracts deltaTime/60 from VigorousTime. At 60 fps a remaining 2.3 drops
        /// by 1/60 per second, and the label shows it rounded up to 3.
        /// </summary>
        IEnumerator VigorousCountDown()
        {
            while (true)
            {
                if (OfflineBonusManager.Instance.VigorousTime > 0)
                {
                    // Saves under a hero-specific PlayerPrefs key and redraws the label only on
                    // every 60th counted frame, so the save does not run each frame.
                    if (_tick % 60 == 0)
                    {
                        PlayerPrefs.SetFloat(User.Me.CurHero.BaseKey + "_VigorousTime", OfflineBonusManager.Instance.VigorousTime);
                        vigorousLeftTime.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_128", Mathf.Ceil(OfflineBonusManager.Instance.VigorousTime));
                    }
                    _tick++;
                    OfflineBonusManager.Instance.VigorousTime -= Time.deltaTime / 60f;
                    if (OfflineBonusManager.Instance.VigorousTime <= 0)
                    {
                        vigorousIcon.SetActive(false);
                    }
                }
                // Yielding 0 resumes the loop on the next frame, so the loop lasts as long as its
                // host object.
                yield return 0;
            }
        }

        /// <summary>
        /// Called through Invoke from OnWindowOpen, so the method name has to stay as it is.
        /// </summary>
        void StartFight()
        {
            StageShell.Instance.StartHeroAI();
        }

        /// <summary>
        /// A normal title also updates the next-boss label and icon. A boss title picks the large
        /// or small boss label from the current stage's BossIconName.
        /// </summary>
        void SetStageTitle(TitleType type, string text, bool shining = false)
        {
            if (type == TitleType.Normal)
            {
                normalTitle.SetActive(true);
                bossTitle.SetActive(false);

                label_title.text = text;

                // Takes the first stage in list order whose BossIconName contains "BOSS" and whose
                // ID is at least the current one. The result depends on StageInfoList being
                // ordered by ID.
                StageInfo bossStage = StageManager.Instance.StageInfoList.Find(t => t.BossIconName.Contains("BOSS") && t.ID >= StageManager.Instance.CurrentStage.ID);

                if (bossStage == null)
                {
                    label_nextBoss.text = string.Empty;
                }
                else
                {
                    // For a current stage of 12 and a boss stage of 15, the offset is 3 and the
                    // label counts 3 stages. An offset of 0 means the current stage is the boss
                    // stage, and it uses its own text key.
                    int offset = bossStage.ID - StageManager.Instance.CurrentStage.ID;

                    if (offset > 0)
                    {
                        label_nextBoss.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_129", offset.ToString());
                    }
                    else
                    {
                        label_nextBoss.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_130");
                    }

                    MonsterInfo boss = MonsterManager.Instance.MonsterList.Find(t => t.ID == bossStage.BossId);

                    if (boss != null)
                    {
                        // Sets the level on the shared monster object from MonsterManager's list
                        // before the popup shows it. The click handler is replaced on each call,
                        // so the icon opens the latest boss.
                        boss.SetLevel(bossStage.MonLevel);
                        UIEventListener.Get(nextBossIcon).onClick = ((go) =>
                        {
                            MMUIManager.Instance.OpenWindow("ChallengeBossPopup",
                                MMUIHelper.Hash("BossInfo", boss, "BOSSStage", bossStage.ID));
                        });
                    }
                }

                if (shining)
                {
                    label_title.GetComponent<TweenAlpha>().enabled = true;

                }
                else
                {
                    // Resets alpha to 1 before disabling the tween, so the title is not frozen
                    // partly transparent.
                    label_title.GetComponent<TweenAlpha>().value = 1;
                    label_title.GetComponent<TweenAlpha>().enabled = false;
                }
            }
            else
            {
                normalTitle.SetActive(false);
                bossTitle.SetActive(true);

                if (StageManager.Instance.CurrentStage.BossIconName.Contains("BOSS"))
                {
                    label_littleBossTitle.gameObject.SetActive(false);
                    label_bossTitle.gameObject.SetActive(true);
                    label_bossTitle.text = text;
                }
                else
                {
                    label_littleBossTitle.gameObject.SetActive(true);
                    label_bossTitle.gameObject.SetActive(false);

                    label_littleBossTitle.text = text;
                }
                label_title.GetComponent<TweenAlpha>().enabled = false;
                label_title.GetComponent<TweenAlpha>().value = 1;
            }



        }

        void FastFight(GameObject button)
        {
            MMUIManager.Instance.OpenWindow("FastFightPopup");
        }

        /// <summary>
        /// Relies on cachedEquip from the last new "GetEquip" event. The chest button hides once
        /// the popup opens.
        /// </summary>
        void OpenChangeEquip(GameObject button)
        {
            MMUIManager.Instance.OpenWindow("ChangeEquipPopup", MMUIHelper.Hash("EquipPosition", this.cachedEquip.EquipPosition.ToString()));
            btn_chest.SetActive(false);
        }

        /// <summary>
        /// Does nothing when no chest is pending, and otherwise shows only the first chest.
        /// </summary>
        void OpenGeChestPage(GameObject button)
        {
            if (EDStageChestManager.Instance.CurrentStageChestInfo.Count == 0)
            {
                return;
            }

            EDStageChestInfo edStageChestinfo = EDStageChestManager.Instance.CurrentStageChestInfo[0];

            RewardHelper.ShowStageChest(edStageChestinfo);
        }

        void OpenMagicCardPage(GameObject btn)
        {
            MagicCardManager.Instance.UseNewMagicCard();
        }

        /// <summary>
        /// Opens an egg only when the pet module is unlocked. Otherwise a short message gives the
        /// unlock stage.
        /// </summary>
        void OpenPetEgg(GameObject btn)
        {
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon))
            {
                List<CommonRewardData> rewardList = PetDrawingManager.Instance.UsePetEgg();
                RewardHelper.ShowPetChest(rewardList, "PetEgg");
            }
            else
            {
                string temp = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_28",
                    GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.PetCommon].UnlockStage.ToString());
                MessageHelper.ShowShortMessage(temp);
            }
        }

        void OpenPetGift(GameObject btn)
        {
            List<CommonRewardData> rewardList = PetDrawingManager.Instance.UsePetGift();
            RewardHelper.ShowPetChest(rewardList, "PetGift");
        }

        /// <summary>
        /// Flips the hero's stored flag and applies the new state to the button and to StageShell.
        /// </summary>
        void ChangeAutoSkillState(GameObject btn)
        {
            if (User.Me.CurHero.IsAutoSkill)
            {
                User.Me.CurHero.IsAutoSkill = false;
                SetAutoSkillState(false);
            }
            else
            {
                User.Me.CurHero.IsAutoSkill = true;
                SetAutoSkillState(true);
            }
        }

        /// <summary>
        /// Even with isAuto true, auto skill stays off at highest stage 8 or below. In that case
        /// the stored flag can be true while the button shows off.
        /// </summary>
        void SetAutoSkillState(bool isAuto)
        {
            if (isAuto && GameStatisticsData.Instance.MaxStage > 8)
            {
                btn_autoSkill.GetComponent<UISprite>().spriteName = "zhandou_button_6_2";
                btn_autoSkill.GetComponent<UIButton>().normalSprite = "zhandou_button_6_2";
                btn_autoSkill.transform.FindChild("effect").gameObject.SetActive(true);
                StageShell.Instance.EnableAutoSkill();
            }
            else
            {
                btn_autoSkill.GetComponent<UISprite>().spriteName = "zhandou_button_6_1";
                btn_autoSkill.GetComponent<UIButton>().normalSprite = "zhandou_button_6_1";
                btn_autoSkill.transform.FindChild("effect").gameObject.SetActive(false);
                StageShell.Instance.DisableAutoSkill();
            }
        }
        /// <summary>
        /// Turns the auto-skill visuals and the AI off but leaves User.Me.CurHero.IsAutoSkill
        /// alone, so the next OnWindowOpen restores it.
        /// </summary>
        public override void Reset()
        {
            SetAutoSkillState(false);
        }

        /// <summary>
        /// Enters the room data first, then shows the popup with its extra panel closed.
        /// </summary>
        void OpenChatRoom(GameObject button)
        {
            ChatRoomDataManager.Instance.EnterAInitRoom();
            chatRoomPage.gameObject.SetActive(true);
            chatRoomPage.CloseExtraPanel();
            chatRoomPage.Open();
        }

        /// <summary>
        /// Hides the embedded chat popup and tells StageShell the chat room has closed.
        /// </summary>
        public void CloseChatRoom()
        {
            chatRoomPage.gameObject.SetActive(false);
            StageShell.Instance.OnChatRoomClose();
        }

        /// <summary>
        /// The tip stays visible only while the icon is held down.
        /// </summary>
        public void VigorousIconPress(GameObject btn, bool isDown)
        {
            if (isDown)
            {
                vigorousTip.SetActive(true);
            }
            else
            {
                vigorousTip.SetActive(false);
            }
        }

        //下面为滚屏代码

        IEnumerator MovingMsgLine()
        {
            // Moves 1.3 units every 0.03 s. From y -36 it takes 25 steps, about 0.75 s, to pass
            // -4, and ends at -3.5.
            while (nextMsgScrollLine.transform.localPosition.y < -4.0f)
            {
                // The first line of a room with no earlier line has none to push out.
                if (curMsgScrollLine != null)
                    curMsgScrollLine.transform.localPosition += new Vector3(0, 1.3f, 0);
                nextMsgScrollLine.transform.localPosition += new Vector3(0, 1.3f, 0);

                yield return new WaitForSeconds(0.03f);
            }

            // Holds for 1.5 s with the flag still set, so the next message waits until the line
            // has been readable.
            yield return new WaitForSeconds(1.5f);

            Destroy(curMsgScrollLine);
            curMsgScrollLine = nextMsgScrollLine;
            isMsgScrollMoving = false;
        }

        /// <summary>
        /// Scrolls an empty line over the current one, then shrinks the background. isMsgFade turns
        /// true only after the shrink has had 0.5 s.
        /// </summary>
        IEnumerator FadeMsgLine()
        {
            while (nextMsgScrollLine.transform.localPosition.y < -4.0f)
            {
                if (curMsgScrollLine != null)
                    curMsgScrollLine.transform.localPosition += new Vector3(0, 1.3f, 0);
                if (nextMsgScrollLine != null)
                    nextMsgScrollLine.transform.localPosition += new Vector3(0, 1.3f, 0);

                yield return new WaitForSeconds(0.03f);
            }

            yield return new WaitForSeconds(0.3f);

            Destroy(curMsgScrollLine);
            curMsgScrollLine = nextMsgScrollLine;

            msgbg.GetComponent<TweenScale>().Play();

            yield return new WaitForSeconds(0.5f);
            isMsgFade = true;

            isMsgScrollMoving = false;
        }

        /// <summary>
        /// Regrows the background with the reversed tween before the new line scrolls in, the
        /// opposite order from FadeMsgLine.
        /// </summary>
        IEnumerator ShowMsgLine()
        {
            yield return new WaitForSeconds(0.3f);
            msgbg.GetComponent<TweenScale>().PlayReverse();

            yield return new WaitForSeconds(0.5f);

            while (nextMsgScrollLine.transform.localPosition.y < -4.0f)
            {
                curMsgScrollLine.transform.localPosition += new Vector3(0, 1.3f, 0);
                nextMsgScrollLine.transform.localPosition += new Vector3(0, 1.3f, 0);

                yield return new WaitForSeconds(0.03f);
            }

            yield return new WaitForSeconds(1.5f);

            Destroy(curMsgScrollLine);
            curMsgScrollLine = nextMsgScrollLine;
            isMsgScrollMoving = false;
        }

        /// <summary>
        /// Resets the idle timer and marks the ticker visible and busy before building the incoming
        /// line below the visible area at y -36.
        /// </summary>
        public void AddNewMsgLine(ChatLineData cld)
        {
            fadeCount = 0.0f;
            isMsgFade = false;
            isMsgScrollMoving = true;
            nextMsgScrollLine = (GameObject)GameObject.Instantiate(msgScrollPrefeb);
            nextMsgScrollLine.GetComponent<MsgScrollLine>().InitMsgLine(cld);
            nextMsgScrollLine.transform.parent = ChatMsgShowScroll.transform;
            nextMsgScrollLine.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            nextMsgScrollLine.transform.localPosition = new Vector3(-7.0f, -36f, 0);
            StartCoroutine(MovingMsgLine());
        }

        /// <summary>
        /// Unlike AddNewMsgLine, this leaves isMsgFade false; FadeMsgLine sets it once the
        /// background has shrunk.
        /// </summary>
        public void MsgLineFade()
        {
            fadeCount = 0.0f;
            isMsgScrollMoving = true;
            nextMsgScrollLine = (GameObject)GameObject.Instantiate(msgScrollPrefeb);
            nextMsgScrollLine.GetComponent<MsgScrollLine>().ClearMsgLine();
            nextMsgScrollLine.transform.parent = ChatMsgShowScroll.transform;
            nextMsgScrollLine.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            nextMsgScrollLine.transform.localPosition = new Vector3(-7.0f, -36f, 0);
            StartCoroutine(FadeMsgLine());
        }

        public void MsgLineShow(ChatLineData cld)
        {
            fadeCount = 0.0f;
            isMsgFade = false;
            isMsgScrollMoving = true;
            nextMsgScrollLine = (GameObject)GameObject.Instantiate(msgScrollPrefeb);
            nextMsgScrollLine.GetComponent<MsgScrollLine>().InitMsgLine(cld);
            nextMsgScrollLine.transform.parent = ChatMsgShowScroll.transform;
            nextMsgScrollLine.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            nextMsgScrollLine.transform.localPosition = new Vector3(-7.0f, -36f, 0);
            StartCoroutine(ShowMsgLine());
        }

        /// <summary>
        /// Places a line straight at rest with no animation. It restores the background to full
        /// scale and drops any pending next line, so the ticker ends up showing exactly this line.
        /// A null line is ignored.
        /// </summary>
        public void InitMsgLine(ChatLineData cld)
        {
            if (cld == null) { return; }
            fadeCount = 0;
            isMsgFade = false;

            msgbg.transform.localScale = new Vector3(1, 1, 1);

            if (curMsgScrollLine != null)
                Destroy(curMsgScrollLine);
            curMsgScrollLine = (GameObject)GameObject.Instantiate(msgScrollPrefeb);
            curMsgScrollLine.GetComponent<MsgScrollLine>().InitMsgLine(cld);
            curMsgScrollLine.transform.parent = ChatMsgShowScroll.transform;
            curMsgScrollLine.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            curMsgScrollLine.transform.localPosition = new Vector3(-7.0f, -4, 0);
            if (nextMsgScrollLine != null)
            {
                Destroy(nextMsgScrollLine);
                nextMsgScrollLine = null;
            }
        }


    }
}
