/*
 * A modal warning with a text and one confirm button. OnWindowOpen requires a "content" string. An
 * optional "action_confirm" Action runs after the window is closed; without it the button only
 * closes the window.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class WarnMessagePopupUI:MMUIBaseWindow
    {
        private UILabel content;
        private GameObject btn_confirm;


        public override void LoadContent()
        {
            base.LoadContent();
            content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
            btn_confirm = MMUIHelper.FindDeepChild(gameObject, "btn_confirm").gameObject;
        }


        public override void OnInitialize()
        {
            base.OnInitialize();
        }


        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            if (hash.ContainsKey("content"))
            {
                content.text = hash["content"] as string;
            }
            else
            {
                Debug.LogError("不能显示空消息");
                // Returning early leaves the confirm button with whatever handler an earlier open
                // assigned.
                return;
            }
            if (hash.ContainsKey("action_confirm"))
            {
                // The "as" cast yields null for a value that is not an Action, and invoking that
                // would throw NullReferenceException on click.
                System.Action confirmAction = hash["action_confirm"] as System.Action;
                UIEventListener.Get(btn_confirm).onClick = delegate
                {
                    // The window is closed first and the caller's action is invoked afterward.
                    MMUIManager.Instance.CloseWindow("WarnMessagePopup");
                    confirmAction();
                };
            }
            else
            {

                UIEventListener.Get(btn_confirm).onClick = delegate
                {
                    MMUIManager.Instance.CloseWindow("WarnMessagePopup");
                };

            }
        }

    }
}
