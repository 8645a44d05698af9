/*
 * Shows one blocked user as a row with a head icon and name, and lets the player remove that user.
 * Awake finds the child widgets and wires the delete button, and InitializeUI fills the row from a
 * BannedUserInfo. A click removes the stored user and broadcasts a refresh, which the list popup
 * answers by rebuilding its rows.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class BannedBarUI : MonoBehaviour
    {
        UISprite headicon;
        UILabel nameLabel;
        UILabel lvLabel;
        GameObject deleteButton;

        BannedUserInfo thisinfo;

        void Awake()
        {
            LoadContent();
        }

        public void LoadContent()
        {
            headicon = MMUIHelper.FindDeepChild(gameObject, "headIcon").gameObject.GetComponent<UISprite>();
            nameLabel = MMUIHelper.FindDeepChild(gameObject, "nameLabel").gameObject.GetComponent<UILabel>();
            deleteButton = MMUIHelper.FindDeepChild(gameObject, "deleteButton").gameObject;

            UIEventListener.Get(deleteButton).onClick = OnDeleteButtonClick;
        }

        public void InitializeUI(BannedUserInfo info)
        {
            // Kept for the delete handler, so InitializeUI must run before the button can act.
            thisinfo = info;
            nameLabel.text = info.HeroName;
            // The hero type is matched as a string, and a type not listed here leaves the head
            // sprite as it was.
            switch (info.HeroType)
            {
                case "Archer":
                    headicon.spriteName = "ding_2_3";
                    break;

                case "Knight":
                    headicon.spriteName = "ding_2_1";
                    break;

                case "Mage":
                    headicon.spriteName = "ding_2_4";
                    break;

                case "Warrior":
                    headicon.spriteName = "ding_2_2";
                    break;
            }
        }

        //for UI event
        private void OnDeleteButtonClick(GameObject btn)
        {
            // The user is removed first, so the refresh event below rebuilds the list without this
            // user.
            Singleton<ChatRoomDataManager>.Instance.DeleteFromBlackList(thisinfo.HeroUUID);
            Singleton<MessageManager>.Instance.CastEvent("Data", 0, 0, "RefreshBlackListPopup");
        }
    }
}
