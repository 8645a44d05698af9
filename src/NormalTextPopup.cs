/*
 * Shows a text popup with an optional title and an optional go button, and sizes its two
 * backgrounds from the content label's height. A yesAction entry in the open hash shows the go
 * button and becomes the callback that ClosePage runs. The close button also calls ClosePage, so
 * either button runs that callback. A BlockGame entry hides the close button.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;

public class NormalTextPopup : MMUIBaseWindow
{
    //标题文本
    UILabel label_title;
    //关闭按钮
    GameObject btn_close;
    //内容文本
    UILabel label_content;
    //小面框
    GameObject contentBg;
    //准面框
    GameObject innerBg;
    //按钮前往
    GameObject btn_go;
    //回调委托
    System.Action CloseCallBack;

    public NormalTextPopup()
    {

    }

    public override void LoadContent()
    {
        label_title = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "label_title");
        btn_close = MMUIHelper.FindDeepChild(base.gameObject, "btn_close").gameObject;
        label_content = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "label_content");
        contentBg = MMUIHelper.FindDeepChild(base.gameObject, "contentBg").gameObject;
        innerBg = MMUIHelper.FindDeepChild(base.gameObject, "innerBg").gameObject;
        btn_go = MMUIHelper.FindDeepChild(base.gameObject, "btn_go").gameObject;
    }

    public override void OnInitialize()
    {
        base.OnInitialize();
        UIEventListener.Get(btn_close).onClick = ClosePage;
        UIEventListener.Get(btn_go).onClick = ClosePage;
    }

    public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
    {
        //初始化回调委托
        CloseCallBack = null;

        base.OnWindowOpen(hash, windowInfoData);

        // Content and Title are optional; a missing key leaves the text from the previous open.
        if (hash.Contains("Content"))
        {
            label_content.text = hash["Content"].ToString();
        }
        if (hash.Contains("Title"))
        {
            label_title.text = hash["Title"].ToString();
        }

        //如果当前字典中有需要去的按钮
        if (hash.Contains("yesAction"))
        {
            //小框的高度会随着文字的多少而改变 长框的高度 由小框的高度决定
            contentBg.GetComponent<UIWidget>().height = label_content.GetComponent<UIWidget>().height / 2 + 57;
            innerBg.GetComponent<UIWidget>().height = contentBg.GetComponent<UIWidget>().height + 108 + 32 + 25;

            // Moves innerBg up by half its height, 136 in that example, so its position follows
            // the new height.
            innerBg.transform.localPosition = new Vector3(0, innerBg.GetComponent<UIWidget>().height / 2 * 1, 0);

            //激活前去按钮 
            btn_go.gameObject.SetActive(true);
            CloseCallBack = hash["yesAction"] as System.Action;
        }
        else
        {
            contentBg.GetComponent<UIWidget>().height = label_content.GetComponent<UIWidget>().height / 2 + 57;
            // Without the go button the outer frame adds only 108, leaving out the extra 32 + 25
            // units.
            innerBg.GetComponent<UIWidget>().height = contentBg.GetComponent<UIWidget>().height + 108;

            innerBg.transform.localPosition = new Vector3(0, innerBg.GetComponent<UIWidget>().height / 2 * 1, 0);
            btn_go.gameObject.SetActive(false);

        }
        if (hash.Contains("BlockGame"))
        {
            // Any BlockGame entry, whatever its value, hides the close button, leaving the go
            // button, when shown, as the popup's only button.
            btn_close.SetActive(false);
        }
        else
        {
            btn_close.SetActive(true);
        }
    }


    /// <summary>
    /// The callback runs before the window closes, and both buttons land here, so the close button
    /// also triggers yesAction when one was given.
    /// </summary>
    public void ClosePage(GameObject btn)        //重新定义了关闭窗口方法
    {
        if (CloseCallBack != null)
            CloseCallBack();
        Singleton<MMUIManager>.Instance.CloseWindow("NormalTextPopup");
    }
}
