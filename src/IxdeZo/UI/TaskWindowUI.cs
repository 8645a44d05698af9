// No file held a window for the daily tasks and achievements, and nothing in the code opens one by name (JumpHelper.JumpTo
// opens any window of the table by its key, here "TaskWindow", added to the table). It hosts the first-commit task items
// and page left without a host: a DailyTaskItem row per daily task (EDTaskManager.CurrentDailyTaskInfo), the liveness
// they gathered, and AchieveTaskPageUI with its AchieveTaskItem rows; the rows' btn_Get claim (EDTaskManager.ReceiveTask)
// and btn_go jump (JumpHelper.JumpTo).
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class TaskWindowUI : MMUIBaseWindow
    {
        LoopScrollView dailyPanel;
        AchieveTaskPageUI achievePage;
        UILabel label_liveness;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            dailyPanel = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "dailyPanel");
            achievePage = MMUIHelper.FindDeepChild<AchieveTaskPageUI>(gameObject, "achievePage");
            label_liveness = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_liveness");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("TaskWindow");
            };
        }

        public override void InitEventListener()
        {
            MessageManager.Instance.AddListener(EventHandler, "Data");
        }

        public override void RemoveEventListener()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        /// <summary>
        /// EDTaskManager counts a "Data" event before this window hears it, so the rows show the new progress.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (gameObject.activeSelf)
            {
                RefreshUI();
            }
        }

        public override void RefreshUI()
        {
            List<LoopItemData> items = new List<LoopItemData>();
            foreach (DailyTaskInfo task in EDTaskManager.Instance.CurrentDailyTaskInfo)
            {
                items.Add(new DailyTaskItem.TaskItemData(task));
            }
            dailyPanel.CommonInitOrReset(items, (LoopItemObject item, LoopItemData data) =>
            {
                item.widget.GetComponent<DailyTaskItem>().SetThisDailyTaskInfo((data as DailyTaskItem.TaskItemData).DailyTaskData);
            });
            label_liveness.text = LocalizationHelper.FormatString("LOCAL_TASK_LIVENESS", EDTaskManager.Instance.TotalLiveness);
            achievePage.RefreshUI();
        }
    }
}
