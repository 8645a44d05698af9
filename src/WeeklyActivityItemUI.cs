/*
 * Shows one weekly task row in a looping scroll list, bound to a BaseTaskInfo by SetThisActivity,
 * which stores the task and redraws the row. Awake caches the child widgets and wires two buttons.
 * Claim calls WeeklyActivityManager.ReceiveTask, and go jumps to the task's TaskJumpKey through
 * JumpHelper; both act on the task bound most recently.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.UI;
using IxdeZo.Data;

public class WeeklyActivityItemUI : MonoBehaviour 
{
    public class SevenDayActivityItemData : LoopItemData
    {
        public BaseTaskInfo thisActivity;
        public SevenDayActivityItemData(BaseTaskInfo activity)
        {
            thisActivity = activity;
        }
        
    }

    //显示文本数据
    private UILabel label_name;
    //领取按钮
    private GameObject btn_get;
    //前往按钮
    private GameObject btn_go;
    private UILabel label_price;
    //进度
    private UILabel label_process;
    //完成按钮
    private GameObject btn_finish;
    //奖励面板
    private RewardPanelHelper rewardPanel;
    private BaseTaskInfo thisActivity;

    private void LoadContent()
    {
        label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
        btn_get = MMUIHelper.FindDeepChild(gameObject, "btn_get").gameObject;
        btn_go = MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
        label_process = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_process");
        btn_finish = MMUIHelper.FindDeepChild(gameObject, "btn_finish").gameObject;
        rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(gameObject, "rewardPanel");
    }

    private void Awake()
    {
        LoadContent();
        UIEventListener.Get(btn_get).onClick = GetReward;
        UIEventListener.Get(btn_go).onClick = GoJump;
    }
    /// <summary>
    /// Reads thisActivity, so SetThisActivity must have been called before the go button can be
    /// clicked.
    /// </summary>
    private void GoJump(GameObject btn)
    {
        JumpHelper.JumpTo(thisActivity.TaskJumpKey);
    }
    public void SetThisActivity(BaseTaskInfo activity)
    {
        thisActivity = activity;
        RefreshUI();
    }

    //刷新界面
    public void RefreshUI()
    {
        rewardPanel.SetCurrentReward(thisActivity.RewardList);
        label_name.text = thisActivity.LocalDescription;
        //进度会按照类型变化，所以这里需要从类型取得那个变量
        label_process.text = MMUIHelper.BuildString(thisActivity.CurrentValue, "/", thisActivity.TargetValue);
        //竞技场
        if (thisActivity.TaskTypeKey == TaskType.PvpRank)
        {
            // A current value of 3 with a target of 10 first reads 3/10, but PvpRank tasks
            // overwrite it with the current value alone.
            label_process.text = thisActivity.CurrentValue.ToString();
        }
        // Received tasks show only the finished marker. Otherwise IsCompleted chooses claim over
        // go, so exactly one of the three controls is visible.
        if (thisActivity.IsReceived)
        {
            btn_finish.gameObject.SetActive(true);
            btn_go.SetActive(false);
            btn_get.SetActive(false);
        }
        else
        {
            bool isComplete = thisActivity.IsCompleted;
            btn_go.SetActive(!isComplete);
            btn_get.SetActive(isComplete);
            btn_finish.SetActive(false);

        }
    }

    //领取
    public void GetReward(GameObject btn)
    {
        Singleton<WeeklyActivityManager>.Instance.ReceiveTask(thisActivity);
    }
}
