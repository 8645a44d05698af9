// First-commit code opens this popup (ArenaPageUI's btn_record, through PvpManager on the "getPvpRecord" reply) and no
// file held it: the arena fights PvpManager keeps (PvpRecordList), one line each: the other hero, won or lost, and
// the rank after.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using LitJson;
using UnityEngine;

namespace IxdeZo.UI
{
    public class PvpRecordPopupUI : MMUIBaseWindow
    {
        GameObject grid;
        GameObject RecordItem;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            grid = MMUIHelper.FindDeepChild(gameObject, "grid").gameObject;
            RecordItem = MMUIHelper.FindDeepChild(gameObject, "RecordItem").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("PvpRecordPopup");
            };
        }

        /// <summary>
        /// A record holds "Name", "IsWin" and "Rank".
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            MMUIHelper.DestroyAllChildren(grid.transform);
            foreach (JsonData record in Singleton<PvpManager>.Instance.PvpRecordList)
            {
                GameObject item = Object.Instantiate(RecordItem);
                item.transform.parent = grid.transform;
                item.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(item, "label_name").text = record["Name"].ToString();
                MMUIHelper.FindDeepChild(item, "win").gameObject.SetActive((bool)record["IsWin"]);
                MMUIHelper.FindDeepChild(item, "lose").gameObject.SetActive(!(bool)record["IsWin"]);
                MMUIHelper.FindDeepChild<UILabel>(item, "label_rank").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_237", record["Rank"].ToString());
            }
            grid.GetComponent<UIGrid>().Reposition();
        }
    }
}
