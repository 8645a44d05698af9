/*
 * Shows one seven-day task row in a looping scroll list, bound to a BaseTaskInfo through
 * SetThisActivity, which stores the task and redraws the row. Diamond-purchase tasks show a buy
 * button with a price and finish the task directly on click. Every other task type shows progress
 * and the go, claim or finished controls. Claiming sends the stored task to
 * HappySevenDayManager.ReceiveTask. Awake must run before binding, because it caches the child
 * widgets that RefreshUI writes to.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.UI;
using IxdeZo.Data;

public class SingleSevenDayItemUI : MonoBehaviour 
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
    private GameObject btn_buy;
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
        btn_buy = MMUIHelper.FindDeepChild(gameObject, "btn_buy").gameObject;
        // The price label is searched under btn_buy, not under the row root.
        label_price = MMUIHelper.FindDeepChild<UILabel>(btn_buy, "label_price");
        rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(gameObject, "rewardPanel");
    }

    private void Awake()
    {
        LoadContent();
        UIEventListener.Get(btn_get).onClick = GetReward;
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

        // For purchase tasks, go and claim are hidden. The buy button shows until IsReceived is
        // true, and then the finished marker replaces it.
        if (thisActivity.TaskTypeKey == TaskType.PurchaseDiamond)
        {
            btn_go.SetActive(false);
            btn_get.SetActive(false);
            // The as cast expects every PurchaseDiamond task to be a SevenDayDiamondActivityInfo.
            // Any other type leaves hasselectactivity null before the Price read.
            SevenDayDiamondActivityInfo hasselectactivity = thisActivity as SevenDayDiamondActivityInfo;
            label_price.text = hasselectactivity.Price.ToString();

            RewardHelper.AddButtonEvent(btn_buy);
            // The click handler is reassigned on each refresh, so it always targets the task bound
            // most recently to this reused row.
            UIEventListener.Get(btn_buy).onClick = 
                (GameObject go) => 
                    {
                        hasselectactivity.FinishTask();
                    };
            btn_finish.SetActive(hasselectactivity.IsReceived);
            btn_buy.SetActive(!(hasselectactivity.IsReceived));
        }
        else
            {
                btn_buy.SetActive(false);
            //进度会按照类型变化，所以这里需要从类型取得那个变量
            label_process.text = MMUIHelper.BuildString(thisActivity.CurrentValue, "/", thisActivity.TargetValue);
            //竞技场
            if (thisActivity.TaskTypeKey == TaskType.PvpRank)
            {
                // For PvpRank tasks, the current value alone replaces the current/target text
                // written just above.
                label_process.text = thisActivity.CurrentValue.ToString();
            }
            // IsReceived takes precedence. Otherwise IsCompleted chooses claim, and an incomplete
            // task shows go.
            if (thisActivity.IsReceived)
            {
                btn_finish.gameObject.SetActive(true);
                btn_go.SetActive(false);
                btn_get.SetActive(false);
                btn_buy.SetActive(false);
            }
            else
            {
                bool isComplete = thisActivity.IsCompleted;
                btn_go.SetActive(!isComplete);
                btn_get.SetActive(isComplete);
                btn_finish.SetActive(false);

            }
        }

    }

    //领取
    public void GetReward(GameObject btn)
    {
        Singleton<HappySevenDayManager>.Instance.ReceiveTask(thisActivity);
    }
}
