/*
 * Fills the weekly activity page with one row per weekly task, sorted by task state, and sets the
 * page's help text when the component wakes. The rows use the seven-day item data type as their
 * payload, while the widgets that display them are WeeklyActivityItemUI components. RefreshUI and
 * RefreshActivity rebuild the whole list each time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class WeeklyActivityPageUI : FensaVel.UI.BaseSecondPage
    {

        FensaVel.UI.LoopScrollView contentPanel;
        public void LoadContent()
        {
            contentPanel = FensaVel.UI.MMUIHelper.FindDeepChild<FensaVel.UI.LoopScrollView>(gameObject, "contentPanel");
            ActivityTips = IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_481");
        }

        void Awake()
        {
            LoadContent();
        }
        public override void RefreshUI()
        {
            RefreshActivity();
        }

        public void RefreshActivity()
        {
            List<FensaVel.UI.LoopItemData> loopDatas =
                new List<FensaVel.UI.LoopItemData>();
            List<IxdeZo.Data.BaseTaskInfo> activityList = new List<IxdeZo.Data.BaseTaskInfo>();
            // The manager's list is copied into a new BaseTaskInfo list, so the sort below never
            // reorders the manager's own list.
            List<IxdeZo.Data.WeeklyActivityInfo> useponList = Singleton<IxdeZo.Data.WeeklyActivityManager>.Instance.AllWeeklyTaskInfo;

                useponList.ForEach(t => 
                {
                    activityList.Add((IxdeZo.Data.BaseTaskInfo)t);
                });
            
            activityList.Sort(new IxdeZo.Data.TaskStateComparator<IxdeZo.Data.BaseTaskInfo>());
                
            for (int i = 0; i < activityList.Count; ++i)
            {
                var activityDataInfo = new SingleSevenDayItemUI.SevenDayActivityItemData(activityList[i]);
                loopDatas.Add(activityDataInfo);
            }
            // OnInitActivitylData is the callback that binds a row widget to its data.
            contentPanel.CommonInitOrReset(loopDatas, OnInitActivitylData);

        }
        private void OnInitActivitylData(FensaVel.UI.LoopItemObject activity, FensaVel.UI.LoopItemData itemData)
        {
            // The payload must be the type RefreshActivity created; any other type makes
            // sevenDayItem null.
            var sevenDayItem = itemData as SingleSevenDayItemUI.SevenDayActivityItemData;

            var UIObj = activity.widget.GetComponent<WeeklyActivityItemUI>();
            UIObj.SetThisActivity(sevenDayItem.thisActivity);

        }


    }
}
