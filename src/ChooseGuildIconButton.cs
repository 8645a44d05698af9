/*
 * Sets the sprite shown on one guild badge button from a numeric ID. Awake caches the object's
 * UISprite, so InitIcon only works after Awake has run on the object.
 */
using UnityEngine;
using System.Collections;
using IxdeZo;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using IxdeZo.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class ChooseGuildIconButton:MonoBehaviour
{
    /// <summary>
    /// Cached in Awake. InitIcon writes to it, so it must be non-null by then.
    /// </summary>
    UISprite thisicon;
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

    private void Awake()
    {
        thisicon = gameObject.GetComponent<UISprite>();
    }
    public void InitIcon(int ID)
    {
        // Only IDs 1 to 8 are handled. Any other value leaves the sprite name unchanged.
        switch(ID)
        {
            case 1:
                thisicon.spriteName = "5.8_tb_1";
                break;
            case 2:
                thisicon.spriteName = "5.8_tb_2";
                break;
            case 3:
                thisicon.spriteName = "5.8_tb_3";
                break;
            case 4:
                thisicon.spriteName = "5.8_tb_4";
                break;
            case 5:
                thisicon.spriteName = "5.8_tb_5";
                break;
            case 6:
                thisicon.spriteName = "5.8_tb_6";
                break;
            case 7:
                thisicon.spriteName = "5.8_tb_7";
                break;
            case 8:
                thisicon.spriteName = "5.8_tb_8";
                break;
        }
    }
}
