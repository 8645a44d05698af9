// First-commit code opens this popup (RewardHelper.ShowPetDrawingPopUp, after a pet draw, with "RewardList", "Retry",
// and "CallBack" or "RewardType") and no file held it: what was drawn, a label each; btn_retry draws again (the "Retry"
// action), btn_close closes and runs the "CallBack".
using System;
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The hash passes its actions in, and this window holds them until the next open, so one popup
    /// instance serves each draw in turn.
    /// </summary>
    public class PetDrawingRewardPopupUI : MMUIBaseWindow
    {
        [SerializeField]
        GameObject rewardItem;
        Transform rewardGrid;
        GameObject btn_retry;
        GameObject btn_close;
        /// <summary>
        /// Both actions are overwritten on every open, so a previous draw's actions are not kept.
        /// </summary>
        Action retry;
        Action callBack;

        public override void LoadContent()
        {
            base.LoadContent();
            rewardGrid = MMUIHelper.FindDeepChild(gameObject, "rewardGrid");
            btn_retry = MMUIHelper.FindDeepChild(gameObject, "btn_retry").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_retry).onClick = (GameObject button) =>
            {
                // The window closes before the action runs, so an action that draws again can
                // reopen this popup.
                MMUIManager.Instance.CloseWindow("PetDrawingRewardPopup");
                if (retry != null)
                    retry();
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("PetDrawingRewardPopup");
                if (callBack != null)
                    callBack();
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // A missing key or a value that is not an Action gives null, which also hides
            // btn_retry on the next line.
            retry = hash.ContainsKey("Retry") ? hash["Retry"] as Action : null;
            callBack = hash.ContainsKey("CallBack") ? hash["CallBack"] as Action : null;
            btn_retry.SetActive(retry != null);
            MMUIHelper.DestroyAllChildren(rewardGrid);
            // The hash must hold "RewardList": a null hash fails at ContainsKey above, and a
            // missing list makes Count throw.
            List<CommonRewardData> rewardList = hash["RewardList"] as List<CommonRewardData>;
            for (int i = 0; i < rewardList.Count; i++)
            {
                // Rows go downward 40 units apart, so the third reward (i = 2) is placed at y =
                // -80.
                GameObject item = RewardHelper.AddPrefab(rewardGrid, Instantiate(rewardItem), Vector3.one, new Vector3(0, -40 * i, 0));
                // Each row fills format LOCAL_TEXT_CS_333 with the amount and then the reward's
                // name.
                item.GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_333", rewardList[i].Value.ToString(), RewardIconHelper.GetRewardName(rewardList[i]));
            }
        }
    }
}
