/*
 * A clickable card shows a red pack's total and size tag. Clicking it asks ChatRoomDataManager to
 * open the pack with the RedPackID of the line last passed to Init.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI; 

namespace IxdeZo.UI {
    public class RedPackMsgUI : MonoBehaviour {

        UILabel content;
        public ChatLineData thisdata;

        /// <summary>
        /// The click handler sits on the card's own object and is attached in Awake, so Init only
        /// stores the data and sets the text.
        /// </summary>
        void Awake() {
            LoadContent();
            UIEventListener.Get(this.gameObject).onClick = TryOpenPack;
        }

        public void LoadContent() {
            content = MMUIHelper.FindDeepChild(gameObject, "infolabel").gameObject.GetComponent<UILabel>();
        }

        public void TryOpenPack(GameObject btn) {
            ChatRoomDataManager.Instance.OpenRedPack(thisdata.RedPackID);
        }

        public void Init(ChatLineData data) {
            thisdata = data;
            int gold = data.RedPackTotal;
            string tag = string.Empty;
            // The size tag text depends on pack type. Any type not listed leaves the tag empty.
            switch (data.RedPackType) {
                case RedPackTypeEnum.large:
                    tag = LocalizationHelper.FormatString("LOCAL_TEXT_CS_511");
                    break;
                case RedPackTypeEnum.middle:
                    tag = LocalizationHelper.FormatString("LOCAL_TEXT_CS_512");
                    break;
                case RedPackTypeEnum.small:
                    tag = LocalizationHelper.FormatString("LOCAL_TEXT_CS_513");
                    break;
                default:
                    break;
            }

            // The total and the tag are the two format arguments of the localized card text.
            content.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_90" , gold.ToString() , tag);
        }

    }
}
