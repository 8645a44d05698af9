// First-commit code opens this window (AccountManager after selectHero, once the welcome guide is done) and no file
// held it: the announcements AnnouncementManager kept from the selectHero reply, and btn_close.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class AnnouncementPopupUI : MMUIBaseWindow
    {
        UILabel label_content;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("AnnouncementPopup");
            };
        }

        /// <summary>
        /// A text announcement shows as it is, any other value as its JSON; none leaves the content empty.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            LitJson.JsonData announcements = Singleton<AnnouncementManager>.Instance.Announcements;
            if (announcements == null)
            {
                label_content.text = string.Empty;
            }
            else
            {
                label_content.text = announcements.IsString ? (string)announcements : announcements.ToJson();
            }
        }
    }
}
