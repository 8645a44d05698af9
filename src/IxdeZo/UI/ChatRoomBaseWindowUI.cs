// The chat room page inside the fight window: the current room's name and lines (as chat rows), refreshed as the chat data changes; a typed line is sent from it, and it opens the black list and the room's red packs.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using IxdeZo.Data;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ChatRoomBaseWindowUI : MonoBehaviour
    {
        private UILabel label_roomName;
        private UILabel label_chat;
        private GameObject extraPanel;
        private UIInput input_chat;
        private FensaVel.UI.LoopScrollView lineRows;

        private bool isListening;

        /// <summary>
        /// Every child is optional: the room name, the chat lines, the extra panel (emotions,
        /// red packs), the lines as chat rows (RedPackColumnUI, whose sender opens the profile), the
        /// input with its send button, the black list and red pack buttons and the close button.
        /// </summary>
        private void Awake()
        {
            label_roomName = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_roomName");
            label_chat = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_chat");
            Transform extra = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "extraPanel");
            extraPanel = extra == null ? null : extra.gameObject;
            lineRows = FensaVel.UI.MMUIHelper.FindDeepChild<FensaVel.UI.LoopScrollView>(gameObject, "lines");
            input_chat = FensaVel.UI.MMUIHelper.FindDeepChild<UIInput>(gameObject, "input_chat");
            Transform send = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_send");
            if (send != null)
            {
                UIEventListener.Get(send.gameObject).onClick = SendLine;
            }
            Transform blackList = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_blackList");
            if (blackList != null)
            {
                UIEventListener.Get(blackList.gameObject).onClick = go => Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("BlackListPopup");
            }
            Transform redPacks = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_checkRedPack");
            if (redPacks != null)
            {
                UIEventListener.Get(redPacks.gameObject).onClick = go => Singleton<ChatRoomDataManager>.Instance.CheckRedPackRemain();
            }
            Transform close = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_close");
            if (close != null)
            {
                UIEventListener.Get(close.gameObject).onClick = Close;
            }
        }

        private void OnDestroy()
        {
            if (isListening)
            {
                Singleton<MessageManager>.Instance.RemoveListener(DataEventHandler, "Data");
            }
        }

        public void Open()
        {
            if (!isListening)
            {
                Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
                isListening = true;
            }
            IxdeZo.Utils.Singleton<StageShell>.Instance.OnChatRoomShow();
            Refresh();
        }

        public void CloseExtraPanel()
        {
            if (extraPanel != null)
            {
                extraPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Closes through the fight window that holds the page, and tells it the chat was read.
        /// </summary>
        private void Close(GameObject btn)
        {
            FightWindowUI fightWindow = GetComponentInParent<FightWindowUI>();
            if (fightWindow != null)
            {
                fightWindow.CloseChatRoom();
            }
            else
            {
                gameObject.SetActive(false);
                IxdeZo.Utils.Singleton<StageShell>.Instance.OnChatRoomClose();
            }
            Singleton<MessageManager>.Instance.CastEvent("Data", "CloseChatRoomUI");
        }

        /// <summary>
        /// Sends the typed line as the hero's own; it shows once the server hands it back.
        /// </summary>
        private void SendLine(GameObject btn)
        {
            if (input_chat == null || string.IsNullOrEmpty(input_chat.value))
            {
                return;
            }
            ChatLineData line = new ChatLineData(User.Me.CurHero.UserHeroName, (int)Singleton<PrivilegeManager>.Instance.UserPrivilege, input_chat.value, User.Me.CurHero.HeroUUID, System.DateTime.Now,
                Singleton<ChatRoomDataManager>.Instance.isInGuildRoom, User.Me.CurHero.HeroType, false, string.Empty, 0);
            Singleton<ChatRoomDataManager>.Instance.SendAChatMessage(line);
            input_chat.value = string.Empty;
        }

        private void DataEventHandler(string key, Hashtable hash)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            if (key == "RefreshChatRoom" || key == "EnterRoomSuccess" || key == "JoinGuildRoom" || key == "ExitGuildRoom")
            {
                Refresh();
            }
        }

        /// <summary>
        /// Shows the guild room's lines while in the guild room, else the current room's.
        /// </summary>
        private void Refresh()
        {
            ChatRoomDataManager chat = Singleton<ChatRoomDataManager>.Instance;
            List<ChatLineData> lines = chat.isInGuildRoom ? chat.CurrentGuildChatLineDataList : chat.CurrentChatLineDataList;
            if (label_roomName != null)
            {
                label_roomName.text = chat.CurrentRoomData == null ? string.Empty : chat.CurrentRoomData.Name;
            }
            if (label_chat != null)
            {
                StringBuilder text = new StringBuilder();
                foreach (ChatLineData line in lines)
                {
                    if (text.Length > 0)
                    {
                        text.Append('\n');
                    }
                    text.Append(line.SenderName).Append(": ").Append(line.Content);
                }
                label_chat.text = text.ToString();
            }
            if (lineRows != null)
            {
                List<FensaVel.UI.LoopItemData> rows = new List<FensaVel.UI.LoopItemData>();
                foreach (ChatLineData line in lines)
                {
                    rows.Add(new ChatLineScrollData(line));
                }
                lineRows.CommonInitOrReset(rows, (row, data) => row.widget.GetComponent<RedPackColumnUI>().InitializeChatColumn(((ChatLineScrollData)data).thisLine));
            }
        }
    }
}
