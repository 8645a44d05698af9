// First-commit code opens this popup (PetBookItemUI for a pet not yet owned, DetailLevelUpPage when fragments are short
// for the next star, both with "PetInfo") and no file held it: the pet's name, description and fragments, and where the
// pet comes from (a PetTipsItemUI per source, whose btn_go leads there).
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class PetDetailPopupUI : MMUIBaseWindow
    {
        [SerializeField]
        GameObject tips;
        UILabel label_petName;
        UILabel label_des;
        UILabel label_frag;
        Transform tipsPanel;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_petName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_petName");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            label_frag = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_frag");
            tipsPanel = MMUIHelper.FindDeepChild(gameObject, "tipsPanel");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("PetDetailPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            PetInfo pet = hash["PetInfo"] as PetInfo;
            label_petName.text = pet.LocalName;
            label_des.text = pet.LocalDes;
            label_frag.text = string.Format("{0}/{1}", PetManager.Instance.PetFragDic[pet].ToString(), pet.NextStarUnlockNum.ToString());
            MMUIHelper.DestroyAllChildren(tipsPanel);
            for (int i = 0; i < pet.PetComeFrom.Count; i++)
            {
                GameObject source = RewardHelper.AddPrefab(tipsPanel, Instantiate(tips), Vector3.one, new Vector3(0, -80 * i, 0));
                source.GetComponent<PetTipsItemUI>().SetThisPetSource(pet.PetComeFrom[i]);
            }
        }
    }
}
