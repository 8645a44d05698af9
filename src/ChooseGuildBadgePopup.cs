/*
 * Shows a popup with a grid of eight guild badge icons. Clicking one broadcasts that icon's sprite
 * name on the "Data" message channel and closes the window. OnInitialize builds the grid and wires
 * every click handler once. It relies on LoadContent having already found itemParent and closeBtn.
 * The listener that Register adds is removed again in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxdeZo;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using IxdeZo.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;


public class ChooseGuildBadgePopup :MMUIBaseWindow
{
    /// <summary>
    /// Prefab cloned once per badge. Its root must carry a UISprite, a ChooseGuildIconButton and a
    /// collider so UIEventListener can receive clicks.
    /// </summary>
    public GameObject iconPrefeb;
    private GameObject scrollView;
    private GameObject itemParent;
    private GameObject closeBtn;
    /// <summary>
    /// Holds the eight spawned badge objects. It is cleared before the grid is rebuilt so entries
    /// from an earlier build are not kept.
    /// </summary>
    private List<GameObject> iconList = new List<GameObject>();
    public override void OnInitialize()
    {
        base.OnInitialize();
        Register("Data");
        iconList.Clear();
        for (int i = 0; i < 8;i++)
        {
            GameObject go = GameObject.Instantiate(iconPrefeb);
            go.transform.parent = itemParent.transform;
            go.transform.localScale = new Vector3(1,1,1);
            // Lays the badges out in 4 columns and 2 rows, 121 apart horizontally and 147
            // vertically. For example, i = 5 gives x = -190 + 121 × 1 = -69 and y = 79 - 147 × 1 =
            // -68.
            go.transform.localPosition = new Vector3(-190+121*(i%4) ,79-147*(i/4),0);
            // Badge IDs run from 1 to 8, which is the range InitIcon maps to sprite names.
            go.GetComponent<ChooseGuildIconButton>().InitIcon(i + 1);
            iconList.Add(go);
        }
        foreach(GameObject g in iconList)
        {
            UIEventListener.Get(g).onClick = ChooseAnIcon;
        }
        UIEventListener.Get(closeBtn).onClick   = OnCloseBtnClick; 
    }
    //打开界面
    public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
    {
        base.OnWindowOpen(hash, windowInfoData);
    }

    public override void OnDestroy()
    {
        // Detaches the handler that Register attached to "Data", so a destroyed window is no
        // longer called.
        MessageManager.Instance.RemoveListener(EventHandler, "Data");
        base.OnDestroy();
    }
    //加载UI
    public override void LoadContent()
    {
        scrollView       = MMUIHelper.FindDeepChild(gameObject, "Scroll View").gameObject;
        itemParent = MMUIHelper.FindDeepChild(gameObject, "itemParent").gameObject;
        closeBtn = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
    }
    #region NetEvtRegion
    //注册相关的网路监听协议
    public void Register(string type)
    {
        MessageManager.Instance.AddListener(EventHandler, type);
    }

    public void Obsolete()
    {

    }
    //网络监听协议
    public void EventHandler(string key, Hashtable hash)
    {
        if (this.gameObject.activeSelf)
        {

        }
    }
    #endregion

    #region UIEvent

    private void ChooseAnIcon(GameObject button)
    {
        // The broadcast value is read from the clicked object's own UISprite. Whatever sprite
        // InitIcon assigned is therefore what "Data" listeners receive.
        MessageManager.Instance.CastEvent("Data", 1, button.GetComponent<UISprite>().spriteName, "ChooseAnGuildIcon");
        MMUIManager.Instance.CloseWindow("ChooseGuildBadgePopup");

    }

    private void OnCloseBtnClick(GameObject button)
    {
        MMUIManager.Instance.CloseWindow("ChooseGuildBadgePopup");
    }

    #endregion
}
