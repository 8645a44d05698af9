// First-commit code opens this popup (RewardHelper.ShowStageChest, when FightWindow's geniusChestBtn opens the first stage
// chest the hero holds, with "StageChest") and no file held it: the chest's rewards, a label each; btn_get takes them
// (EDStageChestManager.UseStageChest).
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class GeniusChestPopupUI : MMUIBaseWindow
    {
        [SerializeField]
        GameObject rewardItem;
        Transform rewardGrid;
        GameObject btn_get;

        EDStageChestInfo chest;

        public override void LoadContent()
        {
            base.LoadContent();
            rewardGrid = MMUIHelper.FindDeepChild(gameObject, "rewardGrid");
            btn_get = MMUIHelper.FindDeepChild(gameObject, "btn_get").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_get).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("GeniusChestPopup");
                Singleton<EDStageChestManager>.Instance.UseStageChest(chest);
            };
        }

        /// <summary>
        /// "StageChest" is the chest to open.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            chest = hash["StageChest"] as EDStageChestInfo;
            MMUIHelper.DestroyAllChildren(rewardGrid);
            for (int i = 0; i < chest.RewardList.Count; i++)
            {
                GameObject item = RewardHelper.AddPrefab(rewardGrid, Instantiate(rewardItem), Vector3.one, new Vector3(0, -40 * i, 0));
                item.GetComponent<UILabel>().text = chest.RewardList[i].ToString();
            }
        }
    }
}
