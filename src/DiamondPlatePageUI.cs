/*
 * Drives a paid prize-plate page: it places reward icons in fixed slots, shows turn counts and
 * cost, and runs one draw at a time. Awake caches the child objects and sends the go button
 * through a server status check into GetReward. GetReward gets the result from the plate data,
 * marks the winning slot, and hands the result to the turntable animation. The animation's
 * callback shows the reward popup, and RefreshUI runs only after that popup closes. The
 * _delayRefresh and isDrawing flags and the block object stop refreshes and repeated clicks while
 * a spin runs.
 */
using System;
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;
using UnityEngine;
using XLua;
using IxdeZo;

[LuaCallCSharp(GenFlag = GenFlag.No)]
public class DiamondPlatePageUI : BaseSecondPage {

    private GameObject btn_go;
    private GameObject plate;

    private UILabel label_times;
    private UILabel label_boss;
    private UILabel label_price;
    
    private GameObject block;
    [SerializeField]
    private GameObject[] rewards;
    [SerializeField]
    private GameObject diamondActivity;
    [SerializeField]
    private GameObject common;
    [SerializeField]
    private GameObject item;
    [SerializeField]
    private GameObject genius;
    [SerializeField]
    private GameObject tips;

    /// <summary>
    /// Marker that GetReward places over the winning slot. GetReward destroys the old one before
    /// making a new one, and RefreshUI destroys it too, so at most one exists at a time.
    /// </summary>
    GameObject tipsObject;
    
    // Use this for initialization
    void Awake()
    {
        // The lookups must run before the click handler is attached, because btn_go is filled
        // here.
        LoadContent();
        
        UIEventListener.Get(btn_go).onClick = delegate(GameObject btn) {
            // GetReward is passed as a callback rather than called directly, so the draw starts
            // only by way of the status check.
            ServerManager.Instance.CheckServerStatus(GetReward);
        };

        ActivityTips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_464");
    }

    void OnEnable()
    {
        // Both flags are reset here so that a page disabled mid-spin does not go on blocking
        // RefreshUI and new draws when it is shown again.
        _delayRefresh = false;
        isDrawing = false;
        block.SetActive(false);
    }
    public void LoadContent() {
        btn_go = MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
        label_price = MMUIHelper.FindDeepChild<UILabel>(btn_go, "label_price");
        plate = MMUIHelper.FindDeepChild(gameObject, "plate").gameObject;
        label_times = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_times");
        label_boss = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_boss");
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");
        block = MMUIHelper.FindDeepChild(gameObject, "block").gameObject;
    }
    /// <summary>
    /// While this is true, RefreshUI returns at once. A draw sets it, and the reward popup's close
    /// callback clears it, so the labels don't update before the result is shown.
    /// </summary>
    private bool _delayRefresh = false;
    private bool isDrawing = false;
    public override void RefreshUI()
    {
        if (_delayRefresh) return;

        PriviDiamondTurnPlate platedata = TurnPlateManager.Instance.PriviDiamondTurnPlate;

        // Removes the previous draw's slot marker before the slots are rebuilt.
        if(tipsObject != null)
        {
            UnityEngine.Object.Destroy(tipsObject);
        }

        RefreshReward();

        label_times.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_14", "[FFF088FF]" + platedata.TurnedTimes.ToString() + "[-]", platedata.GetMaxTurnTimes().ToString());
        // There are three states: turns are left; no turns are left and the next privilege, as an
        // int, is above 7; otherwise the label names the next privilege level inside an NGUI color
        // tag.
        if(platedata.LeftTurnTimes > 0)
        {
            label_boss.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_15");
        }else if(platedata.LeftTurnTimes <= 0 && (int)platedata.NextAvailablePrivilege > 7)
        {
            label_boss.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_16");
        }
        else
        {
            label_boss.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_17", "[FFF088FF]VIP" + platedata.NextAvailablePrivilege.ToString() + "[-]");
        }
    }

    public void RefreshReward()
    {
        var platedata = TurnPlateManager.Instance.PriviDiamondTurnPlate;
        foreach (GameObject reward in rewards)
        {
            // Every slot is emptied first so that repeated refreshes don't stack icons.
            MMUIHelper.DestroyAllChildren(reward.transform);
        }
        List<PlateRewardInfo> infolist = platedata.CurrentRewardInfoList;
        // Slot i takes info i, so the info list must not be longer than rewards. The tip click is
        // bound even when GenerateReward returns null.
        for (int i = 0; i < infolist.Count; i++)
        {
            CommonRewardData data = infolist[i].Reward;
            GameObject go = GenerateReward(data);
            if (go != null)
            {
                go.transform.parent = rewards[i].transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
            }

            // Each closure captures this per-iteration copy, so each slot shows its own reward
            // tip.
            CommonRewardData thisReward = data;
            UIEventListener.Get(rewards[i]).onClick = delegate(GameObject btn) {
                RewardHelper.ShowCommonRewardTips(thisReward);
            };
        }
        label_price.text = platedata.CurrentCost.ToString();
    }
    /// <summary>
    /// 抽奖函数
    /// </summary>
    public void GetReward() {
        var platedata = TurnPlateManager.Instance.PriviDiamondTurnPlate;
        // The checks run in this order: with no turns left, a message shows even during a spin;
        // isDrawing then drops repeated clicks; the diamond balance is checked only after both.
        if (platedata.LeftTurnTimes <= 0)
        {
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_465"));
            return;
        }
        if (isDrawing) return;

        if (User.Me.CurHero.Diamond >= platedata.CurrentCost)
        {
            isDrawing = true;
            if (tipsObject != null)
            {
                GameObject.Destroy(tipsObject);
            }
            // The result is fixed here, before the turntable is asked to animate toward it.
            PlateRewardInfo rewardinfo = platedata.GetPlateReward();
            _delayRefresh = true;
            ///显示格子tips
            GameObject go = (GameObject)GameObject.Instantiate(tips);
            // Id is 1-based, so Id 1 puts the marker under rewards[0]. The marker is created
            // inactive.
            go.transform.parent = rewards[rewardinfo.Id - 1].transform;
            go.transform.localScale = new Vector3(2, 2, 2);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localPosition = new Vector3(5, -35f, 0);
            go.gameObject.SetActive(false);
            go.name = "tips";
            tipsObject = go;

            block.gameObject.SetActive(true);
            // The turntable runs this when its spin ends. The popup's close callback clears
            // _delayRefresh and refreshes, while block and isDrawing are released right after the
            // popup is requested.
            System.Action action = ()=>
            {
                RewardHelper.ShowCommonRewardPopup(new List<CommonRewardData> { rewardinfo.Reward }, () =>
                {
                    _delayRefresh = false;
                    RefreshUI();
                });
                block.SetActive(false);
                isDrawing = false;
            };
            plate.GetComponent<SceneTurntable>().ClickUIButton(rewardinfo, action);
            // This fallback hides block after 6 seconds even if the spin callback never runs. It
            // does not reset isDrawing.
            TimeHelper.StartDelayAction(() =>
            {
                block.SetActive(false);
            }, 6f);
        }
        else
        {
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_437"));
        }
    }
    /// <summary>
    /// Builds the icon prefab for one reward type; any type not listed returns null, and
    /// RefreshReward then skips placing it.
    /// </summary>
    public GameObject GenerateReward(CommonRewardData reward)
    {
        switch (reward.RewardType)
        {
            case CommonRewardType.Diamond:
                GameObject diamondgo = (GameObject)GameObject.Instantiate(diamondActivity);
                diamondgo.GetComponent<DiamondActivityItemUI>().SetThisRewardInfo(reward);
                return diamondgo;
            case CommonRewardType.Gold:
            case CommonRewardType.Honour:
                GameObject commongo = (GameObject)GameObject.Instantiate(common);
                commongo.GetComponent<CommonRewardItemUI>().SetThisRewardInfo(reward);
                return commongo;
            case CommonRewardType.Item:
                GameObject itemgo = (GameObject)GameObject.Instantiate(item);
                itemgo.GetComponent<RewardItemUI>().SetThisRewardInfo(reward);
                return itemgo;
            case CommonRewardType.GeniusFrag:
            case CommonRewardType.Genius:
                GameObject geniusgo = (GameObject)GameObject.Instantiate(genius);
                geniusgo.GetComponent<RewardGeniusItemUI>().SetThisRewardInfo(reward);
                return geniusgo;
            default:
                return null;
        }
    }

    
}
