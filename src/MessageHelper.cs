/*
 * Static helpers that turn message requests into Hashtables and open popup windows by name through
 * MMUIManager. Keys must match what each window reads. NormalMessagePopup takes lowercase
 * "content", "action_yes" and "action_no", while the purchase and text popups use capitalised keys
 * such as "Content" and "Title". ShowTimesUsedUpMessage chains windows: it opens
 * NormalMessagePopup, whose yes button leads to PrivilegePopup, and closes NormalPurchasePopup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo;
using FensaVel.UI;
using IxdeZo.Data;

public class MessageHelper
{
    //展示极短的提示消息. 可以连续显示.
    public static void ShowShortMessage(params string[] strList)
    {
        // Copies the params array into a list sent as "MessageList". A call with no arguments
        // still opens the window, with an empty list.
        List<string> msgList = new List<string>();
        for (int i = 0; i < strList.Length; i++)
        {
            msgList.Add(strList[i]);
        }
        MMUIManager.Instance.OpenWindow("ShortPopUpWindow", MMUIHelper.Hash("MessageList", msgList));
    }

    /// <summary>
    /// Builds the purchase popup for one kind of limited count. Each listed type gets a title, a
    /// body and a tip that includes leftTimes. The price argument is kept only for Dungeon; the
    /// other listed types replace it with the diamond price from CommonData for currentTimes. Only
    /// Dungeon and Stage pick an item by fixed id from AllItemDic. A type with no case adds no text
    /// and keeps the price as passed.
    /// </summary>
    public static void ShowPurchaseTimesMessage(PurchaseTimesType type, int currentTimes, int leftTimes, int price, Action purchaseCallBack)
    {
        string content = string.Empty;
        string title = string.Empty;
        string tips = string.Empty;
        ItemInfo itemInfo = null;
        switch (type)
        {
            case PurchaseTimesType.Dungeon:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_529");
                    content += LocalizationHelper.FormatString("LOCAL_TEXT_CS_530");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_486", leftTimes.ToString());
                    itemInfo = ItemManager.Instance.AllItemDic[21];
                    break;
                }

            case PurchaseTimesType.Stage:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_531");
                    content += LocalizationHelper.FormatString("LOCAL_TEXT_CS_532");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_486", leftTimes.ToString());
                    // The cast to int drops any fraction of the looked-up price; for example, 49.9
                    // becomes 49.
                    price = (int)CommonData.Instance.GetTimesDiamondPrice(PurchaseTimesType.Stage, currentTimes);
                    itemInfo = ItemManager.Instance.AllItemDic[20];
                    break;
                }

            case PurchaseTimesType.Pvp:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_529");
                    content += LocalizationHelper.FormatString("LOCAL_TEXT_CS_533");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_486", leftTimes.ToString());
                    price = (int)CommonData.Instance.GetTimesDiamondPrice(PurchaseTimesType.Pvp, currentTimes);
                    break;
                }

            case PurchaseTimesType.BlackStore:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_534");
                    content += LocalizationHelper.FormatString("LOCAL_TEXT_CS_535");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_486", leftTimes.ToString());
                    price = (int)CommonData.Instance.GetTimesDiamondPrice(PurchaseTimesType.BlackStore, currentTimes);
                    break;
                }
            case PurchaseTimesType.Build:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_536");
                    content += LocalizationHelper.FormatString("LOCAL_TEXT_CS_537");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_486", leftTimes.ToString());
                    price = (int)CommonData.Instance.GetTimesDiamondPrice(PurchaseTimesType.Build, currentTimes);
                    break;
                }
            case PurchaseTimesType.FastFight:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_538");
                    content += LocalizationHelper.FormatString("LOCAL_TEXT_CS_539");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_486", leftTimes.ToString());
                    price = (int)CommonData.Instance.GetTimesDiamondPrice(PurchaseTimesType.FastFight, currentTimes);
                    break;
                }
            case PurchaseTimesType.PurchaseGold:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_540");
                    content += LocalizationHelper.FormatString("LOCAL_TEXT_CS_541");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_486", leftTimes.ToString());
                    price = (int)CommonData.Instance.GetTimesDiamondPrice(PurchaseTimesType.PurchaseGold, currentTimes);
                    break;
                }
        }
        // "Price" is always sent, whether it was recomputed or taken from the caller.
        Hashtable table = new Hashtable();
        table.Add("Title", title);//标题.
        table.Add("Content", content);//内容.
        table.Add("ContentTips", tips);//提示. 可为空.
        table.Add("PurchaseCallBack", purchaseCallBack);//点击回调函数.
        table.Add("Price", price);// 价格
        // The "Item" key is added only when a case chose an item, so the popup finds no such key
        // for the other types.
        if(itemInfo != null)
        {
            table.Add("Item", itemInfo);// 如果是钻石不需要此参数
        }
        MMUIManager.Instance.OpenWindow("NormalPurchasePopup", table);
    }

    /// <summary>
    /// Tells the player that a count is used up. Each listed type pairs its own title key with the
    /// same tip key, and the two are joined by a CRLF line break into the message content.
    /// </summary>
    public static void ShowTimesUsedUpMessage(PurchaseTimesType type)
    {
        string title = string.Empty;
        string tips = string.Empty;
        string content = string.Empty;
        switch (type)
        {
            case PurchaseTimesType.Dungeon:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_542");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_543");
                    // Example: a title "A" and a tip "B" give the content "A\r\nB".
                    content = title + "\r\n" + tips;
                    break;
                }

            case PurchaseTimesType.Stage:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_544");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_543");
                    content = title + "\r\n" + tips;
                    break;
                }

            case PurchaseTimesType.Pvp:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_545");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_543");
                    content = title + "\r\n" + tips;
                    break;
                }

            case PurchaseTimesType.BlackStore:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_546");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_543");
                    content = title + "\r\n" + tips;
                    break;
                }
            case PurchaseTimesType.Build:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_547");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_543");
                    content = title + "\r\n" + tips;
                    break;
                }
            case PurchaseTimesType.FastFight:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_548");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_543");
                    content = title + "\r\n" + tips;
                    break;
                }
            case PurchaseTimesType.PurchaseGold:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_549");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_543");
                    content = title + "\r\n" + tips;
                    break;
                }
            // GuildStore reuses BlackStore's title key, so both show the same heading.
            case PurchaseTimesType.GuildStore:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_546");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_543");
                    content = title + "\r\n" + tips; break;
                }
            // Adventure has a case here but none in ShowPurchaseTimesMessage. A type with no case
            // here adds no text to the message.
            case PurchaseTimesType.Adventure:
                {
                    title += LocalizationHelper.FormatString("LOCAL_TEXT_CS_550");
                    tips += LocalizationHelper.FormatString("LOCAL_TEXT_CS_543");
                    content = title + "\r\n" + tips; break;
                }
        }
        // The yes callback ignores the purchase type, so every used-up message leads to the same
        // PrivilegePopup.
        Action action_yes = () =>
        {
            MMUIManager.Instance.OpenWindow("PrivilegePopup");
        };
        Hashtable table = new Hashtable();
        table.Add("content", content);
        table.Add("action_yes", action_yes);
        MMUIManager.Instance.OpenWindow("NormalMessagePopup", table);
        MMUIManager.Instance.CloseWindow("NormalPurchasePopup");
    }

    /// <summary>
    /// 展示一条常规提示消息.
    /// </summary>
    /// <param name="content"> 提示内容. </param>
    /// <param name="title"> 标题. </param>
    public static void ShowNormalText(string content, string title)
    {
        // Sends only content and title, so the text popup gets no yes callback and no "BlockGame"
        // key.
        MMUIManager.Instance.OpenWindow("NormalTextPopup", MMUIHelper.Hash("Content", content, "Title", title));
    }

    /// <summary>
    /// 展示一条常规的有确认按钮的提示消息.
    /// </summary>
    /// <param name="content"> 提示内容. </param>
    /// <param name="title"> 标题. </param>
    public static void ShowNormalText(string content, string title , Action yesAction , bool blockGame = false)
    {
        Hashtable table = new Hashtable();
        table.Add("Content", content);
        table.Add("Title", title);
        table.Add("yesAction", yesAction);

        // "BlockGame" is added only when blockGame is true, so in the default case the popup finds
        // no key at all rather than false.
        if(blockGame )
        {
            table.Add("BlockGame",true);
        }



        MMUIManager.Instance.OpenWindow("NormalTextPopup", table);

    }

    /// <summary>
    /// Sends only "content" and "action_yes", so the popup's no button just closes it.
    /// </summary>
    public static void ShowNormalMessage(string content , Action YesCallBack, bool blockGame = false)
    {
        Hashtable table = new Hashtable();
        table.Add("content", content);
        table.Add("action_yes", YesCallBack);
        MMUIManager.Instance.OpenWindow("NormalMessagePopup", table);
    }
    /// <summary>
    /// Sends both callbacks; NormalMessagePopup runs each one after closing itself.
    /// </summary>
    public static void ShowNormalMessage(string content, Action YesCallBack ,Action noCallBack)
    {
        Hashtable table = new Hashtable();
        table.Add("content", content);
        table.Add("action_yes", YesCallBack);
        table.Add("action_no",noCallBack);
        MMUIManager.Instance.OpenWindow("NormalMessagePopup", table);
    }

}  
