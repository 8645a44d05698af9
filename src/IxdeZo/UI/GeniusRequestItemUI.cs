/*
 * Shows one guild member's request for genius fragments: the requester, progress toward the
 * request, and the player's own fragment count against the next-level requirement. It also offers
 * a button to send a gift. Awake finds the child widgets and wires the button. InitItem fills the
 * row and stores the request in thisData, which the click handler reads. InitItem must therefore
 * run before the button can be used.
 */
using UnityEngine;
using FensaVel.UI;
using FensaVel;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class GeniusRequestItemUI : MonoBehaviour
    {
        private UILabel name, ProgressLabel;
        private UILabel myFragLabel;
        private UILabel geniusNameLabel;
        private GameObject btn_sendGift;
        private UISprite fillamount;
        private UISprite geniusIcon, geniusLine;

        /// <summary>
        /// Request last passed to InitItem. OnSendButtonClick reads all of its checks and the send
        /// arguments from here.
        /// </summary>
        public IxdeZo.Data.GeniusGiftRequestData thisData;

        void Awake()
        {
            LoadContent();

            UIEventListener.Get(btn_sendGift).onClick = OnSendButtonClick;
        }

        private void LoadContent()
        {
            name = MMUIHelper.FindDeepChild(this.gameObject, "name").gameObject.GetComponent<UILabel>();
            ProgressLabel = MMUIHelper.FindDeepChild(this.gameObject, "explabel").gameObject.GetComponent<UILabel>();
            myFragLabel = MMUIHelper.FindDeepChild(this.gameObject, "geniusCount").gameObject.GetComponent<UILabel>();
            btn_sendGift = MMUIHelper.FindDeepChild(this.gameObject, "btn_send").gameObject;
            geniusIcon = MMUIHelper.FindDeepChild(this.gameObject, "icon").gameObject.GetComponent<UISprite>();
            geniusLine = MMUIHelper.FindDeepChild(this.gameObject, "K").gameObject.GetComponent<UISprite>();
            fillamount = MMUIHelper.FindDeepChild(this.gameObject, "fillbar").gameObject.GetComponent<UISprite>();
            geniusNameLabel = MMUIHelper.FindDeepChild(this.gameObject, "geniusName").gameObject.GetComponent<UILabel>();
        }

        public void InitItem(IxdeZo.Data.GeniusGiftRequestData data)
        {
            // The player's own fragment count for this genius, looked up by GeniusID in the
            // current hero's fragment list.
            int curFrag = User.Me.CurHero.GeniusFragList[data.GeniusID];
            // Fallback shown as the requirement when the genius is found in neither list below.
            int max = 10;

            GeniusInfo info = GeniusManager.Instance.GetGeniusInfoById(data.GeniusID);
            foreach (var item in GeniusManager.Instance.AllGeniusList)
            {
                if (item.Id == data.GeniusID)
                {
                    max = item.unlockNextLevelHonour;
                }
            }
            // The hero's own genius list is searched after the global list, so a match here
            // overrides the global value. Within each loop the last match wins.
            foreach (var item in User.Me.CurHero.GeniusList)
            {
                if (item.Id == data.GeniusID)
                {
                    max = item.unlockNextLevelHonour;
                }
            }
            geniusNameLabel.text = GeniusManager.Instance.GetGeniusInfoById(data.GeniusID).LocalName;
            name.text = data.MemberName;
            ProgressLabel.text = data.CurNumber.ToString() + "/" + data.TotalNeedNumber.ToString();
            myFragLabel.text = curFrag.ToString() + "/" + max;
            // A requirement of -1 is shown as "/MAX" instead of a number.
            if (max == -1)
            {
                myFragLabel.text = curFrag.ToString() + "/MAX";
            }
            geniusIcon.spriteName = GeniusUIUtil.GetGeniusIconSprite(info);
            geniusLine.spriteName = GeniusUIUtil.GetGeniusFrameSprite(info);

            btn_sendGift.GetComponent<UISprite>().spriteName = "kuang_button_4";
            btn_sendGift.GetComponent<UIButton>().normalSprite = "kuang_button_4";
            // Cast to float so the division is not integer division. For example, 3 of 5 gives a
            // fill of 0.6.
            fillamount.fillAmount = (float)data.CurNumber / (float)data.TotalNeedNumber;
            // Swaps to the alternate button sprite when the player has no gifts left or the
            // request is already met. The button stays clickable, and the click handler repeats
            // these checks and shows a message.
            if (data.MyGiftTimeRemain == 0 || data.CurNumber >= data.TotalNeedNumber)
            {
                btn_sendGift.GetComponent<UISprite>().spriteName = "kuang_button_4_1";
                btn_sendGift.GetComponent<UIButton>().normalSprite = "kuang_button_4_1";
            }
            thisData = data;
        }

        #region UIEvent

        private void OnSendButtonClick(GameObject btn)
        {
            // Checks run in order and stop at the first failure, showing its message. The order
            // is: no gifts left today, own request, request already met, no fragments owned.
            if (thisData.MyGiftTimeRemain == 0)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_579"));//你今天已经无法赠送天赋
                return;
            }
            if (thisData.MemberName == User.Me.CurHero.UserHeroName)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_580"));//不能赠送给自己哦
                return;
            }
            if (thisData.CurNumber >= thisData.TotalNeedNumber)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_581"));//这个天赋已经没有赠送需求了
                return;
            }
            if (User.Me.CurHero.GeniusFragList[thisData.GeniusID] < 1)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_582"));//这个天赋的碎片和已经耗尽，无法赠送了
                return;
            }
            // Sends the request ID, genius ID and recipient UUID together with the per-gift amount
            // taken from the genius info.
            GuildDataManager.Instance.TrySendAGeniusFrag(thisData.RequestID, thisData.GeniusID, thisData.MemberUUID, GeniusManager.Instance.GetGeniusInfoById(thisData.GeniusID).GiftNum);
        }
        #endregion
    }
}  
