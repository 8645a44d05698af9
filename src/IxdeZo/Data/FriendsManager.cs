// The friends: the friend list, the requests received and the recommended players, asking for and removing friends, and showing a player's profile.
using System;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Utils;
using LitJson;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class FriendsManager : Singleton<FriendsManager>
    {
        /// <summary>
        /// Only DealLists fills these, from a server reply. All three are cleared for a new hero
        /// and replaced whole by every reply that carries friendList.
        /// </summary>
        public List<FriendInfo> FriendsList = new List<FriendInfo>();
        public List<FriendRequestInfo> FriendRequestList = new List<FriendRequestInfo>();
        public List<FriendInfo> RecommendFriendList = new List<FriendInfo>();

        [SingletonData("InitEventListener", new string[0])]
        public override void InitEventListener()
        {
            // Replies to every request in this class arrive through OnServerMessage. Each server
            // data event refetches the lists, and GetFriendList reads User.Me.CurHero, so the hero
            // must be set when that event fires.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<AccountManager>.Instance.ServerDataEvent += data => GetFriendList();
        }

        [SingletonData("NewHeroData", new string[0])]
        public override void InitNewHeroData()
        {
            FriendsList.Clear();
            FriendRequestList.Clear();
            RecommendFriendList.Clear();
        }

        /// <summary>
        /// Asks for the friends, the requests and the recommended players, at each login and refresh. It waits for no reply,
        /// so it does not take the place of the request a refresh sends again (ServerManager.CachedRequest).
        /// </summary>
        public void GetFriendList()
        {
            // Sent straight to ServerManager rather than through Send, so no third argument is
            // passed, unlike the requests below.
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getFriendList", data);
        }

        public void SendFriendRequest(FriendInfo friend)
        {
            // An existing friend is skipped here with no message and no request; anyone else,
            // including someone already asked, goes to the server.
            if (FriendsList.Exists(f => f.UUID == friend.UUID))
            {
                return;
            }
            JsonData data = new JsonData();
            data["TargetUUID"] = friend.UUID;
            Send("sendFriendRequest", data);
        }

        public void DeleteFriend(List<FriendInfo> friends)
        {
            JsonData data = new JsonData();
            JsonData list = new JsonData();
            // Setting the array type first means TargetUUIDList holds an array even when friends
            // is empty, so one request covers any number of removals.
            list.SetJsonType(JsonType.Array);
            foreach (FriendInfo friend in friends)
            {
                list.Add(friend.UUID);
            }
            data["TargetUUIDList"] = list;
            Send("deleteFriend", data);
        }

        /// <summary>
        /// Kept between ShowSimpleInfo and the getPlayerInfo reply. Only one value is held, so a
        /// second call before the first reply changes the buttons that the first profile opens
        /// with.
        /// </summary>
        private int pendingInfoType;

        /// <summary>
        /// Asks for the player's profile; the reply opens it with the buttons of infoType (0 none,
        /// 1 the friend request unless already friends, 2 also the black list; by default 1 for a
        /// friend and 2 for anyone else).
        /// </summary>
        public void ShowSimpleInfo(FriendInfo friend, int infoType = -1)
        {
            pendingInfoType = infoType;
            JsonData data = new JsonData();
            data["TargetUUID"] = friend.UUID;
            Send("getPlayerInfo", data);
        }

        /// <summary>
        /// Adds the sender's HeroUUID to the payload, then passes the event name to
        /// ServerManager.Send as its third argument as well.
        /// </summary>
        private static void Send(string eventName, JsonData data)
        {
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send(eventName, data, eventName);
        }

        private void OnServerMessage(string eventName, JsonData data)
        {
            switch (eventName)
            {
                case "getFriendList":
                case "sendFriendRequest":
                case "deleteFriend":
                    // The three list events share one path: on failure the server's error text is
                    // shown, and nothing is updated or announced.
                    if (!(bool)data["isSuccess"])
                    {
                        MessageHelper.ShowShortMessage(data["error"].ToString());
                        return;
                    }
                    // A successful reply without friendList leaves all three lists as they were.
                    if (data.ContainsKey("friendList"))
                    {
                        DealLists(data);
                    }
                    // After a delete, the friends page's pending delete selection is emptied
                    // whether or not new lists came back.
                    if (eventName == "deleteFriend")
                    {
                        FriendListPageTempClear();
                    }
                    // Listeners on the Data channel get the event name after any list update
                    // above.
                    Singleton<MessageManager>.Instance.CastEvent("Data", eventName);
                    break;
                case "getPlayerInfo":
                    if (!(bool)data["isSuccess"])
                    {
                        MessageHelper.ShowShortMessage(data["error"].ToString());
                        return;
                    }
                    PvpSimpleInfo player = ReadPlayer(data["playerInfo"]);
                    // The friend check runs when the reply arrives, against the list at that
                    // moment; e.g. -1 for someone in FriendsList becomes 1.
                    int infoType = pendingInfoType;
                    if (infoType < 0)
                    {
                        infoType = FriendsList.Exists(f => f.UUID == player.HeroUUID) ? 1 : 2;
                    }
                    Singleton<MMUIManager>.Instance.OpenWindow("CommonHeroInfoPopup", MMUIHelper.Hash("Hero", player, "InfoType", infoType));
                    break;
            }
        }

        private static void FriendListPageTempClear()
        {
            IxdeZo.UI.FriendListPageUI.tempDeleteList.Clear();
        }

        /// <summary>
        /// Reads "friendList", "requestList" and "recommendList".
        /// </summary>
        private void DealLists(JsonData data)
        {
            FriendsList.Clear();
            JsonData friends = data["friendList"];
            for (int i = 0; i < friends.Count; i++)
            {
                JsonData f = friends[i];
                // Every field is required: a missing key or non-numeric text throws, stopping
                // DealLists partway with the earlier lists already replaced and the later ones
                // untouched.
                FriendsList.Add(new FriendInfo(f["UUID"].ToString(), f["Name"].ToString(), ReadType(f), Int(f, "Power"), Int(f, "CurLevel"),
                    TimeHelper.TimeStampToDateTime(f["OfflineTime"].ToString()), (bool)f["IsSendToday"], Int(f, "ReceiveState"), Int(f, "Likability"),
                    Int(f, "CardType"), Int(f, "Privilege"), Int(f, "UpgradeLevel")));
            }
            FriendRequestList.Clear();
            JsonData requests = data["requestList"];
            for (int i = 0; i < requests.Count; i++)
            {
                JsonData r = requests[i];
                // Requests carry their RequestId and, unlike friends, no daily-send flag, receive
                // state or likability.
                FriendRequestList.Add(new FriendRequestInfo(r["RequestId"].ToString(), r["UUID"].ToString(), r["Name"].ToString(), ReadType(r), Int(r, "Power"),
                    Int(r, "CurLevel"), TimeHelper.TimeStampToDateTime(r["OfflineTime"].ToString()), Int(r, "CardType"), Int(r, "Privilege"), Int(r, "UpgradeLevel")));
            }
            RecommendFriendList.Clear();
            JsonData recommends = data["recommendList"];
            for (int i = 0; i < recommends.Count; i++)
            {
                JsonData f = recommends[i];
                FriendInfo info = new FriendInfo(f["UUID"].ToString(), f["Name"].ToString(), ReadType(f), Int(f, "Power"), Int(f, "CurLevel"),
                    TimeHelper.TimeStampToDateTime(f["OfflineTime"].ToString()), Int(f, "CardType"), Int(f, "Privilege"), Int(f, "UpgradeLevel"));
                // IsApply is optional in the reply and is false when absent.
                info.IsApply = f.ContainsKey("IsApply") && (bool)f["IsApply"];
                RecommendFriendList.Add(info);
            }
        }

        /// <summary>
        /// A profile: leaderboard-style fields plus the player's guild.
        /// </summary>
        private static PvpSimpleInfo ReadPlayer(JsonData p)
        {
            PvpSimpleInfo player = new PvpSimpleInfo(p["HeroUUID"].ToString(), Int(p, "Power"), p["Name"].ToString(), ReadType(p), Int(p, "CurLevel"),
                Int(p, "PvpRank"), Int(p, "CardType"), Int(p, "Privilege"), Int(p, "UpgradeLevel"), Int(p, "CurMaxStage"), Int(p, "BonusScore"));
            // Guild name and icon are read only for a player in a guild; otherwise
            // MySimpleGuildData keeps the values it was constructed with.
            if (p.ContainsKey("guildSimpleData"))
            {
                JsonData guild = p["guildSimpleData"];
                player.MySimpleGuildData.IsInGuild = (bool)guild["isInGuild"];
                if (player.MySimpleGuildData.IsInGuild)
                {
                    player.MySimpleGuildData.GuildName = guild["GuildName"].ToString();
                    player.MySimpleGuildData.GuildIconID = Int(guild, "GuildIconID");
                }
            }
            return player;
        }

        private static HeroType ReadType(JsonData data)
        {
            // The server's HeroType must match an enum name in exact case, such as "Mage";
            // Enum.Parse throws on an unknown name.
            return (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
        }

        private static int Int(JsonData data, string key)
        {
            // Parses the text form, so both JSON numbers and numeric strings are accepted;
            // int.Parse throws on fractional or empty values.
            return int.Parse(data[key].ToString());
        }
    }
}
