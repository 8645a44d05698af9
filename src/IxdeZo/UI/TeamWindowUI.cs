/*
 * Area selection window. It lays out SecretChooseItemUI tiles for the areas in SecretStageManager,
 * split across two pages by area ID, and wires the back, team, intro, reset and page buttons.
 * OnWindowOpen always starts at page 1. RefreshUI rebuilds every tile from scratch on each page
 * turn, reset event or opening. The window listens on the "Data" message type from OnInitialize
 * until OnDestroy and redraws on "ResetSecret" while active.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using System.Collections.Generic;
using IxdeZo.Data;

namespace IxdeZo.UI
{

    public class TeamWindowUI : FensaVel.UI.MMUIBaseWindow
    {
        Transform SecretItemList;

        GameObject btn_back;

        GameObject btn_Team;

        GameObject btn_intro;

        GameObject btn_reset;

        GameObject btn_right;

        GameObject btn_left;

        /// <summary>
        /// The value 1 shows areas with ID up to 9; any other value shows IDs above 9.
        /// </summary>
        int PageId;

        [SerializeField]
        GameObject[] SpineArray;

        /// <summary>
        /// Tile prefab. It needs a SecretChooseItemUI component, which RefreshUI calls on every
        /// copy.
        /// </summary>
        public GameObject secretAreaChooseItem;

        public void Register(string type)
        {
            MessageManager.Instance.AddListener(EventHandler, type);

        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, System.Collections.Hashtable hash)
        {
            switch (key)
            {
                case "ResetSecret":
                    if (this.gameObject.activeSelf)
                    {
                        RefreshUI();
                    }
                    break;
            }
        }
        public override void OnInitialize()
        {
            base.OnInitialize();

            UIEventListener.Get(btn_back).onClick = ClosePage;
            // This handler only calls SecretStageManager and does not redraw. The window redraws
            // when a "ResetSecret" event reaches EventHandler.
            UIEventListener.Get(btn_reset).onClick =(GameObject go) =>
            {
                SecretStageManager.Instance.ResetSecretData();
            };
            UIEventListener.Get(btn_Team).onClick = (GameObject go) =>
            {
                MMUIManager.Instance.OpenWindow("TeamPlayerPopup");
            };
            // Paging clamps at 1 on the left. RefreshUI hides the left button on page 1 and the
            // right button on any other page, so two pages can be reached.
            UIEventListener.Get(btn_left).onClick = (GameObject go) =>
            {
                PageId--;
                if (PageId < 1)
                {
                    PageId = 1;
                }
                RefreshUI();
            };
            UIEventListener.Get(btn_right).onClick = (GameObject go) =>
            {
                PageId++;
                if (PageId < 1)
                {
                    PageId = 1;
                }
                RefreshUI();
            };
            Register("Data");
            UIEventListener.Get(btn_intro).onClick = OpenIntro;
        }


        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void LoadContent()
        {
            SecretItemList = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "SecretItemList");
            btn_back = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "btn_back").gameObject;
            btn_Team = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "btn_Team").gameObject;
            btn_intro = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "btn_intro").gameObject;
            btn_reset = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "btn_reset").gameObject;

            btn_right = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "btn_right").gameObject;
            btn_left = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "btn_left").gameObject;

        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            PageId = 1; 
            RefreshUI();
        }

        public void RefreshUI()
        {
            // Exactly one of the intro and reset buttons is shown, picked by IsResetAvailable.
            btn_intro.SetActive(!SecretStageManager.Instance.IsResetAvailable);
            btn_reset.SetActive(SecretStageManager.Instance.IsResetAvailable);


            // Old tiles are destroyed first so repeated refreshes do not pile up copies.
            MMUIHelper.DestroyAllChildren(SecretItemList);
            List<TeamSecretInfo> codeList = new List<TeamSecretInfo>();
            if (PageId == 1)
            {
                codeList = SecretStageManager.Instance.AllSecretInfoList.FindAll(t => t.ID <= 9);
                btn_left.SetActive(false);
                btn_right.SetActive(true);
            }
            else
            {
                btn_left.SetActive(true);
                btn_right.SetActive(false);
                codeList = SecretStageManager.Instance.AllSecretInfoList.FindAll(t => t.ID > 9);

            }

            for (int i = 0; i < codeList.Count; i++)
            {
                GameObject item = Object.Instantiate(secretAreaChooseItem);
                // The parent is set before scale and position, so both apply in SecretItemList's
                // local space.
                item.transform.parent = SecretItemList;
                item.transform.localScale = Vector3.one;
                // Tiles form three columns 234 apart and rows 258 apart. For example, i = 4 lands
                // in column 1, row 1, at (0, −1).
                item.transform.localPosition = new Vector3(-234f + 234f *(i% 3), 257f - 258f * (i / 3), 0);

                item.GetComponent<SecretChooseItemUI>().SetThisInfo(codeList[i]);
            }
        }

        public void ClosePage(GameObject btn)
        {
            // The castle window opens before this one closes.
            MMUIManager.Instance.OpenWindow("CastleWindow");
            MMUIManager.Instance.CloseWindow("TeamWindow");
        }


        public void OpenIntro(GameObject btn)
        {
            string title = LocalizationHelper.FormatString("LOCAL_TEXT_CS_668");
            string content = LocalizationHelper.FormatString("LOCAL_TEXT_CS_669");
            MessageHelper.ShowNormalText(content, title);
        }
    }

}
