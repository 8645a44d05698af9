/*
 * Yes/no popup opened by name with a Hashtable: "content" sets the label, and the optional
 * "action_yes" and "action_no" callbacks are attached to the two buttons. Each open reassigns both
 * onClick handlers and replaces those from the previous open. Every button first closes the
 * "NormalMessagePopup" window and only then runs its callback.
 */
using System;
using System.Collections;
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class NormalMessagePopup : MMUIBaseWindow
	{
        UILabel content;
        GameObject btn_yes;
        GameObject btn_no;

        public override void LoadContent()
        {
            base.LoadContent();
            content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
            btn_yes = MMUIHelper.FindDeepChild(gameObject, "btn_yes").gameObject;
            btn_no = MMUIHelper.FindDeepChild(gameObject, "btn_no").gameObject;
            }

        public override void OnInitialize()
        {
            base.OnInitialize();
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash,windowInfoData);
            // Without a "content" key, the method logs an error and returns before rebinding the
            // buttons, so they keep the handlers from the previous open.
            if(hash.ContainsKey("content"))
            {
                content.text = hash["content"] as string;
            }
            else
            {
                Debug.LogError("不能显示空消息");
                return;
            }

            if(hash.ContainsKey("action_yes"))
            {
                // The action is captured separately on each open. A button whose key is absent
                // only closes the window.
                Action yesAction = hash["action_yes"] as Action;
                UIEventListener.Get(btn_yes).onClick = delegate (GameObject buttonGo)
                {
                    MMUIManager.Instance.CloseWindow("NormalMessagePopup");
                    
                    yesAction();
                };
            }
            else
            {
                UIEventListener.Get(btn_yes).onClick = delegate (GameObject buttonGo)
                {
                    MMUIManager.Instance.CloseWindow("NormalMessagePopup");
                };
            }

            if(hash.ContainsKey("action_no"))
            {
                Action noAction = hash["action_no"] as Action;
                UIEventListener.Get(btn_no).onClick = delegate (GameObject buttonGo)
                {
                    MMUIManager.Instance.CloseWindow("NormalMessagePopup");
                    noAction();
                };
            }
            else
            {
                UIEventListener.Get(btn_no).onClick = delegate (GameObject buttonGo)
                {
                    MMUIManager.Instance.CloseWindow("NormalMessagePopup");
                };
            }
            }


    }
}
