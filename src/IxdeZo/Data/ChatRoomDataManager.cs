/*
 * Holds the client-side state for world-room and guild chat: received chat lines, the room list,
 * the current room, a local block list, red-pack details and the loaded emotion prefabs.
 * InitEventListener subscribes three handlers. OnChatServerMessage and OnServerMessage then pick a
 * branch by event name. The Deal* helpers parse the JsonData into ChatLineData and other objects,
 * drop lines from blocked senders and append to capped lists. After that they broadcast "Data"
 * events through MessageManager. Outgoing requests are built as JsonData: world-room operations go
 * to ChatServerManager, while guild chat, red packs and the room-ID upload go to ServerManager.
 */
namespace IxdeZo.Data
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using System.Linq;
    using CodeStage.AntiCheat.ObscuredTypes;
    using LitJson;
    using XLua;
    using IxdeZo.UI;
    using FensaVel.UI;

    /// <summary>
    /// XLua attributes: Lua code can call this class's members, and hotfix patches can replace its
    /// methods at run time.
    /// </summary>
    [LuaCallCSharp]
    [Hotfix]
    public class ChatRoomDataManager : Singleton<ChatRoomDataManager>
    {
        /// <summary>
        /// Filled by LoadEmotions with one prefab per emotion entry, each renamed to its
        /// PrefebName, plus a label prefab named "labelPrefeb" at the end. The list is never
        /// cleared, so loading twice adds duplicate names, and GetEmotion returns the first match.
        /// </summary>
        public List<GameObject> EmotionCacheList = new List<GameObject>();

        /// <summary>
        /// Set only in DealInitRoomJsonArray, by parsing the enum name in the server's "Author"
        /// field.
        /// </summary>
        public ChatterAuthor MyAuthor;
        
        /// <summary>
        /// World-room lines, trimmed to the newest 40 by AddANewChatLine. The list is cleared on a
        /// room switch, by ResetChatRoomData, and when a non-empty room cache arrives.
        /// </summary>
        public List<ChatLineData> CurrentChatLineDataList = new List<ChatLineData>();
        /// <summary>
        /// Guild lines, trimmed to the newest 30 by AddANewGuildChatLine. The list is cleared only
        /// when a non-empty guild cache arrives.
        /// </summary>
        public List<ChatLineData> CurrentGuildChatLineDataList = new List<ChatLineData>();
        /// <summary>
        /// Rebuilt from scratch on every getRoomDataList reply.
        /// </summary>
        public List<ChatRoomData> CurrentChatRoomDataList = new List<ChatRoomData>();
        /// <summary>
        /// SendAChatMessage (outside a guild), AddToBlackList and the enterRoom reply all read its
        /// ID. It must be set, by DealInitRoomJsonArray or by a room switch, before any of them
        /// runs.
        /// </summary>
        public ChatRoomData CurrentRoomData;

        /// <summary>
        /// Starts true. GetRoomListDataFromServer sets it false; entering a room or guild room,
        /// EnterAInitRoom and ResetChatRoomData set it back to true.
        /// </summary>
        public bool isInChatRoom = true;

        /// <summary>
        /// Decides whether SendAChatMessage posts to the guild or to the current world room. Set
        /// true by a successful enterGuildRoom; set false by EnterRoomSuccess and
        /// DealInitRoomJsonArray.
        /// </summary>
        public bool isInGuildRoom;

        /// <summary>
        /// Never assigned in this class. EnterRoomSuccess copies it into CurrentRoomData only when
        /// it is non-null; otherwise the previous room stays current.
        /// </summary>
        public ChatRoomData waitingRoomData;

        /// <summary>
        /// Holds every non-record line received plus, at most, the latest record line (flagged
        /// iscached), because a new record line evicts all flagged ones. The list has no size cap
        /// and is cleared on room entry, guild entry and ResetChatRoomData.
        /// </summary>
        public List<ChatLineData> CachedChatMsgList = new List<ChatLineData>();

        /// <summary>
        /// Persisted under "_GuildChatLastTime" as DateTime.ToString() text and read back with
        /// DateTime.Parse.
        /// </summary>
        public DateTime GuildChatLastTime;
        /// <summary>
        /// Kept in memory only; nothing in this class saves or loads it.
        /// </summary>
        public DateTime WorldChatLastTime;

        public float EmotionTopThreshold = -0.125f;
        public float EmotionBottomThreshold = -0.8f;

        /// <summary>
        /// Replaced by DealRedPackDetail on each openRedPack reply. A successful getRedPackDiamond
        /// credits its MyDiamondCount, so a pack must have been opened first or that branch
        /// dereferences null.
        /// </summary>
        public LuckyPackState waitingPack;
        /// <summary>
        /// Rebuilt from the checkAllRedPack reply just before RedPackCheckPopup opens.
        /// </summary>
        public List<ChatLineData> RedPackResultList = new List<ChatLineData>();

        /// <summary>
        /// Both chat-line parsers drop any incoming line whose heroUUID matches an entry here.
        /// Red-pack check results and lines already in the lists are not filtered.
        /// </summary>
        public List<BannedUserInfo> MyBlackList = new List<BannedUserInfo>();

        public string p2chatline = string.Empty;
        public string p1chatline = string.Empty;

        /// <summary>
        /// Each prefab is loaded from Resources under "Emotions/&lt;PrefebName&gt;". A missing
        /// prefab makes Resources.Load return null, and the name assignment on the next line then
        /// throws.
        /// </summary>
        public void LoadEmotions()
        {
            List<EmotionBaseInfo> infos = MonoSingleton<LocalData>.Instance.EmotionInfoList;
            foreach (EmotionBaseInfo info in infos)
            {
                GameObject emoeiji = Resources.Load("Emotions/" + info.PrefebName) as GameObject;
                // Renames the loaded asset itself (no instance is created), so GetEmotion can find
                // it by PrefebName.
                emoeiji.name = info.PrefebName;
                EmotionCacheList.Add(emoeiji);
            }
            // The label prefab is appended after all emotions under the fixed name "labelPrefeb",
            // which is the name GetEmotion must be asked for.
            GameObject emoLabel = Resources.Load("Emotions/EmoLabelPrefeb") as GameObject;
            emoLabel.name = "labelPrefeb";
            EmotionCacheList.Add(emoLabel);
        }

        /// <summary>
        /// Linear search by GameObject name; returns null when no cached prefab has that name.
        /// </summary>
        public GameObject GetEmotion(string findName)
        {
            GameObject result = this.EmotionCacheList.Find((GameObject t) => { return t.name == findName; });
            return result;
        }

        /// <summary>
        /// Subscribes to the chat server, the game server and the account data event, then loads
        /// emotions. Calling it twice would subscribe twice, so every message would be handled
        /// twice.
        /// </summary>
        [SingletonDataAttribute("InitEventListener")]
        public override void InitEventListener()
        {
            Singleton<ChatServerManager>.Instance.OnChatMessageEvent += this.OnChatServerMessage;
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += this.OnServerMessage;
            Singleton<AccountManager>.Instance.ServerDataEvent += this.DealInitRoomJsonArray;
            this.LoadEmotions();
        }

        /// <summary>
        /// Handles replies from ChatServerManager. Each branch casts "isSuccess" to bool, and
        /// LitJson throws InvalidCastException if that field is not a JSON boolean.
        /// </summary>
        private void OnChatServerMessage(string eventName, JsonData data)
        {
            if (eventName == "roomChat")
            {
                if ((bool)data["isSuccess"])
                {
                    // A single live line arrives here, unlike the cache branches, which carry
                    // arrays. It goes through the same filter, cap and cache logic before the UI
                    // refresh.
                    this.DealChatLineJsonArray(data["chatLineData"]);
                    Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshChatRoom");
                }
            }
            else if (eventName == "roomChatCache")
            {
                if ((bool)data["isSuccess"])
                {
                    this.DealRoomChatCacheJsonArray(data["cacheList"]);
                }
            }
            else if (eventName == "getRoomDataList")
            {
                if ((bool)data["isSuccess"])
                {
                    this.DealRoomListJsonArray(data["roomDataList"]);
                }
            }
            else if (eventName == "enterRoom" || eventName == "enterLastRoom")
            {
                // The order matters. EnterRoomSuccess switches the room and clears the old lines
                // first; only then is the cache parsed into the emptied list. Reversing the two
                // calls would wipe the cache just loaded. The ID uploaded is the room that
                // EnterRoomSuccess has just made current.
                if ((bool)data["isSuccess"])
                {
                    this.EnterRoomSuccess();
                    this.DealRoomChatCacheJsonArray(data["cacheList"]);
                    this.UploadCurrentRoomID(this.CurrentRoomData.ID);
                    Singleton<MessageManager>.Instance.CastEvent("Data", "ExitGuildRoom");
                }
                else
                {
                    // Only codes 1 and 0 show a message; any other error code fails silently.
                    // int.Parse throws if the field is not numeric text.
                    int errorCode = int.Parse(data["errorCode"].ToString());
                    if (errorCode == 1)
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_264"));
                    else if (errorCode == 0)
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_265"));
                }
            }
            else if (eventName == "banAPlayer")
            {
                // Reports the outcome of a BanAPlayer request as a short localized message, one
                // text for failure and one for success.
                if (!(bool)data["isSuccess"])
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_266"));
                }
                else
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_267"));
                }
            }
        }

        /// <summary>
        /// Handles replies from ServerManager: guild chat, red packs and guild room entry.
        /// </summary>
        private void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "guildRoomChat")
            {
                if ((bool)data["isSuccess"])
                {
                    this.DealGuildChatLineJsonArray(data["chatLineData"]);
                    Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshChatRoom");
                }
            }
            else if (eventName == "guildRoomChatCache")
            {
                if ((bool)data["isSuccess"])
                {
                    this.DealGuildChatCacheJsonArray(data["cacheList"]);
                }
            }
            else if (eventName == "sendRedPack" || eventName == "sendGuildRedPack")
            {
                if ((bool)data["isSuccess"])
                {
                    // Charges the diamond amount the server reports, not the amount passed to
                    // SendRedPack. For example, with Diamond 500 and "value" 120, the balance
                    // becomes 380. The subtraction goes through int and back to ObscuredInt.
                    int count = int.Parse(data["value"].ToString());
                    HeroInfo hero = User.Me.CurHero;
                    hero.Diamond =
                        (ObscuredInt)((int)hero.Diamond - count);
                }
            }
            else if (eventName == "openRedPack")
            {
                if ((bool)data["isSuccess"])
                {
                    this.DealRedPackDetail(data["redPackDetail"]);
                    Singleton<MMUIManager>.Instance.OpenWindow("RedPackOpenPopup");
                }
            }
            else if (eventName == "checkAllRedPack")
            {
                if ((bool)data["isSuccess"])
                {
                    this.DealRedPackCheck(data["resultList"]);
                    Singleton<MMUIManager>.Instance.OpenWindow("RedPackCheckPopup");
                }
            }
            else if (eventName == "getRedPackDiamond")
            {
                if ((bool)data["isSuccess"])
                {
                    // Credits the share recorded by the last openRedPack reply. For example, with
                    // a balance of 380 and waitingPack.MyDiamondCount of 25, the balance becomes
                    // 405.
                    HeroInfo hero = User.Me.CurHero;
                    hero.Diamond =
                         (ObscuredInt)((int)hero.Diamond + this.waitingPack.MyDiamondCount);
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_268"));
                }
            }
            else if (eventName == "enterGuildRoom")
            {
                if ((bool)data["isSuccess"])
                {
                    // Both flags are raised, so SendAChatMessage now posts to the guild. The
                    // shared cache is rebuilt from the guild lines below.
                    this.isInChatRoom = true;
                    this.isInGuildRoom = true;
                    this.CachedChatMsgList.Clear();
                    foreach (ChatLineData cLD in this.CurrentGuildChatLineDataList)
                    {
                        if (cLD.iscached)
                            this.CachedChatMsgList.Add(cLD);

                        List<ChatLineData> tempchatline = new List<ChatLineData>();

                        foreach (ChatLineData au in this.CachedChatMsgList)
                        {
                            if (au.iscached)
                                tempchatline.Add(au);
                        }

                        foreach (ChatLineData r in tempchatline)
                        {
                            this.CachedChatMsgList.Remove(r);
                        }
                    }
                    // World-room lines are cleared on entering the guild. The JoinGuildRoom event
                    // is raised before RefreshChatRoom, so listeners see the mode change before
                    // redrawing.
                    this.ResetCurrentChatLineData();
                    Singleton<MessageManager>.Instance.CastEvent("Data", "JoinGuildRoom");
                    Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshChatRoom");
                }
            }
        }

        /// <summary>
        /// isInChatRoom stays false until a room is entered. The reply is parsed by the
        /// getRoomDataList branch.
        /// </summary>
        public void GetRoomListDataFromServer()
        {
            this.isInChatRoom = false;
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            Singleton<ChatServerManager>.Instance.Send("getRoomDataList", requestData);
        }

        /// <summary>
        /// Only builds and sends the request; nothing is added locally. A line shows up in the
        /// lists only when a roomChat or guildRoomChat message is handled.
        /// </summary>
        public void SendAChatMessage(ChatLineData newchatline)
        {
            if (this.isInGuildRoom)
            {
                // The guild payload identifies the sender by the current hero's UUID and sends the
                // voice fields as their native JSON types.
                JsonData requestData = new JsonData();
                requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                requestData["Content"] = newchatline.Content;
                requestData["isVoiceMsg"] = newchatline.IsVoiceMessage;
                requestData["fileId"] = newchatline.VoiceMsgFileId;
                requestData["voiceMsgLength"] = newchatline.VoiceMsgLength;

                MonoSingleton<ServerManager>.Instance.Send("guildRoomChat", requestData);
            }
            else
            {
                // The world payload uses the line's SenderUUID for both "UUID" and "heroUUID". It
                // sends numbers and enums as strings and adds the current room and district IDs;
                // CurrentRoomData must be non-null here.
                JsonData requestData = new JsonData();
                requestData["UUID"] = newchatline.SenderUUID;
                requestData["heroUUID"] = newchatline.SenderUUID;
                requestData["senderName"] = newchatline.SenderName;
                requestData["senderVipLevel"] = newchatline.SendUserLevel.ToString();
                requestData["content"] = newchatline.Content;
                requestData["senderHeroType"] = newchatline.SenderHeroType.ToString();
                requestData["roomID"] = this.CurrentRoomData.ID.ToString();
                requestData["districtID"] = DistrictManager.CurDistrict.DisId.ToString();
                requestData["isVoiceMsg"] = newchatline.IsVoiceMessage;
                requestData["fileId"] = newchatline.VoiceMsgFileId;
                requestData["voiceMsgLength"] = newchatline.VoiceMsgLength;

                Singleton<ChatServerManager>.Instance.Send("roomChat", requestData);
            }
        }

        /// <summary>
        /// The reply goes to the enterRoom branch, which applies waitingRoomData and replaces the
        /// current lines with the room's cache.
        /// </summary>
        public void EnterARoom(int ID)
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            requestData["RoomId"] = ID.ToString();
            Singleton<ChatServerManager>.Instance.Send("enterRoom", requestData, "enterRoom");
        }

        /// <summary>
        /// Tells the game server, not the chat server, which world room is current. It is called
        /// after each successful room entry.
        /// </summary>
        public void UploadCurrentRoomID(int ID)
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            requestData["RoomId"] = ID.ToString();
            MonoSingleton<ServerManager>.Instance.Send("enterRoomSuccess", requestData);
        }

        /// <summary>
        /// Same payload as EnterARoom under a different event name. The reply follows the same
        /// path, including EnterRoomSuccess and the room-ID upload.
        /// </summary>
        public void EnterLastRoom(int ID)
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            requestData["RoomId"] = ID.ToString();
            Singleton<ChatServerManager>.Instance.Send("enterLastRoom", requestData, "enterLastRoom");
        }

        /// <summary>
        /// The name argument is not included in the request; only the hero and room IDs are sent.
        /// </summary>
        public void GetInitRoomChatCache(int ID, string name)
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            requestData["RoomId"] = ID.ToString();
            Singleton<ChatServerManager>.Instance.Send("getInitRoomChatCache", requestData, "getInitRoomChatCache");
        }

        /// <summary>
        /// Guild history comes from the game server, and only the hero UUID is needed.
        /// </summary>
        public void GetInitGuildRoomChatCache()
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getInitGuildRoomChatCache", requestData);
        }

        /// <summary>
        /// Sends the target player's UUID under the "HeroUUID" key. The banAPlayer branch reports
        /// the result.
        /// </summary>
        public void BanAPlayer(string UUID)
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = UUID;
            Singleton<ChatServerManager>.Instance.Send("banAPlayer", requestData, "banAPlayer");
        }

        /// <summary>
        /// The count and total diamonds are sent as decimal strings and the type as its enum name.
        /// The local balance changes only when the success reply arrives, using the server's
        /// figure.
        /// </summary>
        public void SendRedPack(string content, int totalNum, int diamond, RedPackTypeEnum type)
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            requestData["Content"] = content;
            requestData["TotalNum"] = totalNum.ToString();
            requestData["TotalDiamond"] = diamond.ToString();
            requestData["Type"] = type.ToString();
            MonoSingleton<ServerManager>.Instance.Send("sendRedPack", requestData, "sendRedPack");
        }

        /// <summary>
        /// Identical to SendRedPack except for the event name; the success reply is handled by the
        /// same branch.
        /// </summary>
        public void SendGuildRedPack(string content, int totalNum, int diamond, RedPackTypeEnum type)
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            requestData["Content"] = content;
            requestData["TotalNum"] = totalNum.ToString();
            requestData["TotalDiamond"] = diamond.ToString();
            requestData["Type"] = type.ToString();
            MonoSingleton<ServerManager>.Instance.Send("sendGuildRedPack", requestData, "sendGuildRedPack");
        }

        /// <summary>
        /// The reply fills waitingPack and opens RedPackOpenPopup; GetRedPackDiamond later relies
        /// on that state.
        /// </summary>
        public void OpenRedPack(int ID)
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            requestData["PackID"] = ID.ToString();
            MonoSingleton<ServerManager>.Instance.Send("openRedPack", requestData, "openRedPack");
        }

        public void CheckRedPackRemain()
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("checkAllRedPack", requestData, "checkAllRedPack");
        }

        /// <summary>
        /// Success is handled in OnServerMessage, which raises the guild flags and resets the world
        /// lines.
        /// </summary>
        public void EnterGuildRoom()
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("enterGuildRoom", requestData, "enterGuildRoom");
        }

        /// <summary>
        /// The diamond argument is sent to the server, but on success the local credit uses
        /// waitingPack.MyDiamondCount instead.
        /// </summary>
        public void GetRedPackDiamond(int packID, int diamond)
        {
            JsonData requestData = new JsonData();
            requestData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            requestData["packID"] = packID.ToString();
            requestData["diamond"] = diamond.ToString();
            MonoSingleton<ServerManager>.Instance.Send("getRedPackDiamond", requestData, "getRedPackDiamond");
        }

        /// <summary>
        /// Applies a confirmed room switch before the room's cache is parsed. It adopts
        /// waitingRoomData if set, clears the cache and world lines, and leaves guild mode.
        /// </summary>
        public void EnterRoomSuccess()
        {
            if (this.waitingRoomData != null)
                this.CurrentRoomData = this.waitingRoomData;
            this.isInChatRoom = true;
            this.CachedChatMsgList.Clear();

            this.ResetCurrentChatLineData();
            this.isInGuildRoom = false;
            Singleton<MessageManager>.Instance.CastEvent("Data", "EnterRoomSuccess");
        }

        public void ResetCurrentChatLineData()
        {
            this.CurrentChatLineDataList.Clear();
        }

        /// <summary>
        /// Keeps the newest 40 lines. Trace for 41 lines [a0..a40]: the shift gives [a1..a40, a40].
        /// Remove then deletes the first reference to a40, at index 39, which leaves [a1..a39,
        /// a40].
        /// </summary>
        public void AddANewChatLine(ChatLineData newChatLine)
        {
            this.CurrentChatLineDataList.Add(newChatLine);

            int MaxCount = 40;
            if (this.CurrentChatLineDataList.Count > MaxCount)
            {
                for (int i = 0; i < this.CurrentChatLineDataList.Count - 1; i++)
                {
                    this.CurrentChatLineDataList[i] = this.CurrentChatLineDataList[i + 1];
                }
                this.CurrentChatLineDataList.Remove(this.CurrentChatLineDataList[this.CurrentChatLineDataList.Count - 1]);
            }
        }

        /// <summary>
        /// Builds a fresh LuckyPackState from the openRedPack reply. Every numeric field goes
        /// through int.Parse and the type through Enum.Parse, so a missing or malformed field
        /// throws before the popup opens.
        /// </summary>
        private void DealRedPackDetail(JsonData data)
        {
            this.waitingPack = new LuckyPackState();
            waitingPack.SenderName = data["senderName"].ToString();
            waitingPack.Content = data["content"].ToString();
            waitingPack.MyDiamondCount = int.Parse(data["myDiamond"].ToString());
            waitingPack.RedPackTotal = int.Parse(data["totalDiamond"].ToString());
            waitingPack.curAttenderCount = int.Parse(data["curAttender"].ToString());
            waitingPack.curDiamondOut = int.Parse(data["curDiamond"].ToString());
            waitingPack.AttenderTotal = int.Parse(data["totalAttender"].ToString());
            waitingPack.RedPackType = (RedPackTypeEnum)Enum.Parse(typeof(RedPackTypeEnum), data["packType"].ToString());
            waitingPack.isDiamondGet = bool.Parse(data["isDiamondGet"].ToString());
            // Each record entry becomes one log line with the claimer's name and the diamonds they
            // received, kept in server order.
            JsonData recordData = data["recordData"];
            for (int i = 0; i < recordData.Count; i++)
            {
                string name = recordData[i]["name"].ToString();
                int value = int.Parse(recordData[i]["value"].ToString());
                LuckyPackLog newLog = new LuckyPackLog();
                newLog.Name = name;
                newLog.DiamondNum = value;
                waitingPack.LogList.Add(newLog);
            }
        }

        /// <summary>
        /// Replaces RedPackResultList with one ChatLineData per entry. The voice fields are fixed
        /// to false, empty and 0, the guild flag comes from the payload, and no block-list check is
        /// applied.
        /// </summary>
        private void DealRedPackCheck(JsonData data)
        {
            this.RedPackResultList.Clear();
            for (int i = 0; i < data.Count; i++)
            {
                JsonData item = data[i];
                string senderName = item["senderName"].ToString();
                int vipLevel = int.Parse(item["senderVipLevel"].ToString());
                string content = item["content"].ToString();
                string heroUUID = item["heroUUID"].ToString();
                bool isRecord = bool.Parse(item["isRecord"].ToString());
                string sendTime = item["sendTime"].ToString();
                DateTime newSendTime = TimeHelper.TimeStampToDateTime(sendTime);
                bool isGuildMessage = bool.Parse(item["isGuildMessage"].ToString());
                HeroType senderType = (HeroType)Enum.Parse(typeof(HeroType), item["senderHeroType"].ToString());
                ChatLineData newChatLine = new ChatLineData(senderName, vipLevel, content, heroUUID, newSendTime, isGuildMessage, senderType,false,string.Empty,0);
                newChatLine.chatLineType = (ChatLineTypeEnum)Enum.Parse(typeof(ChatLineTypeEnum), item["chatLineType"].ToString());
                // Pack total, attender count, type and ID are read only for redpack lines; other
                // line types leave them unset.
                if (newChatLine.chatLineType == ChatLineTypeEnum.redpack)
                {
                    newChatLine.RedPackTotal = int.Parse(item["diamondTotal"].ToString());
                    newChatLine.AttenderTotal = int.Parse(item["attenderTotal"].ToString());
                    newChatLine.RedPackType = (RedPackTypeEnum)Enum.Parse(typeof(RedPackTypeEnum), item["redpackType"].ToString());
                    newChatLine.RedPackID = int.Parse(item["redpackID"].ToString());
                }
                this.RedPackResultList.Add(newChatLine);
            }
        }

        /// <summary>
        /// Same trimming as AddANewChatLine with a cap of 30: the 31st line shifts the list left
        /// and the duplicate tail reference is removed, dropping the oldest line.
        /// </summary>
        public void AddANewGuildChatLine(ChatLineData newGuildChatLine)
        {
            this.CurrentGuildChatLineDataList.Add(newGuildChatLine);

            int MaxCount = 30;
            if (this.CurrentGuildChatLineDataList.Count > MaxCount)
            {
                for (int i = 0; i < this.CurrentGuildChatLineDataList.Count - 1; i++)
                {
                    this.CurrentGuildChatLineDataList[i] = this.CurrentGuildChatLineDataList[i + 1];
                }
                this.CurrentGuildChatLineDataList.Remove(this.CurrentGuildChatLineDataList[this.CurrentGuildChatLineDataList.Count - 1]);
            }
        }

        /// <summary>
        /// Only flips the flag and asks the UI to redraw; no request is sent.
        /// </summary>
        public void EnterAInitRoom()
        {
            this.isInChatRoom = true;
            Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshChatRoom");
        }

        /// <summary>
        /// An empty array keeps the current lines. A non-empty one replaces them, and each entry
        /// goes through DealChatLineJsonArray, so blocked senders are skipped and at most the
        /// newest 40 remain.
        /// </summary>
        private void DealRoomChatCacheJsonArray(JsonData data)
        {
            if (data.Count > 0)
                this.CurrentChatLineDataList.Clear();
            for (int i = 0; i < data.Count; i++)
            {
                JsonData tData = data[i];
                this.DealChatLineJsonArray(tData);
            }
            Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshChatRoom");

            // CacheGot is raised after RefreshChatRoom, on both the roomChatCache and the
            // enterRoom paths.
            Singleton<MessageManager>.Instance.CastEvent("Data", "CacheGot");
        }

        /// <summary>
        /// Same replace-if-non-empty rule as the room cache, but entries go through the guild
        /// parser and the 30-line cap, and no CacheGot event is raised.
        /// </summary>
        private void DealGuildChatCacheJsonArray(JsonData data)
        {
            if (data.Count > 0)
                this.CurrentGuildChatLineDataList.Clear();
            for (int i = 0; i < data.Count; i++)
            {
                JsonData tData = data[i];
                this.DealGuildChatLineJsonArray(tData);
            }
            Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshChatRoom");
        }

        /// <summary>
        /// Parses one guild line with the guild flag forced to true. All fields are parsed before
        /// the block-list check, so a malformed line from a blocked sender still throws.
        /// </summary>
        private void DealGuildChatLineJsonArray(JsonData data)
        {
            string senderName = data["senderName"].ToString();
            int vipLevel = int.Parse(data["senderVipLevel"].ToString());
            string content = data["content"].ToString();
            string heroUUID = data["heroUUID"].ToString();
            bool isRecord = bool.Parse(data["isRecord"].ToString());
            string sendTime = data["sendTime"].ToString();
            bool isVoiceMsg = (bool)data["isVoiceMsg"];
            string VoiceMsgFileId = data["fileId"].ToString();
            // The explicit cast requires "voiceMsgLength" to be a JSON integer. The other numeric
            // fields are parsed from text, so they may arrive as strings.
            int VoiceMsgLength = (int)data["voiceMsgLength"];
            DateTime newSendTime = TimeHelper.TimeStampToDateTime(sendTime);
            HeroType senderType = (HeroType)Enum.Parse(typeof(HeroType), data["senderHeroType"].ToString());

            ChatLineData newChatLine = new ChatLineData(senderName, vipLevel, content, heroUUID, newSendTime, true, senderType,isVoiceMsg,VoiceMsgFileId,VoiceMsgLength);
            newChatLine.chatLineType = (ChatLineTypeEnum)Enum.Parse(typeof(ChatLineTypeEnum), data["chatLineType"].ToString());
            if (newChatLine.chatLineType == ChatLineTypeEnum.redpack)
            {
                newChatLine.RedPackTotal = int.Parse(data["diamondTotal"].ToString());
                newChatLine.AttenderTotal = int.Parse(data["attenderTotal"].ToString());
                newChatLine.RedPackType = (RedPackTypeEnum)Enum.Parse(typeof(RedPackTypeEnum), data["redpackType"].ToString());
                newChatLine.RedPackID = int.Parse(data["redpackID"].ToString());
            }

            foreach (var blackListInfo in this.MyBlackList)
            {
                if (blackListInfo.HeroUUID == heroUUID)
                {
                    return;
                }
            }
            // The block-list check has already passed, so only accepted lines reach the capped
            // guild list.
            this.AddANewGuildChatLine(newChatLine);
            if (isRecord)
            {
                newChatLine.iscached = true;
            }
            // The shared cache is touched only while in guild mode. A record line evicts every
            // earlier flagged line, so at most one record line stays cached.
            if (this.isInGuildRoom)
            {
                if (isRecord)
                {
                    newChatLine.iscached = true;

                    List<ChatLineData> tempchatline = new List<ChatLineData>();

                    foreach (ChatLineData au in this.CachedChatMsgList)
                    {
                        if (au.iscached)
                            tempchatline.Add(au);
                    }

                    foreach (ChatLineData r in tempchatline)
                    {
                        this.CachedChatMsgList.Remove(r);
                    }

                    this.CachedChatMsgList.Add(newChatLine);
                }
                else
                {
                    this.CachedChatMsgList.Add(newChatLine);
                }
            }
        }


        /// <summary>
        /// Same parsing as the guild version with the guild flag false. The cache is updated
        /// whatever the current mode; a record line evicts earlier record lines, so [r1, n1, n2]
        /// plus record r2 gives [n1, n2, r2].
        /// </summary>
        private void DealChatLineJsonArray(JsonData data)
        {
            string senderName = data["senderName"].ToString();
            int vipLevel = int.Parse(data["senderVipLevel"].ToString());
            string content = data["content"].ToString();
            string heroUUID = data["heroUUID"].ToString();
            bool isRecord = bool.Parse(data["isRecord"].ToString());
            string sendTime = data["sendTime"].ToString();
            bool isVoiceMsg = (bool)data["isVoiceMsg"];
            string VoiceMsgFileId = data["fileId"].ToString();
            int VoiceMsgLength = (int)data["voiceMsgLength"];
            DateTime newSendTime = TimeHelper.TimeStampToDateTime(sendTime);
            HeroType senderType = (HeroType)Enum.Parse(typeof(HeroType), data["senderHeroType"].ToString());

            ChatLineData newChatLine = new ChatLineData(senderName, vipLevel, content, heroUUID, newSendTime, false, senderType,isVoiceMsg,VoiceMsgFileId,VoiceMsgLength);
            newChatLine.chatLineType = (ChatLineTypeEnum)Enum.Parse(typeof(ChatLineTypeEnum), data["chatLineType"].ToString());
            if (newChatLine.chatLineType == ChatLineTypeEnum.redpack)
            {
                newChatLine.RedPackTotal = int.Parse(data["diamondTotal"].ToString());
                newChatLine.AttenderTotal = int.Parse(data["attenderTotal"].ToString());
                newChatLine.RedPackType = (RedPackTypeEnum)Enum.Parse(typeof(RedPackTypeEnum), data["redpackType"].ToString());
                newChatLine.RedPackID = int.Parse(data["redpackID"].ToString());
            }

            foreach (var blackListInfo in this.MyBlackList)
            {
                if (blackListInfo.HeroUUID == heroUUID)
                {
                    return;
                }
            }
            this.AddANewChatLine(newChatLine);
            if (isRecord)
            {
                newChatLine.iscached = true;

                List<ChatLineData> tempchatline = new List<ChatLineData>();

                foreach (ChatLineData au in this.CachedChatMsgList)
                {
                    if (au.iscached)
                        tempchatline.Add(au);
                }

                foreach (ChatLineData r in tempchatline)
                {
                    this.CachedChatMsgList.Remove(r);
                }

                this.CachedChatMsgList.Add(newChatLine);
            }
            else
            {
                this.CachedChatMsgList.Add(newChatLine);
            }
        }

        /// <summary>
        /// The list is cleared before parsing, so an empty array leaves no rooms; the redraw
        /// follows the rebuild.
        /// </summary>
        private void DealRoomListJsonArray(JsonData data)
        {
            this.CurrentChatRoomDataList.Clear();
            for (int i = 0; i < data.Count; i++)
            {
                this.DealRoomJsonArray(data[i]);
            }
            Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshChatRoom");
        }

        /// <summary>
        /// RoomStatus 1, 2 and 3 map to low, medium and high; any other value, such as 0 or 4,
        /// stays low.
        /// </summary>
        private void DealRoomJsonArray(JsonData data)
        {
            int roomID = int.Parse(data["RoomId"].ToString());
            string roomName = data["RoomName"].ToString();
            int roomStatus = int.Parse(data["RoomStatus"].ToString());
            ChatRoomStatus newStatus = ChatRoomStatus.low;
            switch (roomStatus)
            {
                case 1:
                    newStatus = ChatRoomStatus.low;
                    break;
                case 2:
                    newStatus = ChatRoomStatus.medium;
                    break;
                case 3:
                    newStatus = ChatRoomStatus.high;
                    break;
            }
            ChatRoomData newRoomData = new ChatRoomData(roomID, roomName, newStatus);
            this.CurrentChatRoomDataList.Add(newRoomData);
        }

        /// <summary>
        /// Runs on the account data event. It requests re-entry into the last world room and
        /// records the author level. It leaves guild mode and fetches guild history only when
        /// "isInGuild" is true.
        /// </summary>
        private void DealInitRoomJsonArray(JsonData data)
        {
            JsonData guildInfo = data["guildSimpleData"];
            bool inGuild = bool.Parse(guildInfo["isInGuild"].ToString());
            int ID = int.Parse(data["RoomId"].ToString());
            string name = data["RoomName"].ToString();
            this.EnterLastRoom(ID);
            this.MyAuthor = (ChatterAuthor)Enum.Parse(typeof(ChatterAuthor), data["Author"].ToString());
            Singleton<MessageManager>.Instance.CastEvent("Data", "ExitGuildRoom");
            this.isInGuildRoom = false;
            
            if (inGuild)
            {
                this.GetInitGuildRoomChatCache();
            }

            // Set after the request is sent, with status forced to low. When the enterLastRoom
            // reply arrives with waitingRoomData unset, this room stays current and its ID is
            // uploaded.
            this.CurrentRoomData = new ChatRoomData(ID, name, ChatRoomStatus.low);
            Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshChatRoom");
        }

        /// <summary>
        /// Clears world lines, the room list and the cache. Guild lines, the block list and
        /// CurrentRoomData are left as they are.
        /// </summary>
        public void ResetChatRoomData()
        {
            this.CurrentChatLineDataList.Clear();
            this.CurrentChatRoomDataList.Clear();
            this.isInChatRoom = true;
            this.CachedChatMsgList.Clear();
        }

        /// <summary>
        /// The current server time is saved as DateTime.ToString() text under "_GuildChatLastTime";
        /// both loaders read it back with DateTime.Parse.
        /// </summary>
        public void SaveGuildChatLastTime()
        {
            this.GuildChatLastTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            string s = this.GuildChatLastTime.ToString();
            LocalSaveDataManager.Instance.SaveHeroData("_GuildChatLastTime", s);
        }

        public void SaveWorldChatLastTime()
        {
            this.WorldChatLastTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
        }

        /// <summary>
        /// When nothing is saved, the time falls back to the current server time.
        /// </summary>
        [SingletonDataAttribute("LoadData")]
        public void LoadGuildChatLastTime()
        {
            string s = LocalSaveDataManager.Instance.LoadHeroData<string>("_GuildChatLastTime");
            if (s == null)
            {
                this.ResetGuildChatLastTime();
            }
            else
            {
                this.GuildChatLastTime = DateTime.Parse(s);
            }
        }

        /// <summary>
        /// With no saved key, the in-memory list is left as it was. Otherwise it is replaced by
        /// copies of the saved entries.
        /// </summary>
        [SingletonDataAttribute("LoadData")]
        public void LoadBlackList()
        {
            if (!LocalSaveDataManager.Instance.ContainsKey("_BlackListData"))
            {
                return;
            }

            BlackListSaveData s = LocalSaveDataManager.Instance.LoadHeroData<BlackListSaveData>("_BlackListData");
            this.MyBlackList.Clear();
            foreach (BannedUserInfo info in s.BlackList)
            {
                BannedUserInfo newOne = new BannedUserInfo();
                newOne.HeroName = info.HeroName;
                newOne.HeroUUID = info.HeroUUID;
                newOne.HeroType = info.HeroType;
                this.MyBlackList.Add(newOne);
            }
        }

        /// <summary>
        /// Hero types other than the four listed are stored with an empty type name, and an already
        /// blocked UUID is added again. Re-entering the current room clears the world lines and
        /// reparses the room cache, which is now filtered by the updated list. CurrentRoomData must
        /// be set, and guild lines are not refiltered.
        /// </summary>
        public void AddToBlackList(string UUID,string name, HeroType heroType)
        {
            BannedUserInfo newUser = new BannedUserInfo();
            newUser.HeroName = name;
            newUser.HeroUUID = UUID;
            string heroTypeString = string.Empty;
            switch (heroType)
            {
                case HeroType.Archer:
                    heroTypeString = "Archer";
                    break;
                case HeroType.Knight:
                    heroTypeString = "Knight";
                    break;
                case HeroType.Mage:
                    heroTypeString = "Mage";
                    break;
                case HeroType.Warrior:
                    heroTypeString = "Warrior";
                    break;
            }
            newUser.HeroType = heroTypeString;
            this.MyBlackList.Add(newUser);
            this.SaveBlackListData();
            EnterARoom(CurrentRoomData.ID);// 刷新一下房间聊天
        }

        public void DeleteFromBlackList(string UUID)
        {
            BannedUserInfo deleteUser = new BannedUserInfo();
            bool hasDeleted = false;
            // The loop runs through the whole list, so with duplicate UUIDs the last match is the
            // one removed and earlier copies stay.
            foreach (BannedUserInfo blacker in MyBlackList)
            {
                if (blacker.HeroUUID == UUID)
                {
                    deleteUser = blacker;
                    hasDeleted = true;
                }
            }
            if (hasDeleted)
            MyBlackList.Remove(deleteUser);

            // Saves even when nothing matched, so the local and server copies are rewritten each
            // time.
            this.SaveBlackListData();
        }
        
        /// <summary>
        /// Copies each entry into a new save object, then stores it locally under "_BlackListData"
        /// and sends the same data to ServerDataManager.
        /// </summary>
        public void SaveBlackListData()
        {
            var s = new BlackListSaveData();
            s.BlackList.Clear();
            foreach (var info in this.MyBlackList)
            {
                BannedUserInfo newOne = new BannedUserInfo();
                newOne.HeroName = info.HeroName;
                newOne.HeroUUID = info.HeroUUID;
                newOne.HeroType = info.HeroType;
                s.BlackList.Add(newOne);
            }
            LocalSaveDataManager.Instance.SaveHeroData("_BlackListData", s);
            Singleton<ServerDataManager>.Instance.SaveBlackListData(s);
        }

        /// <summary>
        /// Also restores GuildChatLastTime, the same way LoadGuildChatLastTime does.
        /// </summary>
        public void LoadBlackListFromServer(JsonData data)
        {
            string s = LocalSaveDataManager.Instance.LoadHeroData<string>("_GuildChatLastTime");
            if (s == null)
            {
                this.ResetGuildChatLastTime();
            }
            else
            {
                this.GuildChatLastTime = DateTime.Parse(s);
            }

            // Checked through IDictionary.Contains because indexing a missing key on JsonData
            // throws. If the key is absent, the current list is kept.
            if (((System.Collections.IDictionary)data).Contains("blackListData"))
            {
                // "blackListData" holds JSON text that is deserialized into BlackListSaveData. The
                // result replaces the list, and SaveBlackListData then writes it locally and sends
                // it back to the server.
                var da = data["blackListData"].ToString();
                var sta = JsonHelper.Deserialize<BlackListSaveData>(da);

                this.MyBlackList.Clear();
                foreach (BannedUserInfo info in sta.BlackList)
                {
                    BannedUserInfo newOne = new BannedUserInfo();
                    newOne.HeroName = info.HeroName;
                    newOne.HeroUUID = info.HeroUUID;
                    newOne.HeroType = info.HeroType;
                    this.MyBlackList.Add(newOne);
                }
                this.SaveBlackListData();
            }
        }

        private void ResetBlackListData()
        {
            this.MyBlackList.Clear();
        }

        private void ResetGuildChatLastTime()
        {
            this.GuildChatLastTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
        }

        /// <summary>
        /// Counts non-overlapping occurrences of each emotion text and sums them over all emotions.
        /// For example, ":):)a:)" with an entry ":)" gives 3. If one emotion text is contained in
        /// another, the shared characters are counted for both.
        /// </summary>
        public int CountEmotion(string str)
        {
            List<EmotionBaseInfo> infos = MonoSingleton<LocalData>.Instance.EmotionInfoList;

            int count = 0;
             
            foreach (EmotionBaseInfo info in infos)
            {
                string temp = str;
                while (temp.IndexOf(info.EmoText) != -1)
                {
                    count++;
                    temp = temp.Substring(temp.IndexOf(info.EmoText) + info.EmoText.Length);
                }
            }

            return count;
        }

        /// <summary>
        /// A new hero starts with the guild chat time set to the current server time and an empty
        /// block list.
        /// </summary>
        [SingletonDataAttribute("NewHeroData")]
        public void InitNewHeroData()
        {
            this.ResetGuildChatLastTime();
            this.ResetBlackListData();
        }
    }
}
