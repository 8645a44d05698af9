/*
 * Runs the boss-kill turntable page. RefreshUI rebuilds the reward slots from
 * TurnPlateManager.BossKillTurnPlate and shows the remaining draws and bosses killed. GetReward
 * makes a draw and starts the turntable animation. While the wheel spins, isDrawing and the block
 * object keep a second draw from starting, and OnEnable clears both each time the page is shown. A
 * "GetPlateReward" message on the "Data" channel refreshes the page while it is active.
 */
using FensaVel;
using FensaVel.UI;
using UnityEngine;
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;
using XLua;

[LuaCallCSharp(XLua.GenFlag.No)]
public class PlatePageUI : BaseSecondPage
{
    #region private fields
    private GameObject btn_go;
    private GameObject plate;
    private UILabel label_times;
    private UILabel label_boss;
    private GameObject block;
    #endregion
    #region private fields
    /// <summary>
    /// Reward slots in wheel order. AllRewardInfo entry i goes into rewards[i], and a drawn reward
    /// with Id n marks rewards[n - 1].
    /// </summary>
    [SerializeField]
    private GameObject[] rewards;
    /// <summary>
    /// Templates cloned by GenerateReward, chosen by reward type.
    /// </summary>
    [SerializeField]
    private GameObject common;
    [SerializeField]
    private GameObject item;
    [SerializeField]
    private GameObject genius;
    /// <summary>
    /// Template cloned as the marker placed on the drawn slot.
    /// </summary>
    [SerializeField]
    private GameObject tips;
    /// <summary>
    /// The marker from the last draw. It is destroyed before the next draw or refresh, so only one
    /// exists at a time.
    /// </summary>
    private GameObject tipsObject;
    private bool isDrawing = false;
    #endregion

    public void Register(string type)
    {
        Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
    }
    public void EventHandler(string key, Hashtable hash)
    {
        if (key == "GetPlateReward" && gameObject.activeSelf)
        {
            RefreshUI();
        }
    }

    void Awake()
    {
        LoadContent();
        Register("Data");
        UIEventListener.Get(btn_go).onClick = GetReward;
        ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_475");
    }

    void OnDestroy()
    {
        Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
    }

	void OnEnable(){
		isDrawing = false;
		block.SetActive (false);
	}

    public void LoadContent()
    {
        btn_go = MMUIHelper.FindDeepChild(this.gameObject, "btn_go").gameObject;
        plate = MMUIHelper.FindDeepChild(this.gameObject, "plate").gameObject;
        label_times = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_times");
        label_boss = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_boss");
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
        block = MMUIHelper.FindDeepChild(this.gameObject, "block").gameObject;
    }

    public override void RefreshUI()
    {
        if (tipsObject != null)
        {
            Destroy(tipsObject);
        }
        RefreshReward();
        label_times.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_35", "[FFF088FF]" + Singleton<TurnPlateManager>.Instance.BossKillTurnPlate.CurAvailableTimes.ToString() + "[-]");
        // The kill count is shown out of a fixed 10.
        label_boss.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_36", "[FFF088FF](" + Singleton<TurnPlateManager>.Instance.BossKillTurnPlate.BossKilledNum.ToString() + "/10)[-]");
    }

    public void RefreshReward()
    {
        // Every slot is emptied first so repeated refreshes don't stack reward icons.
        foreach (GameObject rewardObj in rewards)
        {
            MMUIHelper.DestroyAllChildren(rewardObj.transform);
        }
        for (int i = 0; i < Singleton<TurnPlateManager>.Instance.BossKillTurnPlate.AllRewardInfo.Count; i++)
        {
            CommonRewardData rewardData = Singleton<TurnPlateManager>.Instance.BossKillTurnPlate.AllRewardInfo[i].Reward;
            GameObject rewardItem = GenerateReward(rewardData);
            // Types GenerateReward doesn't handle get no icon, but the slot still gets a click
            // handler below.
            if (rewardItem != null)
            {
                rewardItem.transform.parent = rewards[i].transform;
                rewardItem.transform.localScale = Vector3.one;
                rewardItem.transform.localPosition = Vector3.zero;
                rewardItem.transform.localEulerAngles = Vector3.zero;
            }
            // rewardData is declared inside the loop, so each slot's handler keeps its own reward.
            UIEventListener.Get(rewards[i]).onClick = (GameObject btn) =>
            {
                RewardHelper.ShowCommonRewardTips(rewardData);
            };
        }
    }

    public void GetReward(GameObject btn)
    {
        // With no draws left a message is shown; a draw already in progress is ignored without a
        // message.
        if (Singleton<TurnPlateManager>.Instance.BossKillTurnPlate.CurAvailableTimes <= 0)
        {
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_465"));
            return;
        }
        if (isDrawing)
        {
            return;
        }
        if (tipsObject != null)
        {
            Destroy(tipsObject);
        }
        isDrawing = true;
        PlateRewardInfo plateReward = Singleton<TurnPlateManager>.Instance.BossKillTurnPlate.GetPlateReward();


        GameObject dropItem = (GameObject)GameObject.Instantiate(tips);
        // Ids are 1-based, so Id 1 places the marker on rewards[0].
        dropItem.transform.parent = rewards[plateReward.Id - 1].transform;
        dropItem.transform.localScale = new Vector3(2f, 2f, 2f);
        dropItem.transform.localEulerAngles = Vector3.zero;
        dropItem.transform.localPosition = new Vector3(5f, -35f, 0f);
        dropItem.gameObject.SetActive(false);
        dropItem.name = "tips";
        tipsObject = dropItem;
        block.gameObject.SetActive(true);
        // Passed to SceneTurntable.ClickUIButton. It shows the reward popup, lifts the block and
        // allows the next draw.
        Action callback = () =>
        {
            RewardHelper.ShowCommonRewardPopup(plateReward.Reward);
            block.SetActive(false);
            this.isDrawing = false;
        };
        plate.GetComponent<SceneTurntable>().ClickUIButton(plateReward, callback);
        // Lifts the block after 6 seconds even if the callback hasn't run. isDrawing stays set
        // until the callback runs, so further clicks are still ignored.
        TimeHelper.StartDelayAction(() =>
        {
            block.SetActive(false);
        }, 6f);
    }
    /// <summary>
    /// Gold, Diamond and Honour use the common template, Item uses the item template, and
    /// GeniusFrag and Genius use the genius template. Any other type returns null.
    /// </summary>
    public GameObject GenerateReward(CommonRewardData reward)
    {
        switch (reward.RewardType)
        {
            case CommonRewardType.Gold:
            case CommonRewardType.Diamond:
            case CommonRewardType.Honour:
                GameObject commonRewardItem = (GameObject)GameObject.Instantiate(common);
                commonRewardItem.GetComponent<CommonRewardItemUI>().SetThisRewardInfo(reward);
                return commonRewardItem;
            case CommonRewardType.Item:
                GameObject itemRewardItem = (GameObject)GameObject.Instantiate(item);
                itemRewardItem.GetComponent<RewardItemUI>().SetThisRewardInfo(reward);
                return itemRewardItem;
            case CommonRewardType.GeniusFrag:
            case CommonRewardType.Genius:
                GameObject geniusRewardItem = (GameObject)GameObject.Instantiate(genius);
                geniusRewardItem.GetComponent<RewardGeniusItemUI>().SetThisRewardInfo(reward);
                return geniusRewardItem;
        }
        return null;
    }
}
