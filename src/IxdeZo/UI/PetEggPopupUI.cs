// First-commit code opens this popup (RewardHelper.ShowPetChest, when FightWindow opens a pet egg or gift, with
// "RewardList" and "Type": "PetEgg" or "PetGift") and no file held it: what came out, a label each, and btn_close.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class PetEggPopupUI : MMUIBaseWindow
    {
        [SerializeField]
        GameObject rewardItem;
        Transform rewardGrid;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            rewardGrid = MMUIHelper.FindDeepChild(gameObject, "rewardGrid");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("PetEggPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            MMUIHelper.DestroyAllChildren(rewardGrid);
            List<CommonRewardData> rewardList = hash["RewardList"] as List<CommonRewardData>;
            for (int i = 0; i < rewardList.Count; i++)
            {
                GameObject item = RewardHelper.AddPrefab(rewardGrid, Instantiate(rewardItem), Vector3.one, new Vector3(0, -40 * i, 0));
                item.GetComponent<UILabel>().text = rewardList[i].ToString();
            }
        }
    }
}
