/*
 * A single-line chat preview on this object's UILabel. It shows "sender: content", or the sender
 * plus a localized suffix for voice messages, and trims the text to a maximum printed width with a
 * trailing "..." when cut.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;

public class MsgScrollLine : MonoBehaviour {

    public ChatLineData curline;

    public void InitMsgLine(ChatLineData inCD) {
        // A null line returns early and leaves the previous text in place.
        if(inCD == null) return;
        curline = inCD;
        UILabel contentlabel = this.gameObject.GetComponent<UILabel>();
        // The newline replacement writes into the passed ChatLineData itself.
        inCD.Content = inCD.Content.Replace("\n", " ");
        string content = inCD.SenderName + ": " + inCD.Content;

        if (inCD.IsVoiceMessage) {
            content = inCD.SenderName + LocalizationHelper.FormatString("LOCAL_TEXT_CS_510");
        }

        contentlabel.text = content;

        // The text is measured at font size 40. While the printed width exceeds 825, the last
        // character is removed and the text measured again. For example, a 900-wide line loses
        // characters until it is at most 825, then gets "...". The halving and doubling of the
        // size cancel out.
        bool more = false;
        contentlabel.UpdateNGUIText();
        NGUIText.fontSize = 40;
        NGUIText.Update();
        Vector2 lenth = NGUIText.CalculatePrintedSize(contentlabel.text) / 2;

        while (lenth.x * 2 > 825) {

            content = content.Remove(content.Length - 1);
            more = true;

            contentlabel.text = content;
            contentlabel.UpdateNGUIText();
            NGUIText.fontSize = 40;
            NGUIText.Update();
            lenth = NGUIText.CalculatePrintedSize(contentlabel.text) / 2;
        }

        if (more)
        {
            contentlabel.text = contentlabel.text + "...";
        }


    }

    /// <summary>
    /// Empties the label but keeps curline.
    /// </summary>
    public void ClearMsgLine() { 
        UILabel contentlabel = this.gameObject.GetComponent<UILabel>();
        contentlabel.text = string.Empty;
    }
}
