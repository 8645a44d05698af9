/*
 * Runs a seven-day activity window: one button per day, two tabs per day, a task list, and an
 * overall progress bar with a claim-all button. OnWindowOpen numbers the day buttons 1..n and
 * resets to the Normal tab. RefreshUI then reselects a day through ChooseButton and updates the
 * progress widgets. ChooseButton and ChooseToggle both rebuild the list through RefreshActivity
 * and the tab labels through RefreshLabel. The fields day and CurrentType hold the selection
 * between these calls. Messages on the "Data" channel re-run RefreshUI and RefreshNew while the
 * window is active, and Update redraws the countdown every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class EDSevenDayPopup : MMUIBaseWindow
    {
        #region 属性

        /// <summary>
        /// Day buttons in display order; OnWindowOpen gives buttons[i] the day number i + 1, and
        /// RefreshUI relies on that to find buttons[day - 1].
        /// </summary>
        [SerializeField] private GameObject[] buttons;

        // 活动滚动模式
        private LoopScrollView contentPanel;

        private GameObject contentBg;

        // 窗口按钮
        private GameObject btn_close;
        private GameObject genius;
        private UISprite fill;
        private UILabel label_get;
        private GameObject btn_get;
        private UILabel label_timeCount;
        private UILabel label_leftCount;
        private GameObject leftCount;
        private GameObject emptyPage;

        private GameObject toggle1;

        private GameObject toggle2;


        /// <summary>
        /// Title for the first tab, keyed by day 1 to 7; RefreshLabel indexes it with the selected
        /// day.
        /// </summary>
        private Dictionary<int, string> ActivityDic = new Dictionary<int, string>();
        private GameObject toggle1_new;
        private GameObject toggle2_new;

        private UILabel label_toggle1;
        private UILabel label_toggle2;

        //记录活动类型
        private SevenPageType CurrentType;

        /// <summary>
        /// 0 means no day chosen yet. It is not reset in OnWindowOpen, so reopening the window
        /// returns to the last chosen day.
        /// </summary>
        private int day = 0;

        #endregion

        #region 方法

        public void Register(string type)
        {
            MessageManager.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        /// <summary>
        /// Ignores every key except the two below. When the window is hidden it skips the refresh,
        /// and the next OnWindowOpen rebuilds the view anyway.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            switch (key)
            {
                case "ReceiveSevenDay":
                case "PurchaseSevenDaily":
                    if (gameObject.activeSelf)
                    {
                        RefreshUI();
                        RefreshNew();
                    }
                    break;
            }
        }

        public override void LoadContent()
        {
            contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
            contentBg = MMUIHelper.FindDeepChild(gameObject, "contentBg").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            genius = MMUIHelper.FindDeepChild(gameObject, "genius").gameObject;
            label_get = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_get");
            fill = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fill");
            btn_get = MMUIHelper.FindDeepChild(gameObject, "btn_get").gameObject;
            label_timeCount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timeCount");
            label_leftCount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_leftCount");
            leftCount = MMUIHelper.FindDeepChild(gameObject, "leftCount").gameObject;
            emptyPage= MMUIHelper.FindDeepChild(gameObject, "emptyPage").gameObject;
            toggle1 = MMUIHelper.FindDeepChild(gameObject, "toggle1").gameObject;
            toggle2 = MMUIHelper.FindDeepChild(gameObject, "toggle2").gameObject;
            label_toggle1 = MMUIHelper.FindDeepChild<UILabel>(toggle1, "label_name");
            label_toggle2 = MMUIHelper.FindDeepChild<UILabel>(toggle2, "label_name");
            toggle1_new = MMUIHelper.FindDeepChild(toggle1, "haveNew").gameObject;
            toggle2_new = MMUIHelper.FindDeepChild(toggle2, "haveNew").gameObject;
        }

        public override void OnInitialize()
        {
            // Clearing first lets OnInitialize run again without Dictionary.Add throwing on
            // duplicate keys.
            ActivityDic.Clear();
            ActivityDic.Add(1, LocalizationHelper.FormatString("LOCAL_TEXT_CS_466"));
            ActivityDic.Add(2, LocalizationHelper.FormatString("LOCAL_TEXT_CS_467"));
            ActivityDic.Add(3, LocalizationHelper.FormatString("LOCAL_TEXT_CS_468"));
            ActivityDic.Add(4, LocalizationHelper.FormatString("LOCAL_TEXT_CS_469"));
            ActivityDic.Add(5, LocalizationHelper.FormatString("LOCAL_TEXT_CS_470"));
            ActivityDic.Add(6, LocalizationHelper.FormatString("LOCAL_TEXT_CS_471"));
            ActivityDic.Add(7, LocalizationHelper.FormatString("LOCAL_TEXT_CS_472"));

            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = go =>
            {
                MMUIManager.Instance.CloseWindow(nameof(EDSevenDayPopup));
            };

            foreach (var one in buttons)
            {
                UIEventListener.Get(one).onClick = ChooseButton;
            }

            // Claims through the manager whatever the button's current sprite. The window closes
            // only if the manager then reports the seven-day event closed.
            UIEventListener.Get(btn_get).onClick = go =>
            {
                Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.GetAllReward();
                if (Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.IsSevenDayClose)
                    MMUIManager.Instance.CloseWindow(nameof(EDSevenDayPopup));
            };

            UIEventListener.Get(genius).onClick = go =>
            {
                // Shows reward tips for the genius fragment whose id is the manager's
                // HappySevenRewardID, with 1 as the last argument.
                RewardHelper.ShowCommonRewardTips(RewardHelper.GetCommonReward(CommonRewardType.GeniusFrag, (int)Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.HappySevenRewardID,1));
            };

            UIEventListener.Get(toggle1).onClick = ChooseToggle;
            UIEventListener.Get(toggle2).onClick = ChooseToggle;

            // The handler listens on the "Data" channel and filters by key in EventHandler. The
            // listener is removed in OnDestroy.
            Register("Data");
        }

        public override void OnDestroy()
        {
            // Removes the listener that Register("Data") added in OnInitialize, so the handler is
            // not called after the window is destroyed.
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Example: with seven buttons, buttons[0] becomes day 1 and buttons[6] day 7, all
            // shown unselected until RefreshUI picks one.
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].GetComponent<SevenDayButtonHelper>().ButtonDay = i + 1;
                buttons[i].GetComponent<SevenDayButtonHelper>().SetButton(false);
            }

            // The tab goes back to Normal on every open, while the day keeps its previous value.
            CurrentType = SevenPageType.Normal;
            RefreshUI();
        }

        private void Update()
        {
            if (gameObject.activeSelf)
            {
                // While the activity runs, both labels count down to ReceiveTime. After it closes,
                // the small counter is hidden and the main label counts down to EndReceiveTime.
                if (!Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.IsActivityClose)
                {
                    var temp = Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.ReceiveTime -
                               MonoSingleton<ServerManager>.Instance.CurrentServerTime;
                    // Once ReceiveTime has passed but before the activity reports closed, neither
                    // label is updated and they keep their last text.
                    if (temp.TotalSeconds > 0)
                    {
                        label_timeCount.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_29",
                            TimeViewHelper.GetTimeShow(temp));
                        leftCount.SetActive(true);
                        label_leftCount.text = TimeViewHelper.GetTimeShow(temp);
                    }
                }
                else
                {
                    leftCount.SetActive(false);
                    var currentTime = Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.EndReceiveTime -
                                      MonoSingleton<ServerManager>.Instance.CurrentServerTime;
                    label_timeCount.text =
                        LocalizationHelper.FormatString("LOCAL_TEXT_CS_30",
                            TimeViewHelper.GetTimeShow(currentTime));
                }
            }
        }

        /// <summary>
        /// Marks only the clicked button as selected. If the activity is closed it shows the empty
        /// page; otherwise it rebuilds the task list for that button's day.
        /// </summary>
        public void ChooseButton(GameObject btn)
        {
            foreach (var one in buttons)
            {
                one.GetComponent<SevenDayButtonHelper>().SetButton(false);
            }

            btn.GetComponent<SevenDayButtonHelper>().SetButton(true);
            if (Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.IsActivityClose)
            {
                emptyPage.SetActive(true);
                contentBg.gameObject.SetActive(false);
            }
            else
            {
                emptyPage.SetActive(false);
                contentBg.gameObject.SetActive(true);
                // Any tab other than Daily is reset to Normal, so the Daily tab stays selected
                // when the user switches days.
                if (CurrentType == SevenPageType.Daily)
                {
                }
                else
                {
                    CurrentType = SevenPageType.Normal;
                }
                RefreshActivity(btn.GetComponent<SevenDayButtonHelper>().ButtonDay);
            }

            // The field is set after RefreshActivity, which receives the day as an argument, but
            // before RefreshLabel, which reads this field.
            day = btn.GetComponent<SevenDayButtonHelper>().ButtonDay;
            RefreshLabel();
        }

        public void RefreshUI()
        {
            // Reselecting the stored day re-runs ChooseButton, so an event refresh also rebuilds
            // the task list and the tab labels.
            if (day == 0)
            {
                ChooseButton(buttons[0]);
            }
            else
            {
                ChooseButton(buttons[day-1]);
            }

            genius.GetComponent<UISprite>().spriteName = GeniusUIUtil.GetGeniusIconSprite((int) Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.HappySevenRewardID);
            genius.GetComponent<UIButton>().normalSprite = GeniusUIUtil.GetGeniusIconSprite((int) Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.HappySevenRewardID);
            // Progress is counted out of 100: a TaskReceiveNum of 35 gives a fill of 0.35.
            fill.fillAmount = (int)Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.TaskReceiveNum / (float)100;
            // The count and the "/100" suffix are wrapped in NGUI color markup before being passed
            // to the format string.
            label_get.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_31",
                "[FFFF28FF]" + Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.TaskReceiveNum +
                "[-][6DF144FF]/100[-]");

            // The claim button takes the first sprite only while the activity is closed and the
            // seven-day event is not; in every other state it takes the second.
            if (Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.IsActivityClose
                && !Singleton<IxdeZo.Data.HappySevenDayManager>.Instance.IsSevenDayClose)
            {
                btn_get.GetComponent<UISprite> ().spriteName= "kuang_button_2_1";
                btn_get.GetComponent<UIButton>().normalSprite = "kuang_button_2_1";
            }
            else
            {
                btn_get.GetComponent<UISprite>().spriteName = "kuang_button_2_2";
                btn_get.GetComponent<UIButton>().normalSprite = "kuang_button_2_2";
            }
        }

        /// <summary>
        /// The tab is chosen by GameObject name. A name matching neither tab leaves CurrentType as
        /// it was. The list is then rebuilt for the day already stored in the day field.
        /// </summary>
        private void ChooseToggle(GameObject btn)
        {
            if (btn.name == "toggle1")
            {
                CurrentType = SevenPageType.Normal;
            }
            else if (btn.name == "toggle2")
            {
                CurrentType = SevenPageType.Daily;
            }


            RefreshActivity(day);
            RefreshLabel();
        }

        /// <summary>
        /// 刷新toggle按钮显示
        /// </summary>
        private void RefreshLabel()
        {
            // Both tabs are turned off first so exactly one is active after the branch below.
            toggle1.GetComponent<ToggleButtonhelper>().SetActive(false);
            toggle2.GetComponent<ToggleButtonhelper>().SetActive(false);

            // The day must be one of the keys 1 to 7 added in OnInitialize, or this lookup throws.
            label_toggle1.text = ActivityDic[day];
            label_toggle2.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_32");

            if (CurrentType == SevenPageType.Normal)
            {
                toggle1.GetComponent<ToggleButtonhelper>().SetActive(true);
            }
            else
            {
                toggle2.GetComponent<ToggleButtonhelper>().SetActive(true);
                toggle2_new.SetActive(false);
            }

            RefreshNew();
        }

        public void RefreshNew()
        {
            toggle1_new.SetActive(false);
            // The first tab gets its marker only when some task for the selected day is completed
            // and not yet received, and its OpenDay is no later than the manager's current
            // OpenDay.
            var temp = Singleton<HappySevenDayManager>.Instance.AllHappySevenActivityInfo.Find(t =>
                t.OpenDay == day && t.IsCompleted == true && t.IsReceived == false && t.OpenDay <= Singleton<HappySevenDayManager>.Instance.OpenDay);
            if (temp != null)
            {
                toggle1_new.SetActive(true);
            }
        }

        /// <summary>
        /// 刷新这一天的活动
        /// </summary>
        /// <param name="day"></param>
        public void RefreshActivity(int day)
        {
            var allActivies = new List<LoopItemData>();
            List<BaseTaskInfo> activityList = new List<BaseTaskInfo>();
            // Normal lists every task opened on that day, sorted by task state. Daily lists the
            // single entry stored for that day.
            if (CurrentType == SevenPageType.Normal)
            {
                var temp =
                    Singleton<HappySevenDayManager>.Instance.AllHappySevenActivityInfo.FindAll(
                        t => t.OpenDay == day);
                temp.ForEach(t => { activityList.Add(t); });
                //根据活动状态排序
                activityList.Sort(new TaskStateComparator<BaseTaskInfo>());
            }
            else
            {
                var tempList = new List<BaseTaskInfo>();
                // AllSevenDayDic must hold an entry for this day, or the indexer throws.
                tempList.Add(Singleton<HappySevenDayManager>.Instance.AllSevenDayDic[day] );
                activityList = tempList;
            }


            for (int i = 0; i < activityList.Count; i++)
            {
                SingleSevenDayItemUI.SevenDayActivityItemData data =
                    new SingleSevenDayItemUI.SevenDayActivityItemData(activityList[i]);
                allActivies.Add(data);
            }

            // The loop scroll view receives the whole list and calls OnInitActivitylData to bind
            // each visible row.
            contentPanel.CommonInitOrReset(allActivies, OnInitActivitylData);
        }

        private void OnInitActivitylData(LoopItemObject activity, LoopItemData itemData)
        {
            // Every entry built in RefreshActivity is a SevenDayActivityItemData, so this cast
            // succeeds for rows from this window.
            var tempData = itemData as SingleSevenDayItemUI.SevenDayActivityItemData;
            var tempUI = activity.widget.GetComponent<SingleSevenDayItemUI>();
            tempUI.SetThisActivity(tempData.thisActivity);
        }

        #endregion
    }
}
