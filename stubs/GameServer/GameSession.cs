// Stand-in for the game server's district WebSocket: answers the client's events from the store (in memory, or kept in a file).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;

namespace GameServer
{
    public class GameSession
    {
        /// <summary>Events whose payload is the hero's saved data, returned as recoveryData under the same name.</summary>
        public static readonly HashSet<string> SaveEvents = new HashSet<string>
        {
            "heroCommonData", "heroEquipData", "heroFashionData", "heroGeniusData", "heroSkillData", "heroRefineData",
            "heroItemData", "heroAttriData", "heroArtifactData", "heroDungeonData", "heroTotalAttri", "commonStoreData",
            "dressStoreData", "geniusStoreData", "guildStoreData", "worldStoreData", "battleStoreData", "taskData",
            "guildTaskCommonData", "guildTaskListData", "gameStatisticData", "dailyResetData", "signUpSaveData",
            "upgradeData", "teamSecretData", "privilegeRewardData", "magicCardData", "guiderData", "offlineRewardData",
            "edStageChestData", "happySeven", "petSlot", "petData", "petFrag", "petDrawing", "petEgg", "petGift",
            "purchaseSevenDaily", "saveGuildCommonData", "saveGuildBossRewardData", "saveWorldBossData",
            "saveBlackListData", "saveAllJewelData", "saveEquipedJewelData", "saveBagJewelData", "jewelTaskData",
            "petActivityData", "saveGameCountData", "totemData", "adventureData", "gameSettingData", "fbFriendsData",
            "activityData"
        };

        /// <summary>Events that save one part of the hero's activity data (event name, field), returned in recoveryData.heroOtherRewardsData.</summary>
        public static readonly Dictionary<string, string> OtherRewardEvents = new Dictionary<string, string>
        {
            { "updateHeroPlate", "plate" }, { "updateHeroPriviPlate", "privilege_plate" }, { "updateHeroPetActivity", "pet_activity" },
            { "updateHeroWeeklyActivity", "weekly_activity" }, { "updateHeroDevelopFund", "develop_fund" }
        };

        private readonly WebSocket socket;
        private readonly ServerApp app;
        private readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
        private AccountRecord account;
        private HeroRecord hero;
        private string passKey;
        private string passStamp;
        /// <summary>The chat room the client says it is in (enterRoomSuccess).</summary>
        private string chatRoomId = "";
        /// <summary>The day (UTC, yyyy-MM-dd) this session last told the client a new day had begun for the hero.</summary>
        private string toldDay = "";
        /// <summary>This session's place in the login queue (-1: not queued yet, 0: its turn has come).</summary>
        private volatile int queuePlace = -1;

        /// <summary>The hero this session plays (null before selectHero).</summary>
        public HeroRecord Hero
        {
            get { return hero; }
        }

        public GameSession(WebSocket socket, ServerApp app)
        {
            this.socket = socket;
            this.app = app;
        }

        public async Task Run(CancellationToken stop)
        {
            var heartBeat = HeartBeatLoop(stop);
            var newDay = NewDayLoop(stop);
            var buffer = new byte[1 << 16];
            var message = new List<byte>();
            try
            {
                while (socket.State == WebSocketState.Open && !stop.IsCancellationRequested)
                {
                    var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), stop);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        if (socket.State == WebSocketState.CloseReceived)
                        {
                            await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
                        }
                        break;
                    }
                    message.AddRange(new ArraySegment<byte>(buffer, 0, result.Count));
                    if (!result.EndOfMessage)
                    {
                        continue;
                    }
                    var text = Encoding.UTF8.GetString(message.ToArray());
                    message.Clear();
                    try
                    {
                        await Handle(text);
                    }
                    catch (Exception e) when (!(e is WebSocketException))
                    {
                        app.Log("error in " + text + ": " + e);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (WebSocketException)
            {
            }
            if (hero != null)
            {
                hero.LastTime = Clock.Now();
                app.Store.Write();
            }
        }

        private async Task HeartBeatLoop(CancellationToken stop)
        {
            try
            {
                while (socket.State == WebSocketState.Open && !stop.IsCancellationRequested)
                {
                    await Task.Delay(app.HeartBeatSeconds * 1000, stop);
                    await Reply("heartBeat", new JsonData(true), false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A new day for the hero in play (its daily reset not confirmed today) is pushed once a day: "needRefreshCommonData"
        /// (the client resets its daily counters and confirms) and "needRefreshSignUp" (the client asks for a refresh).
        /// </summary>
        private async Task NewDayLoop(CancellationToken stop)
        {
            try
            {
                while (socket.State == WebSocketState.Open && !stop.IsCancellationRequested)
                {
                    await Task.Delay(1000, stop);
                    string today = Clock.Today();
                    if (hero != null && hero.DailyResetDay != today && toldDay != today)
                    {
                        toldDay = today;
                        await Reply("needRefreshCommonData", Obj("isSuccess", true));
                        await Reply("needRefreshSignUp", Obj("isSuccess", true));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private async Task Handle(string text)
        {
            JsonData envelope;
            try
            {
                envelope = JsonMapper.ToObject(text);
            }
            catch (Exception)
            {
                return;
            }
            if (!envelope.IsObject || !envelope.ContainsKey("eventName"))
            {
                return;
            }
            string eventName = envelope["eventName"].ToString();
            JsonData data = envelope.ContainsKey("data") ? envelope["data"] : null;
            app.Store.Record(eventName, data);
            app.Log("ws <- " + eventName);

            switch (eventName)
            {
                case "login":
                    await Login(data);
                    break;
                case "getWaitingStatus":
                    await WaitingStatus(data);
                    break;
                case "createHero":
                    await CreateHero(data);
                    break;
                case "selectHero":
                    await SelectHero(data);
                    break;
                case "refresh":
                    await Refresh(data);
                    break;
                case "reConnect":
                    await ReConnect(data);
                    break;
                case "recoveryData":
                    await Reply("recoveryData", Obj("recoveryData", hero != null ? app.Store.RecoveryData(hero) : EmptyObject()));
                    break;
                case "newLogout":
                    if (hero != null)
                    {
                        hero.LastTime = Clock.Now();
                        app.Store.Write();
                    }
                    hero = null;
                    passKey = null;
                    await Reply("logout", Obj("isSuccess", true));
                    break;
                case "switchOut":
                    if (hero != null)
                    {
                        hero.LastTime = Clock.Now();
                        app.Store.Write();
                    }
                    break;
                case "confirmRefresh":
                    // The client has applied the daily reset; the next login of the day does not ask again.
                    if (hero != null)
                    {
                        hero.DailyResetDay = Clock.Today();
                        app.Store.Write();
                    }
                    break;
                case "recordDrawing":
                case "recordStore":
                    if (hero != null && data != null)
                    {
                        hero.Records.Add(data.ToJson());
                        app.Store.Write();
                    }
                    break;
                case "changeName":
                    await ChangeName(Field(data, "NewName"));
                    break;
                case "getMailList":
                    await Reply(eventName, Obj("isSuccess", hero != null, "emailData", MailList()));
                    break;
                case "receiveMailReward":
                    await ReceiveMail(Field(data, "mailId"));
                    break;
                case "batchReceive":
                    await BatchReceive();
                    break;
                case "getOrderID":
                case "getMiOrderID":
                case "getIxviVexOrderID":
                case "getLinYouOrderID":
                case "getYueWenOrderID":
                case "getSamsungOrderID":
                case "getSanxiangOrderID":
                case "getEwanOrderID":
                case "getFanSDKOrderID":
                case "getBratezoOrderID":
                    await Reply(eventName, ChannelOrder(data));
                    break;
                case "getFriendList":
                    await Reply("getFriendList", FriendLists());
                    break;
                case "sendFriendRequest":
                    await SendFriendRequest(Field(data, "TargetUUID"));
                    break;
                case "deleteFriend":
                    if (hero != null && data != null && data.ContainsKey("TargetUUIDList"))
                    {
                        for (int i = 0; i < data["TargetUUIDList"].Count; i++)
                        {
                            var other = app.Store.FindHero(data["TargetUUIDList"][i].ToString());
                            hero.Friends.Remove(data["TargetUUIDList"][i].ToString());
                            if (other != null)
                            {
                                other.Friends.Remove(hero.HeroUUID);
                            }
                        }
                        app.Store.Write();
                    }
                    await Reply("deleteFriend", FriendLists());
                    break;
                case "getPlayerInfo":
                    await PlayerInfo(Field(data, "TargetUUID"));
                    break;
                case "enterRoomSuccess":
                    chatRoomId = Field(data, "RoomId") ?? "";
                    break;
                case "sendRedPack":
                    await SendRedPack(data);
                    break;
                case "openRedPack":
                    await OpenRedPack(Field(data, "PackID"));
                    break;
                case "checkAllRedPack":
                    var packs = EmptyArray();
                    lock (app.Store.RedPacks)
                    {
                        foreach (var pack in app.Store.RedPacks.FindAll(r => r.RoomId == chatRoomId && r.Opened.Count < r.TotalNum))
                        {
                            packs.Add(RedPackLine(pack));
                        }
                    }
                    await Reply("checkAllRedPack", Obj("isSuccess", true, "resultList", packs));
                    break;
                case "getRedPackDiamond":
                    // The share was taken when the pack was opened.
                    await Reply("getRedPackDiamond", Obj("isSuccess", true));
                    break;
                case "getActivityReward":
                    string refused = hero == null ? "no hero" : Activities.Claim(hero, app.ActivityIds, (int)data["ActivityId"], (int)data["DetailId"]);
                    app.Store.Write();
                    await Reply("getActivityReward", refused == null ? Obj("isSuccess", true) : Obj("isSuccess", false, "error", refused));
                    break;
                case "changeCode":
                    await Reply("changeCode", hero == null ? Obj("isSuccess", false, "error", "no hero") : Activities.ChangeCode(hero, Field(data, "Code")));
                    app.Store.Write();
                    break;
                case "getHeroActivityData":
                    await Reply("getHeroActivityData", Obj("isSuccess", true, "heroActivityData", Activities.HeroActivityData(hero, app.ActivityIds)));
                    break;
                case "logConsumeMoney":
                    if (hero != null)
                    {
                        string day = Clock.Today();
                        int spent;
                        hero.DiamondsSpent.TryGetValue(day, out spent);
                        hero.DiamondsSpent[day] = spent + (int)data["count"];
                        app.Store.Write();
                    }
                    break;
                case "getActivityPowerRank":
                    await Reply(eventName, Ranks.Board(app.Store, hero, "power"));
                    break;
                case "shakeHand":
                    await Reply(eventName, Obj("isSuccess", hero != null));
                    break;
                case "recordPetActivity":
                    if (hero != null)
                    {
                        hero.PetActivityScore = (int)data["AfterScore"];
                        app.Store.Write();
                    }
                    await Reply(eventName, Obj("isSuccess", hero != null));
                    break;
                case "getPetActivityRank":
                    await Reply(eventName, Ranks.PetBoard(app.Store, hero));
                    break;
                case "getPvpDamageRank":
                    await Reply(eventName, Ranks.PvpDamageBoard(app.Store, hero));
                    break;
                case "getTotalPurchaseRank":
                case "getOnePurchaseRank":
                case "getAllCostRank":
                case "getOneCostRank":
                    await Reply(eventName, Ranks.ValueBoard(app.Store, hero, eventName));
                    break;
                case "getPowerRank":
                case "getStageRank":
                case "getBonusRank":
                    await Reply(eventName, Ranks.Board(app.Store, hero, eventName.Substring(3, eventName.Length - 7).ToLower()));
                    break;
                case "getGuildTotalPowerRank":
                case "getGuildBattleTotalRank":
                    GuildBattle.Settle(app);
                    await Reply(eventName, Ranks.GuildBoard(app.Store, hero, eventName));
                    break;
                case "getPvpOpponents":
                case "startPvp":
                case "pvpResult":
                case "getPvpRecord":
                case "getPvpRank":
                    await Pvp(eventName, data);
                    break;
                case "getInvadeInfo":
                case "getAnInvade":
                case "invadePlayer":
                case "invadeResult":
                    await Invade(eventName, data);
                    break;
                case "getServerStatus":
                    await Reply("getServerStatus", new JsonData(true));
                    break;
                case "setDataTick":
                    if (hero != null && data != null && data.ContainsKey("tick"))
                    {
                        hero.Tick = data["tick"].ToString();
                        app.Store.Write();
                    }
                    break;
                case "getGuildList":
                case "searchGuild":
                case "createGuild":
                case "joinGuild":
                case "getGuildMainData":
                case "guildDonate":
                case "getGuildMemberList":
                case "getGuildBossData":
                case "startGuildBossFight":
                case "uploadGuildBossDamage":
                case "sendGeniusFrag":
                    await GuildEvent(eventName, data);
                    break;
                case "getWorldBossData":
                case "startWorldBossFight":
                case "uploadWorldBossDamage":
                    await Reply(eventName, WorldBoss.Event(app.Store, hero, eventName, data));
                    break;
                case "getGuildBattleBasicData":
                case "uploadEnlistInfo":
                case "getPrepareStageInfo":
                case "getFightStageInfo":
                case "getReportStageInfo":
                case "getLastReportDetailInfo":
                case "getEncourageLogInfo":
                case "getPlayerDetailInfo":
                case "uploadMyCurrentInfo":
                case "attackAGuard":
                case "uploadAttackResult":
                case "addGuardToBuild":
                case "retreatGuardFromBuild":
                case "doHPEncourage":
                case "doAtkEncourage":
                case "refreshSoulCoinNum":
                case "battleStorePurchase":
                case "cosumeSoulCoin":
                    await GuildBattleEvent(eventName, data);
                    break;
                case "getQuickSDKOrderID":
                    await Reply(eventName, Purchases.IssueOrder(hero, data));
                    app.Store.Write();
                    break;
                case "buy":
                    // The client's SDK says it paid for the product: a paid order of it not delivered yet is sent again.
                    var bought = Purchases.PaidOrder(hero, o => !o.Received && o.ProductId == Field(data, "ProductId"));
                    if (bought != null)
                    {
                        await Reply("buy", Purchases.BuyData(hero, bought));
                    }
                    break;
                case "queryOrder":
                case "queryIOSOrder":
                case "queryGooglePlayOrder":
                    // A paid order is confirmed (its mail is sent again while unclaimed); an unpaid or unknown one is not.
                    var queried = Purchases.PaidOrder(hero, o => o.OrderId == Field(data, "cpOrderId"));
                    if (queried != null && !queried.Received)
                    {
                        await Reply("buy", Purchases.BuyData(hero, queried));
                    }
                    await Reply(eventName, Obj("isSuccess", queried != null));
                    break;
                case "cheatSuspection":
                    if (account != null)
                    {
                        account.CheatReports.Add(data == null ? "" : data.ToJson());
                        app.Store.Write();
                        app.Log("cheat report: " + (data == null ? "" : data.ToJson()));
                    }
                    break;
                default:
                    if (SaveEvents.Contains(eventName) && hero != null && data != null)
                    {
                        app.Store.Save(hero, eventName, data);
                    }
                    else if (OtherRewardEvents.ContainsKey(eventName) && hero != null && data != null && data.ContainsKey(OtherRewardEvents[eventName]))
                    {
                        app.Store.SaveOtherReward(hero, OtherRewardEvents[eventName], data[OtherRewardEvents[eventName]]);
                    }
                    break;
            }
        }

        private async Task Login(JsonData data)
        {
            string userName = Field(data, "userName");
            if (string.IsNullOrEmpty(userName))
            {
                await Reply("login", Obj("isSuccess", false, "errorCode", 999, "errorInfo", "userName is missing"));
                return;
            }
            int versionCode;
            if (!int.TryParse(Field(data, "versionCode"), out versionCode) || versionCode < app.MinVersionCode)
            {
                await Reply("login", Obj("isSuccess", false, "errorCode", 0, "url", app.UpdateUrl));
                return;
            }
            if (string.IsNullOrEmpty(Field(data, "deviceId")) || (app.AppSign != null && Field(data, "androidSign") != app.AppSign))
            {
                await Reply("login", Obj("isSuccess", false, "errorCode", -1));
                return;
            }
            bool created;
            var found = app.Store.GetOrCreateAccount(userName, out created);
            if (found.CheatReports.Count > 0)
            {
                await Reply("login", Obj("isSuccess", false, "errorCode", 1));
                return;
            }
            if (found.Locked)
            {
                await Reply("login", Obj("isSuccess", false, "errorCode", 999, "errorInfo", "account locked"));
                return;
            }
            account = found;
            var heroes = new JsonData();
            heroes.SetJsonType(JsonType.Array);
            foreach (var h in account.Heroes)
            {
                heroes.Add(HeroBase(h));
            }
            await Reply("login", Obj("isSuccess", true, "userHeroInfo", heroes, "userId", account.UserId, "isRegister", created));
        }

        private JsonData HeroBase(HeroRecord h)
        {
            var attri = h.Saved.ContainsKey("heroAttriData") ? h.Saved["heroAttriData"] : null;
            var baseData = Obj("HeroUUID", h.HeroUUID, "UserHeroName", h.UserHeroName, "UserHeroPower", h.UserHeroPower.ToString(),
                "HeroType", h.HeroType, "UserHeroLevel", h.UserHeroLevel.ToString());
            foreach (var name in new[] { "Intelligence", "Strength", "Agility", "Luck", "Spirit", "Stamina" })
            {
                double value = 0;
                if (attri != null && attri.ContainsKey(name))
                {
                    double.TryParse(attri[name].ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                }
                baseData[name] = value;
            }
            return baseData;
        }

        /// <summary>A new name for the hero: refused when empty or another hero's. The client takes the price in diamonds once it is done.</summary>
        private async Task ChangeName(string newName)
        {
            if (hero == null || string.IsNullOrEmpty(newName) || app.Store.NameTaken(newName))
            {
                await Reply("changeName", Obj("isSuccess", false, "error", hero == null ? "no hero" : string.IsNullOrEmpty(newName) ? "Enter a name." : "This name is taken."));
                return;
            }
            hero.UserHeroName = newName;
            app.Store.Write();
            await Reply("changeName", Obj("isSuccess", true, "newName", newName));
        }

        /// <summary>A mail as the client reads it.</summary>
        private static JsonData MailData(MailRecord mail)
        {
            var rewards = EmptyArray();
            mail.Rewards.ForEach(r => rewards.Add(JsonMapper.ToObject(r)));
            return Obj("MailId", mail.MailId, "MailTitle", mail.MailTitle, "MailText", mail.MailText, "SenderName", mail.SenderName,
                "SendTime", mail.SendTime, "IsReceived", mail.IsReceived, "Tag", mail.Tag, "RewardInMailList", rewards);
        }

        /// <summary>The hero's mails (emailData).</summary>
        private JsonData MailList()
        {
            var list = EmptyArray();
            if (hero != null)
            {
                hero.Mails.ForEach(m => list.Add(MailData(m)));
            }
            return list;
        }

        /// <summary>A mail's rewards are given once: a mail not there or already received is refused.</summary>
        private async Task ReceiveMail(string mailId)
        {
            var mail = hero == null ? null : hero.Mails.Find(m => m.MailId == mailId);
            if (mail == null || mail.IsReceived)
            {
                await Reply("receiveMailReward", Obj("isSuccess", false, "error", mail == null ? "No such mail." : "This mail was already received."));
                return;
            }
            mail.IsReceived = true;
            // A purchase mail received delivers its order.
            lock (hero.Orders)
            {
                hero.Orders.FindAll(o => o.Paid && o.MailId.ToString() == mailId).ForEach(o => o.Received = true);
            }
            app.Store.Write();
            await Reply("receiveMailReward", Obj("isSuccess", true, "mail", MailData(mail)));
        }

        /// <summary>Receives every normal mail not received yet (purchase and compensation mails are received one by one).</summary>
        private async Task BatchReceive()
        {
            var received = EmptyArray();
            if (hero != null)
            {
                foreach (var mail in hero.Mails.FindAll(m => !m.IsReceived && m.Tag == "Normal"))
                {
                    mail.IsReceived = true;
                    received.Add(MailData(mail));
                }
                app.Store.Write();
            }
            await Reply("batchReceive", Obj("isSuccess", hero != null, "MailList", received));
        }

        /// <summary>
        /// A friend request: to oneself or a hero that is not there it is refused; to a hero whose own request waits for this
        /// one the two become friends; otherwise it waits in the target's requests.
        /// </summary>
        /// <summary>
        /// A channel order: the request's product, price, role and server with a new order id and the address the channel's
        /// billing would notify; the channels' billing stand-ins never pay, so no order is kept.
        /// </summary>
        private JsonData ChannelOrder(JsonData data)
        {
            var order = Obj("isSuccess", hero != null && data != null, "orderID", Guid.NewGuid().ToString("N"), "notifyUrl", app.BaseUrl + "order/notify", "gameID", "standin", "data", "");
            foreach (var field in new[] { "userID", "productID", "productName", "productDesc", "money", "roleID", "roleName", "serverID", "serverName", "extension" })
            {
                if (data != null && data.ContainsKey(field))
                {
                    order[field] = data[field];
                }
            }
            return order;
        }

        private async Task SendFriendRequest(string targetUUID)
        {
            var target = targetUUID == null ? null : app.Store.FindHero(targetUUID);
            if (hero == null || target == null || target == hero)
            {
                await Reply("sendFriendRequest", Obj("isSuccess", false, "error", target == hero && hero != null ? "You cannot add yourself." : "No such player."));
                return;
            }
            if (hero.FriendRequests.Remove(target.HeroUUID))
            {
                hero.Friends.Add(target.HeroUUID);
                target.Friends.Add(hero.HeroUUID);
            }
            else if (!target.FriendRequests.Contains(hero.HeroUUID) && !target.Friends.Contains(hero.HeroUUID))
            {
                target.FriendRequests.Add(hero.HeroUUID);
            }
            app.Store.Write();
            await Reply("sendFriendRequest", FriendLists());
        }

        /// <summary>The hero's friends, the requests waiting for it and the other heroes as recommended players.</summary>
        private JsonData FriendLists()
        {
            var friends = EmptyArray();
            var requests = EmptyArray();
            var recommends = EmptyArray();
            if (hero != null)
            {
                foreach (var other in app.Store.AllHeroes())
                {
                    if (hero.Friends.Contains(other.HeroUUID))
                    {
                        var friend = FriendData(other);
                        friend["IsSendToday"] = false;
                        friend["ReceiveState"] = 0;
                        friend["Likability"] = 0;
                        friends.Add(friend);
                    }
                    else if (hero.FriendRequests.Contains(other.HeroUUID))
                    {
                        var request = FriendData(other);
                        request["RequestId"] = other.HeroUUID;
                        requests.Add(request);
                    }
                    else if (other != hero)
                    {
                        var recommend = FriendData(other);
                        recommend["IsApply"] = other.FriendRequests.Contains(hero.HeroUUID);
                        recommends.Add(recommend);
                    }
                }
            }
            return Obj("isSuccess", true, "friendList", friends, "requestList", requests, "recommendList", recommends);
        }

        private static JsonData FriendData(HeroRecord other)
        {
            return Obj("UUID", other.HeroUUID, "Name", other.UserHeroName, "HeroType", other.HeroType, "Power", other.UserHeroPower,
                "CurLevel", other.UserHeroLevel, "OfflineTime", other.LastTime, "CardType", 0, "Privilege", 0, "UpgradeLevel", 0);
        }

        private async Task PlayerInfo(string targetUUID)
        {
            var target = targetUUID == null ? null : app.Store.FindHero(targetUUID);
            if (target == null)
            {
                await Reply("getPlayerInfo", Obj("isSuccess", false, "error", "No such player."));
                return;
            }
            // A hero that has saved no stage is on the first.
            await Reply("getPlayerInfo", Obj("isSuccess", true, "playerInfo", Obj("HeroUUID", target.HeroUUID, "Power", target.UserHeroPower,
                "Name", target.UserHeroName, "HeroType", target.HeroType, "CurLevel", target.UserHeroLevel, "PvpRank", target.PvpRank, "CardType", 0,
                "Privilege", 0, "UpgradeLevel", 0, "CurMaxStage", Math.Max(Ranks.MaxStage(target), 1), "BonusScore", target.BonusScore,
                "guildSimpleData", GuildSimpleData(target))));
        }

        /// <summary>A red pack: its diamonds go out in TotalNum equal shares (the last takes what is left); its line goes to the room.</summary>
        private async Task SendRedPack(JsonData data)
        {
            int total, num;
            if (hero == null || !int.TryParse(Field(data, "TotalDiamond"), out total) || !int.TryParse(Field(data, "TotalNum"), out num) || total <= 0 || num <= 0)
            {
                await Reply("sendRedPack", Obj("isSuccess", false));
                return;
            }
            var pack = new RedPackRecord { RoomId = chatRoomId, SenderUUID = hero.HeroUUID, SenderName = hero.UserHeroName, SenderHeroType = hero.HeroType,
                Content = Field(data, "Content") ?? "", Type = Field(data, "Type") ?? "small", TotalDiamond = total, TotalNum = num, SendTime = Clock.Now() };
            lock (app.Store.RedPacks)
            {
                pack.ID = app.Store.RedPacks.Count + 1;
                app.Store.RedPacks.Add(pack);
            }
            await Reply("sendRedPack", Obj("isSuccess", true, "value", total));
            await ChatSession.ToRoom(app, pack.RoomId, RedPackLine(pack));
        }

        public static JsonData RedPackLine(RedPackRecord pack)
        {
            return Obj("senderName", pack.SenderName, "senderVipLevel", 0, "content", pack.Content, "heroUUID", pack.SenderUUID, "isRecord", false,
                "sendTime", pack.SendTime, "isVoiceMsg", false, "fileId", "", "voiceMsgLength", 0, "senderHeroType", pack.SenderHeroType,
                "isGuildMessage", false, "chatLineType", "redpack", "diamondTotal", pack.TotalDiamond, "attenderTotal", pack.TotalNum,
                "redpackType", pack.Type, "redpackID", pack.ID);
        }

        /// <summary>Opening takes the hero's share once; a pack with every share taken gives nothing (myDiamond 0).</summary>
        private async Task OpenRedPack(string packId)
        {
            RedPackRecord pack;
            lock (app.Store.RedPacks)
            {
                pack = app.Store.RedPacks.Find(r => r.ID.ToString() == packId);
            }
            if (hero == null || pack == null)
            {
                await Reply("openRedPack", Obj("isSuccess", false));
                return;
            }
            int mine = 0;
            bool got = false;
            int given = 0;
            var records = EmptyArray();
            lock (app.Store.RedPacks)
            {
                var opened = pack.Opened.Find(o => o[0] == hero.HeroUUID);
                pack.Opened.ForEach(o => given += int.Parse(o[2]));
                if (opened != null)
                {
                    mine = int.Parse(opened[2]);
                    got = true;
                }
                else if (pack.Opened.Count < pack.TotalNum)
                {
                    mine = pack.Opened.Count == pack.TotalNum - 1 ? pack.TotalDiamond - given : pack.TotalDiamond / pack.TotalNum;
                    pack.Opened.Add(new[] { hero.HeroUUID, hero.UserHeroName, mine.ToString() });
                    given += mine;
                }
                foreach (var o in pack.Opened)
                {
                    records.Add(Obj("name", o[1], "value", int.Parse(o[2])));
                }
            }
            await Reply("openRedPack", Obj("isSuccess", true, "redPackDetail", Obj("senderName", pack.SenderName, "content", pack.Content, "myDiamond", mine,
                "totalDiamond", pack.TotalDiamond, "curAttender", pack.Opened.Count, "curDiamond", given, "totalAttender", pack.TotalNum,
                "packType", pack.Type, "isDiamondGet", got, "recordData", records)));
        }

        private async Task WaitingStatus(JsonData data)
        {
            string isCreate = Field(data, "IsCreate");
            bool create = isCreate != null && isCreate.ToLower() == "true";
            if (app.QueueAhead > 0 && queuePlace < 0)
            {
                queuePlace = app.QueueAhead;
                _ = Queue(create);
                return;
            }
            await Reply("getWaitingStatus", Waiting(queuePlace > 0, create));
        }

        /// <summary>The login queue: the place is pushed to the client as it moves up, then the turn comes (NeedWaiting false).</summary>
        private async Task Queue(bool create)
        {
            for (; queuePlace > 0; queuePlace--)
            {
                await Reply("getWaitingStatus", Waiting(true, create));
                await Task.Delay(app.QueueStepSeconds * 1000);
            }
            await Reply("getWaitingStatus", Waiting(false, create));
        }

        private JsonData Waiting(bool needWaiting, bool create)
        {
            int place = Math.Max(queuePlace, 0);
            var waiting = Obj("NeedWaiting", needWaiting, "IsCreateHero", create, "WaitingPos", place.ToString(),
                "AllWaitingNum", Math.Max(app.QueueAhead, place).ToString(), "PreTime", (place * app.QueueStepSeconds).ToString());
            return Obj("isSuccess", true, "waitingData", waiting);
        }

        private async Task CreateHero(JsonData data)
        {
            string heroType = Field(data, "heroType");
            string heroName = Field(data, "userHeroName");
            // The client reads key and stamp from every createHero/selectHero reply, refusals too.
            NewSessionKey();
            if (account == null || Field(data, "userId") != account.UserId)
            {
                await Reply("createHero", Obj("isSuccess", false, "error", "not logged in"));
                return;
            }
            if (string.IsNullOrEmpty(heroType) || string.IsNullOrEmpty(heroName))
            {
                await Reply("createHero", Obj("isSuccess", false, "error", "hero type and name are needed"));
                return;
            }
            if (app.Store.NameTaken(heroName))
            {
                await Reply("createHero", Obj("isSuccess", false, "error", "name taken"));
                return;
            }
            hero = app.Store.AddHero(account, heroType, heroName);
            app.KickEarlierSessions(this, account);
            await Reply("createHero", HeroState(Obj("isSuccess", true, "HeroType", hero.HeroType, "UserHeroName", hero.UserHeroName,
                "HeroUUID", hero.HeroUUID, "curTime", Clock.Now().ToString(), "recoveryData", app.Store.RecoveryData(hero))));
        }

        private async Task SelectHero(JsonData data)
        {
            var found = account == null ? null : account.Heroes.Find(h => h.HeroUUID == Field(data, "HeroUUID"));
            NewSessionKey();
            if (found == null)
            {
                await Reply("selectHero", Obj("isSuccess", false, "errorCode", 999, "errorInfo", "no such hero"));
                return;
            }
            hero = found;
            app.KickEarlierSessions(this, account);
            // The client's local data is stale when it asks for all data itself, or when its save tick is not the last one
            // a device of this hero reported (setDataTick).
            string needAll = Field(data, "NeedAllData");
            if (hero.Tick != "" && Field(data, "tick") != hero.Tick)
            {
                needAll = "true";
            }
            await Reply("selectHero", HeroState(Obj("isSuccess", true, "curTime", Clock.Now().ToString(), "HeroType", hero.HeroType,
                "UserHeroName", hero.UserHeroName, "HeroUUID", hero.HeroUUID, "NeedAllData", needAll != null && needAll.ToLower() == "true",
                "lastTime", hero.LastTime.ToString(), "recoveryData", app.Store.RecoveryData(hero), "announcement", app.BulletinText)));
        }

        private async Task Refresh(JsonData data)
        {
            AccountRecord owner;
            var found = app.Store.FindHero(Field(data, "myUUID"), out owner);
            if (found == null)
            {
                await Reply("refresh", Obj("isSuccess", false, "errorCode", 999, "errorInfo", "no such hero"));
                return;
            }
            if (passStamp != null && Field(data, "stamp") != passStamp)
            {
                await Reply("refresh", Obj("isSuccess", false, "errorCode", 1));
                return;
            }
            account = owner;
            hero = found;
            await Reply("refresh", HeroState(Obj("isSuccess", true, "lastTime", hero.LastTime.ToString(), "curTime", Clock.Now().ToString(),
                "recoveryData", app.Store.RecoveryData(hero))));
        }

        private async Task ReConnect(JsonData data)
        {
            AccountRecord owner;
            var found = app.Store.FindHero(Field(data, "myUUID"), out owner);
            if (found == null)
            {
                await Reply("reConnect", Obj("isSuccess", false, "errorCode", 2));
                return;
            }
            account = owner;
            hero = found;
            // The refresh that follows tells the client of a new day (needRefreshCommonData).
            toldDay = Clock.Today();
            await Reply("reConnect", Obj("isSuccess", true));
        }

        /// <summary>
        /// The account and server-side state the client reads on createHero, selectHero and refresh: the daily reset
        /// (once per day), friend-coin counts, mails, invasion record, guild and chat room, turn plates, purchases.
        /// </summary>
        private JsonData HeroState(JsonData reply)
        {
            string today = Clock.Today();
            bool newDay = hero.DailyResetDay != today;
            if (newDay)
            {
                // The reply tells the client of the new day; it is not pushed again today.
                toldDay = today;
                hero.FriendCoinReceiveLeft = 20;
                hero.FriendCoinSendLeft = 20;
                app.Store.Write();
            }
            if (!hero.LoginDays.Contains(today))
            {
                hero.LoginDays.Add(today);
                app.Store.Write();
            }
            reply["activityData"] = Activities.ActivityData(app.ActivityIds);
            reply["recoveryData"]["heroActivityData"] = Activities.HeroActivityData(hero, app.ActivityIds);
            reply["needRefreshCommonData"] = newDay;
            reply["FCReceiveTime"] = hero.FriendCoinReceiveLeft;
            reply["FCSendTime"] = hero.FriendCoinSendLeft;
            reply["createdTime"] = account.CreatedTime.ToString("yyyy-MM-dd HH:mm:ss");
            reply["DressLastRefreshTime"] = "";
            reply["emailData"] = MailList();
            reply["invadeInfo"] = InvadeInfo(hero);
            reply["guildSimpleData"] = GuildSimpleData(hero);
            reply["RoomId"] = 1;
            reply["RoomName"] = "World";
            reply["Author"] = "normal";
            reply["turnPlateData"] = Activities.TurnPlateData();
            reply["PetActivity"] = Obj("MyScore", hero.PetActivityScore, "MyRank", (int)Ranks.PetBoard(app.Store, hero)["myRank"]);
            return Purchases.Totals(hero, reply);
        }

        /// <summary>
        /// The arena: every hero of the store stands on one ladder (a hero not placed yet joins at its foot); the opponents
        /// are the three nearest above the hero (or below, at the top), a won fight against a higher one swaps the two
        /// places, both heroes keep the fight in their records, and the damage the attacker dealt is added to its PvP damage
        /// (the damage race). The rank reward (rewardDiamond, rewardHonour) is 0: the client holds no table for it
        /// (RankPrizeData has no fields or rows) and this stand-in invents none.
        /// </summary>
        private async Task Pvp(string eventName, JsonData data)
        {
            var ladder = app.Store.AllHeroes();
            foreach (var h in ladder.FindAll(h => h.PvpRank == 0))
            {
                h.PvpRank = ladder.Max(o => o.PvpRank) + 1;
            }
            ladder.Sort((a, b) => a.PvpRank.CompareTo(b.PvpRank));
            var rows = EmptyArray();
            var target = app.Store.FindHero(Field(data, "TargetUUID"));
            switch (eventName)
            {
                case "getPvpOpponents":
                    foreach (var h in ladder.Where(o => o != hero).OrderBy(o => o.PvpRank < hero.PvpRank ? hero.PvpRank - o.PvpRank : o.PvpRank).Take(3).OrderBy(o => o.PvpRank))
                    {
                        rows.Add(PvpRow(h));
                    }
                    await Reply(eventName, Obj("isSuccess", true, "opponents", rows, "myRank", hero.PvpRank, "rewardDiamond", 0, "rewardHonour", 0));
                    break;
                case "startPvp":
                    await Reply(eventName, Obj("isSuccess", true, "opponent", FightRow(target)));
                    break;
                case "pvpResult":
                    bool isWin = (bool)data["IsWin"];
                    if (isWin && target.PvpRank < hero.PvpRank)
                    {
                        int rank = target.PvpRank;
                        target.PvpRank = hero.PvpRank;
                        hero.PvpRank = rank;
                    }
                    hero.PvpDamage += long.Parse(Field(data, "Damage"));
                    hero.PvpRecords.Add(Obj("Name", target.UserHeroName, "IsAttack", true, "IsWin", isWin, "Rank", hero.PvpRank).ToJson());
                    target.PvpRecords.Add(Obj("Name", hero.UserHeroName, "IsAttack", false, "IsWin", !isWin, "Rank", target.PvpRank).ToJson());
                    app.Store.Write();
                    await Reply(eventName, Obj("isSuccess", true, "myRank", hero.PvpRank));
                    break;
                case "getPvpRecord":
                    hero.PvpRecords.ForEach(r => rows.Add(JsonMapper.ToObject(r)));
                    await Reply(eventName, Obj("isSuccess", true, "recordList", rows));
                    break;
                case "getPvpRank":
                    ladder.Take(50).ToList().ForEach(h => rows.Add(PvpRow(h)));
                    await Reply(eventName, Obj("isSuccess", true, "pvpRank", rows, "myRank", hero.PvpRank));
                    break;
            }
        }

        /// <summary>A hero as the arena lists it.</summary>
        private static JsonData PvpRow(HeroRecord h)
        {
            return Obj("HeroUUID", h.HeroUUID, "Name", h.UserHeroName, "HeroType", h.HeroType, "CurLevel", h.UserHeroLevel,
                "Power", h.UserHeroPower, "PvpRank", h.PvpRank);
        }

        /// <summary>A hero as another hero fights it: its arena row and the parts of its saves the fight reads.</summary>
        public static JsonData FightRow(HeroRecord h)
        {
            var row = PvpRow(h);
            foreach (var part in new[] { "heroTotalAttri", "heroSkillData", "heroGeniusData", "heroFashionData", "petSlot" })
            {
                if (h.Saved.ContainsKey(part))
                {
                    row[part] = h.Saved[part];
                }
            }
            return row;
        }

        /// <summary>The hero's invasion record ("invadeInfo").</summary>
        private static JsonData InvadeInfo(HeroRecord h)
        {
            return Obj("BonusScore", h.BonusScore, "WinCount", h.WinCount, "LoseCount", h.LoseCount);
        }

        /// <summary>
        /// Invasions: the ghost offered is another hero of the store; invading one that is online pushes "invaded" to it,
        /// so it defends; the winner of a fight gains 10 score and a win, the loser a loss.
        /// </summary>
        private async Task Invade(string eventName, JsonData data)
        {
            switch (eventName)
            {
                case "getInvadeInfo":
                    await Reply(eventName, Obj("isSuccess", true, "invadeInfo", InvadeInfo(hero)));
                    break;
                case "getAnInvade":
                    var others = app.Store.AllHeroes().FindAll(h => h != hero);
                    if (others.Count == 0)
                    {
                        await Reply(eventName, Obj("isSuccess", false, "errorCode", 2));
                        break;
                    }
                    await Reply(eventName, Obj("isSuccess", true, "invader", FightRow(others[new Random().Next(others.Count)])));
                    break;
                case "invadePlayer":
                    var defender = app.SessionOf(app.Store.FindHero(Field(data, "TargetUUID")));
                    if (defender != null)
                    {
                        await defender.Reply("invaded", FightRow(hero));
                    }
                    break;
                case "invadeResult":
                    var other = app.Store.FindHero(Field(data, "PassiveUUID"));
                    bool isWin = (bool)data["InvadeResult"];
                    var winner = isWin ? hero : other;
                    var loser = isWin ? other : hero;
                    winner.BonusScore += 10;
                    winner.WinCount++;
                    loser.LoseCount++;
                    app.Store.Write();
                    await Reply(eventName, Obj("isSuccess", true, "isDefend", (bool)data["IsInvaded"], "isWin", isWin, "myScore", hero.BonusScore,
                        "deltaScore", isWin ? 10 : 0, "enemyScore", other.BonusScore));
                    break;
            }
        }

        /// <summary>
        /// The guild events: the list of guilds (all, or those whose name holds the search text), founding one (a name no
        /// guild has), joining one that takes members, the guild's state and members, the day's donation (one per hero),
        /// the guild bosses (two fights a day per hero, the damage dealt) and the genius fragments given to members.
        /// </summary>
        private async Task GuildEvent(string eventName, JsonData data)
        {
            if (hero == null)
            {
                await Reply(eventName, Obj("isSuccess", false, "error", "not logged in"));
                return;
            }
            var guild = app.Store.GuildOf(hero.HeroUUID);
            string error = null;
            switch (eventName)
            {
                case "getGuildList":
                case "searchGuild":
                    string search = Field(data, "GuildName") ?? "";
                    var list = EmptyArray();
                    foreach (var g in app.Store.Guilds)
                    {
                        if (g.GuildName.Contains(search))
                        {
                            list.Add(Obj("GuildID", g.GuildID, "GuildName", g.GuildName, "GuildIconID", g.GuildIconID, "GuildLevel", g.GuildLevel,
                                "MemberNum", g.Members.Count, "MaxMemberNum", MaxMembers, "NeedPower", g.NeedPower, "TermsOfEntry", g.TermsOfEntry,
                                "Description", g.Description));
                        }
                    }
                    await Reply(eventName, Obj("isSuccess", true, "guildList", list));
                    return;
                case "createGuild":
                    string name = Field(data, "GuildName");
                    if (guild != null)
                    {
                        error = "already in a guild";
                    }
                    else if (string.IsNullOrEmpty(name) || app.Store.Guilds.Exists(g => g.GuildName == name))
                    {
                        error = "this guild name cannot be used";
                    }
                    else
                    {
                        guild = new GuildRecord
                        {
                            GuildID = (app.Store.Guilds.Count + 1).ToString(), GuildName = name, GuildIconID = int.Parse(Field(data, "GuildIconID")),
                            TermsOfEntry = Field(data, "TermsOfEntry"), NeedPower = int.Parse(Field(data, "NeedPower")), Description = Field(data, "Description") ?? ""
                        };
                        guild.Members.Add(hero.HeroUUID);
                        app.Store.Guilds.Add(guild);
                    }
                    break;
                case "joinGuild":
                    var joining = app.Store.Guilds.Find(g => g.GuildID == Field(data, "GuildID"));
                    int power;
                    int.TryParse(Field(data, "Power"), out power);
                    if (guild != null)
                    {
                        error = "already in a guild";
                    }
                    else if (joining == null || joining.TermsOfEntry == "ReceiveNone" || joining.Members.Count >= MaxMembers
                        || (joining.TermsOfEntry == "NeedPower" && power < joining.NeedPower))
                    {
                        error = "this guild does not take you";
                    }
                    else
                    {
                        guild = joining;
                        guild.Members.Add(hero.HeroUUID);
                    }
                    break;
                case "guildDonate":
                    if (guild == null || DonatedToday(guild, hero.UserHeroName) > 0)
                    {
                        error = "no donation left today";
                    }
                    else
                    {
                        guild.DonateNames.Add(hero.UserHeroName);
                        guild.DonateLevels.Add(int.Parse(Field(data, "DonateLevel")));
                        guild.GuildEXP += int.Parse(Field(data, "GuildEXP"));
                        for (; guild.GuildEXP >= ExpNeeded(guild) && guild.GuildLevel < MaxGuildLevel; guild.GuildLevel++)
                        {
                            guild.GuildEXP -= ExpNeeded(guild);
                        }
                    }
                    break;
                case "sendGeniusFrag":
                    error = guild == null ? "not in a guild" : GuildGifts.Send(app.Store, guild, hero, data);
                    break;
            }
            if (eventName.Contains("GuildBoss"))
            {
                if (guild == null)
                {
                    error = "not in a guild";
                }
                else if (eventName == "startGuildBossFight" && BossChances(guild) == 0)
                {
                    error = "no guild boss challenge left today";
                }
                else if (eventName == "startGuildBossFight")
                {
                    guild.BossFights.Add(hero.HeroUUID);
                }
                else if (eventName == "uploadGuildBossDamage")
                {
                    string boss = Field(data, "BossID");
                    long damage = long.Parse(Field(data, "Damage"));
                    guild.BossDamage[boss] = Math.Min(BossHP(int.Parse(boss)), (guild.BossDamage.ContainsKey(boss) ? guild.BossDamage[boss] : 0) + damage);
                    guild.MemberBossDamage[hero.HeroUUID] = (guild.MemberBossDamage.ContainsKey(hero.HeroUUID) ? guild.MemberBossDamage[hero.HeroUUID] : 0) + damage;
                }
            }
            if (error != null)
            {
                await Reply(eventName, Obj("isSuccess", false, "error", error));
                return;
            }
            app.Store.Write();
            if (eventName.Contains("GuildBoss"))
            {
                await Reply(eventName, Obj("isSuccess", true, "bossData", BossData(guild)));
                return;
            }
            if (eventName == "sendGeniusFrag")
            {
                await Reply(eventName, Obj("isSuccess", true, "GeniusID", Field(data, "GeniusID"), "Num", Field(data, "Num"), "guildData", GuildData(guild)));
                return;
            }
            if (eventName == "getGuildMemberList")
            {
                await Reply(eventName, Obj("isSuccess", true, "memberList", GuildData(guild)["memberList"]));
                return;
            }
            await Reply(eventName, Obj("isSuccess", true, "guildData", GuildData(guild)));
        }

        private const int MaxMembers = 30;
        private const int MaxGuildLevel = 5;

        private const int GuildBossCount = 3;
        private const int BossChancesADay = 2;

        /// <summary>A guild boss's HP: the later the boss, the stronger.</summary>
        private static long BossHP(int bossID)
        {
            return 100000L * bossID;
        }

        /// <summary>The hero's guild boss fights left today; a new day clears the guild's fights.</summary>
        private int BossChances(GuildRecord guild)
        {
            string today = Clock.Today();
            if (guild.BossDay != today)
            {
                guild.BossDay = today;
                guild.BossFights.Clear();
            }
            return Math.Max(0, BossChancesADay - guild.BossFights.FindAll(f => f == hero.HeroUUID).Count);
        }

        /// <summary>The "bossData" of the guild: the damage dealt, the hero's chances and each boss's HP.</summary>
        private JsonData BossData(GuildRecord guild)
        {
            long total = 0;
            var bosses = EmptyArray();
            for (int id = 1; id <= GuildBossCount; id++)
            {
                long damage = guild.BossDamage.ContainsKey(id.ToString()) ? guild.BossDamage[id.ToString()] : 0;
                total += damage;
                bosses.Add(Obj("BossID", id, "HPRemain", BossHP(id) - damage, "TotalHP", BossHP(id)));
            }
            return Obj("TotalDamage", total, "ChallengeChanceRemain", BossChances(guild), "EncourageCount", 0, "IsFightAvailable", true, "bossList", bosses);
        }

        private static int ExpNeeded(GuildRecord guild)
        {
            return guild.GuildLevel * 100;
        }

        /// <summary>The hero's guild as its card shows it ("guildSimpleData").</summary>
        private JsonData GuildSimpleData(HeroRecord h)
        {
            var guild = app.Store.GuildOf(h.HeroUUID);
            return guild == null ? Obj("isInGuild", false) : Obj("isInGuild", true, "GuildName", guild.GuildName,
                "GuildIconID", guild.GuildIconID, "GuildLevel", guild.GuildLevel, "Author", Author(guild, h.HeroUUID));
        }

        private static string Author(GuildRecord guild, string heroUUID)
        {
            return guild.Members[0] == heroUUID ? "President" : "Member";
        }

        /// <summary>The hero's donation level of today in the guild (0: none yet); a new day clears the guild's log.</summary>
        private static int DonatedToday(GuildRecord guild, string heroName)
        {
            string today = Clock.Today();
            if (guild.DonateDay != today)
            {
                guild.DonateDay = today;
                guild.DonateNames.Clear();
                guild.DonateLevels.Clear();
            }
            int i = guild.DonateNames.IndexOf(heroName);
            return i < 0 ? 0 : guild.DonateLevels[i];
        }

        /// <summary>The "guildData" of every guild reply: the guild's card, its members, the day's donations and genius requests.</summary>
        private JsonData GuildData(GuildRecord guild)
        {
            if (guild == null)
            {
                return Obj("IsInGuild", false);
            }
            int donated = DonatedToday(guild, hero.UserHeroName);
            var log = EmptyArray();
            for (int i = 0; i < guild.DonateNames.Count; i++)
            {
                log.Add(Obj("DonateLevel", guild.DonateLevels[i], "Name", guild.DonateNames[i]));
            }
            var members = EmptyArray();
            foreach (var uuid in guild.Members)
            {
                var member = app.Store.FindHero(uuid);
                members.Add(Obj("HeroUUID", uuid, "Name", member.UserHeroName, "HeroType", member.HeroType, "CurLevel", member.UserHeroLevel,
                    "Power", member.UserHeroPower, "Author", Author(guild, uuid), "OfflineTime", member.LastTime, "CardType", 0, "Privilege", 0,
                    "GuildBossDamage", guild.MemberBossDamage.ContainsKey(uuid) ? guild.MemberBossDamage[uuid] : 0L, "UpgradeLevel", 0, "CurMaxStage", Math.Max(Ranks.MaxStage(member), 1)));
            }
            return Obj("IsInGuild", true, "GuildID", guild.GuildID, "GuildName", guild.GuildName, "GuildIconID", guild.GuildIconID,
                "GuildLevel", guild.GuildLevel, "MyAuthor", Author(guild, hero.HeroUUID), "GuildEXP", guild.GuildEXP, "EXPNeeded", ExpNeeded(guild),
                "IsMaxLevel", guild.GuildLevel >= MaxGuildLevel, "DonateRemainChance", donated > 0 ? 0 : 1, "MyDonateLevelToday", donated,
                "DonateLog", log, "memberList", members, "bossData", BossData(guild), "geniusRequestList", GuildGifts.Requests(app.Store, guild, hero));
        }

        /// <summary>The guild battle events, answered from the battle the store keeps (GuildBattle.cs).</summary>
        private async Task GuildBattleEvent(string eventName, JsonData data)
        {
            await Reply(eventName, GuildBattle.Event(app, hero, eventName, data));
        }

        public static JsonData EmptyArray()
        {
            var empty = new JsonData();
            empty.SetJsonType(JsonType.Array);
            return empty;
        }

        /// <summary>Closes the socket from the server's side.</summary>
        public async Task Close()
        {
            await sendLock.WaitAsync();
            try
            {
                if (socket.State == WebSocketState.Open)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "closed by the server", CancellationToken.None);
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                sendLock.Release();
            }
        }

        private void NewSessionKey()
        {
            passKey = Guid.NewGuid().ToString("N").Substring(0, 16);
            passStamp = Clock.Now().ToString() + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>Sends {eventName, data}; selectHero/createHero carry the session key and stamp, and once a key is handed out every reply is signed.</summary>
        public async Task Reply(string eventName, JsonData data, bool log = true)
        {
            await app.WaitWhileHeld(eventName);
            string dataJson = data.ToJson();
            var builder = new StringBuilder();
            builder.Append("{\"eventName\":").Append(Quote(eventName)).Append(",\"data\":").Append(dataJson);
            if (passKey != null)
            {
                if (eventName == "selectHero" || eventName == "createHero")
                {
                    builder.Append(",\"key\":").Append(Quote(passKey)).Append(",\"stamp\":").Append(Quote(passStamp));
                }
                builder.Append(",\"sign\":").Append(Quote(Sign(dataJson, app.BadSignature ? passKey + "x" : passKey)));
            }
            builder.Append("}");
            if (log)
            {
                app.Log("ws -> " + eventName);
            }
            var bytes = Encoding.UTF8.GetBytes(builder.ToString());
            await sendLock.WaitAsync();
            try
            {
                if (socket.State == WebSocketState.Open)
                {
                    await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
                }
            }
            finally
            {
                sendLock.Release();
            }
        }

        /// <summary>The signature the client checks: RC4 of the lowercase hex MD5 of the upper-cased data JSON without backslashes.</summary>
        public static string Sign(string dataJson, string key)
        {
            var md5 = MD5.HashData(Encoding.UTF8.GetBytes(dataJson.ToUpper().Replace("\\", string.Empty)));
            var hex = new StringBuilder();
            foreach (var b in md5)
            {
                hex.Append(b.ToString("x2"));
            }
            return Rc4.Encrypt(hex.ToString(), key);
        }

        private static string Quote(string text)
        {
            return System.Text.Json.JsonSerializer.Serialize(text);
        }

        private static string Field(JsonData data, string name)
        {
            if (data == null || !data.IsObject || !data.ContainsKey(name) || data[name] == null)
            {
                return null;
            }
            return data[name].ToString();
        }

        public static JsonData EmptyObject()
        {
            var empty = new JsonData();
            empty.SetJsonType(JsonType.Object);
            return empty;
        }

        public static JsonData Obj(params object[] pairs)
        {
            var obj = EmptyObject();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                var value = pairs[i + 1];
                obj[(string)pairs[i]] = value as JsonData ?? (value is bool ? new JsonData((bool)value)
                    : value is int ? new JsonData((int)value)
                    : value is long ? new JsonData((long)value)
                    : value is double ? new JsonData((double)value)
                    : new JsonData(value == null ? null : value.ToString()));
            }
            return obj;
        }
    }
}
