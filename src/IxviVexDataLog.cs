/*
 * Builds analytics records for the IxviVex log and sends them to the game server. Most Log methods
 * fill a LitJson object with a local timestamp, account and hero identity fields and
 * event-specific values, then hand it to ServerManager.Instance.Send under their own message name.
 * Identity comes from SDKBridge, MMSDKBrige and User.Me.CurHero, so these senders need a logged-in
 * account and a loaded hero. LogDeviceUser instead posts form fields straight to the main server
 * over BestHTTP, and GenerateUUID makes random codes from a seed that mixes the clock with a
 * shared call counter. Enum values are written out as ints, so their numbers are part of the
 * record format.
 */
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;
using LitJson;
using System;

/// <summary>
/// Static helpers that build one LitJson record per game event and pass it to ServerManager under a
/// "ixviVexLog*" message name.
/// </summary>
public class IxviVexDataLog
{
    /// <summary>
    /// Sent as money_type by LogMoney and LogConsumeMoney. LogMoney also sends the member name
    /// itself as money_name, so renaming a member changes those records.
    /// </summary>
    public enum MoneyType
    {
        Diamond = 0,
        Gold =1 ,
        FriendCoin = 2,
        GuildCoin=3,
        CourageEssence = 4,
        Melten = 5,
    }

    /// <summary>
    /// Cast to int for the changetype field of LogMoney, so each member's number is what the server
    /// sees. Renumbering a member changes the value sent for that source.
    /// </summary>
    public enum ChangeType
    {
        FinishActivity = 0,
        TimeLimitedGift = 1,
        StagChest=2,
        PetDrawingTence=3,
        OpenPetEgg=4,
        OpenPetGift=5,
        MailReceive=6,
        OfflineReward=7,
        MonthCardReward=8,
        UltraCardReward=9,
        PrivilegeGift=10,
        SevenDayPurchase=11,
        DailySign=12,
        StageReward=13,
        FinishDailyTask=14,
        FinishOtherTask=15,
        GuildBossKill=16,
        PetDrawingOnce=17,
        DiamondPlate=18,
        GuildBossReward=19,
        HappySevenReward=20,
        GeniusTence=21,
        GeniusOnce=22,
        PetActivityOnce=23,
        PetActivityTence=24,
        DevelopFund=25,
        PurchaseMail=26,
        CompensateMail=27,
        FastFight=28,
        InviteFaceBookFriends=29,
        FashionReward=30,
        GetByOther=31,
    }

    /// <summary>
    /// Where an item came from, sent as an int beside the item records.
    /// </summary>
    public enum ResourceFlowType
    {
        怪物掉落 = 0,
        物品获得 = 1,
    }

    /// <summary>
    /// Gains use ChangeType and spends use this enum, and both go into the same changetype field.
    /// The two enums reuse numbers (TimeLimitedGift is 1 in ChangeType but 3 here), so only the
    /// message name tells them apart.
    /// </summary>
    public enum ConsumeChangeType
    {
        Other = 0,
        HappySevenPurchase = 1,
        PurchaseDevelopFund = 2,
        TimeLimitedGift = 3,
        RefreshGuildTask = 4,
        GenerateJewel=5,
        PurchaseGoldOnce=6,
        PurchaseGoldFifth=7,
        PurchaseDailyDungeon=8,
        PurchaseDailyRush=9,
        PurchaseDailyPvp=10,
        BlackStoreRefresh=11,
        GuildStoreRefresh=12,
        FastFight =13,
        RefreshMake=14,
        RefreshDressStore=15,
        TurnMagicCard=16,
        DiamondPlate=17,
        RefreshPetDrawing=18,
        PetDrawingOne=19,
        PetDrawingTen=20,
        FriendDrawingOne=21,
        FriendDrawingTen=22,
        GeniusDrawingOne=23,
        GeniusDrawingTen=24,
        BlackStorePurchase=25,
        GuildStorePurchase=26,
        ChangeName=27,
        EnlargeBag=28,
        PetActivityOnce = 29,
        PetActivityTence = 30,
        BuyItem = 31,
        WorldStoreRefresh=32,
        MakeEquip = 33,

    }

    /// <summary>
    /// Written as an int into the reason field of LogItemConsume.
    /// </summary>
    public enum ItemConsumeType
    {
        Default = 0,
        GuildSend = 1,
    }

    /// <summary>
    /// LogStage sends both the member name as scene_type and its number as scene_id, e.g. Dungeon
    /// gives "Dungeon" and 1.
    /// </summary>
    public enum SceneType
    {
        Normal = 0,
        Dungeon=1,
        Secret = 2,
        PVP=3,
        Guild=4,
    }

    /// <summary>
    /// Shared counter bumped by each GenerateUUID call. It is added to the tick count and also used
    /// as the shift amount for the seed, so two calls within the same clock tick start from
    /// different tick values.
    /// </summary>
    private static int rep = 0;

    /// <summary>
    /// Role record carrying identity plus device identifiers (IDFA, IMEI, MAC, serial) and the SDK
    /// session id. It has no level field, and ip is sent as an empty string.
    /// </summary>
    public static void LogRoles()
    {
        JsonData jsonData = new JsonData();
        // Local time rather than UTC, in a 24-hour pattern with no time zone. The other records'
        // etime and LogRecharge's pay_date use the same pattern.
        jsonData["etime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        jsonData["area"] = SDKBridge.GetArea();
        jsonData["accountid"] = MMSDKBrige.SDKUserName;
        jsonData["channel"] = SDKBridge.GetChannelID();
        jsonData["userid"] = User.Me.CurHero.HeroUUID;
        jsonData["name"] = User.Me.CurHero.UserHeroName;

        jsonData["idfa"] = SDKBridge.GetDeviceIDFA();
        jsonData["imei"] = SDKBridge.GetDeviceIMEI();
        jsonData["mac"] = SDKBridge.GetDeviceMAC();
        jsonData["sn"] = SDKBridge.GetDeviceSN();
        jsonData["ip"] = string.Empty;
        jsonData["sessionid"] = MMSDKBrige.SessionID;
        jsonData["platform_user_id"] = MMSDKBrige.Platform_User_ID;
        ServerManager.Instance.Send("ixviVexLogRoles", jsonData);
    }
    /// <summary>
    /// count and nowcount are passed through unchanged, so the caller decides what each one means.
    /// ext defaults to the string "0".
    /// </summary>
    public static void LogMoney(MoneyType m_type,int count, int nowcount, ChangeType change_type,string ext="0")
    {


        JsonData jsonData = new JsonData();
        jsonData["etime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        jsonData["area"] = SDKBridge.GetArea();
        jsonData["accountid"] = MMSDKBrige.SDKUserName;
        jsonData["channel"] = SDKBridge.GetChannelID();
        jsonData["userid"] = User.Me.CurHero.HeroUUID;
        jsonData["name"] = User.Me.CurHero.UserHeroName;
        jsonData["level"] = User.Me.CurHero.CurLevel.ToString();

        jsonData["money_type"] = (int)m_type;
        // Uses the enum member name, such as "Gold". LogConsumeMoney sends a localized name from
        // GetMoneyName instead.
        jsonData["money_name"] = m_type.ToString();
        jsonData["count"] = count;
        jsonData["nowcount"] = nowcount;


        jsonData["changetype"] = (int)change_type;
        jsonData["ext"] = ext;

        ServerManager.Instance.Send("ixviVexLogMoney", jsonData);
    }

    /// <summary>
    /// Spend record built like LogMoney, but it has no channel field and uses ConsumeChangeType for
    /// changetype.
    /// </summary>
    public static void LogConsumeMoney(MoneyType m_type, int count, int nowcount,ConsumeChangeType change_type,string ext="0")
    {
        JsonData jsonData = new JsonData();
        jsonData["etime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        jsonData["area"] = SDKBridge.GetArea();
        jsonData["accountid"] = MMSDKBrige.SDKUserName;
        jsonData["userid"] = User.Me.CurHero.HeroUUID;
        jsonData["name"] = User.Me.CurHero.UserHeroName;
        jsonData["level"] = User.Me.CurHero.CurLevel.ToString();

        jsonData["money_type"] = (int)m_type;
        jsonData["money_name"] = GetMoneyName(m_type);
        jsonData["count"] = count;
        jsonData["nowcount"] = nowcount;

        jsonData["changetype"] = (int)change_type;
        jsonData["ext"] =ext;
        ServerManager.Instance.Send("ixviVexLogConsumeMoney", jsonData);

        // Diamond spends are also passed to LogManager after the IxviVex record is sent. Every
        // other currency goes to the IxviVex log alone.
        if (m_type == MoneyType.Diamond)
        {
            Singleton<LogManager>.Instance.LogConsumeMoney(count, nowcount, change_type);
        }
    }

    public static void LogScene(SceneType scene_type,int fight_result,int fight_time)
    {
       

    }

    /// <summary>
    /// produceType is written as an int into the reason field. ext is the number 0 here, while the
    /// money records send ext as a string.
    /// </summary>
    public static void LogItemProduce(int item_id, string item_name, int count, int curcount, RewardSourceType produceType, int uuid)
    {
     

        JsonData jsonData = new JsonData();
        jsonData["etime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        jsonData["area"] = SDKBridge.GetArea();
        jsonData["accountid"] = MMSDKBrige.SDKUserName;
        jsonData["userid"] = User.Me.CurHero.HeroUUID;
        jsonData["name"] = User.Me.CurHero.UserHeroName;
        jsonData["level"] = User.Me.CurHero.CurLevel.ToString();

        jsonData["itemid"] = item_id;
        jsonData["itemname"] = item_name;
        jsonData["uuid"] = uuid;
        jsonData["count"] = count;
        jsonData["curcount"] = curcount;
        jsonData["reason"] =(int)produceType;
        jsonData["ext"] = 0;
        ServerManager.Instance.Send("ixviVexLogItemProduce", jsonData);
    }

    /// <summary>
    /// Same layout as LogItemProduce, but reason comes from an ItemConsumeType and the message name
    /// differs.
    /// </summary>
    public static void LogItemConsume(int item_id, string item_name, int count, int curcount, ItemConsumeType consume_type, int uuid)
    {


        JsonData jsonData = new JsonData();
        jsonData["etime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        jsonData["area"] = SDKBridge.GetArea();
        jsonData["accountid"] = MMSDKBrige.SDKUserName;
        jsonData["userid"] = User.Me.CurHero.HeroUUID;
        jsonData["name"] = User.Me.CurHero.UserHeroName;
        jsonData["level"] = User.Me.CurHero.CurLevel.ToString();

        jsonData["itemid"] = item_id;
        jsonData["itemname"] = item_name;
        jsonData["uuid"] = uuid;
        jsonData["count"] = count;
        jsonData["curcount"] = curcount;
        jsonData["reason"] = (int)consume_type;
        jsonData["ext"] = 0;
        ServerManager.Instance.Send("ixviVexLogItemConsume", jsonData);
    }


    /// <summary>
    /// Stage or fight record, sent under the "ixviVexLogScene" message. result is free text;
    /// fight_time defaults to 0.
    /// </summary>
    public static void LogStage(SceneType scene_type, string result, int count,int fight_time=0)
    {
        JsonData jsonData = new JsonData();
        jsonData["etime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        // No area or channel is added to this record, unlike most of the others.
        jsonData["accountid"] = MMSDKBrige.SDKUserName;
        jsonData["userid"] = User.Me.CurHero.HeroUUID;
        jsonData["name"] = User.Me.CurHero.UserHeroName;
        jsonData["level"] = User.Me.CurHero.CurLevel.ToString();

        jsonData["scene_type"] = scene_type.ToString();
        jsonData["scene_id"] = (int)scene_type;
        jsonData["result"] = result;
        jsonData["count"] = count;
        jsonData["fighttime"] = fight_time;
        ServerManager.Instance.Send("ixviVexLogScene", jsonData);
    }

    /// <summary>
    /// amount and game_currency are whole numbers, and pay_date is formatted with the same pattern
    /// as etime. ip defaults to an empty string.
    /// </summary>
    public static void LogRecharge(string goods_id,int is_first_pay,int amount,int game_currency, System.DateTime pay_date,string item_id,string order_id,string ip="")
    {
        JsonData jsonData = new JsonData();
        jsonData["etime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        jsonData["area"] = SDKBridge.GetArea();
        jsonData["accountid"] = MMSDKBrige.SDKUserName;
        jsonData["channel"] = SDKBridge.GetChannelID();
        jsonData["userid"] = User.Me.CurHero.HeroUUID;
        jsonData["name"] = User.Me.CurHero.UserHeroName;
        jsonData["level"] = User.Me.CurHero.CurLevel.ToString();
        // pays carries the channel id, the same value sent in channel.
        jsonData["pays"] = SDKBridge.GetChannelID();
        jsonData["goods_id"] = goods_id;
        jsonData["is_first_pay"] = is_first_pay;
        jsonData["amount"] = amount;
        jsonData["game_currency"] = game_currency;
        jsonData["pay_date"] = pay_date.ToString("yyyy-MM-dd HH:mm:ss");
        jsonData["item_id"] = item_id;
        jsonData["order_id"] = order_id;

        jsonData["ip"] = ip;
        jsonData["idfa"] = SDKBridge.GetDeviceIDFA();
        jsonData["imei"] = SDKBridge.GetDeviceIMEI();
        jsonData["mac"] = SDKBridge.GetDeviceMAC();
        jsonData["sn"] = SDKBridge.GetDeviceSN();
        ServerManager.Instance.Send("ixviVexLogRecharge", jsonData);
    }
    /// <summary>
    /// Login/logout record. optype and isfirst are passed through as given, while VIP level,
    /// diamond and gold balances, the finished-guide count and total power are all read at call
    /// time.
    /// </summary>
    public static void LogLoginOff(int optype, int isfirst)
    {
        JsonData jsonData = new JsonData();
        jsonData["etime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        jsonData["area"] = SDKBridge.GetArea();
        jsonData["accountid"] = MMSDKBrige.SDKUserName;
        jsonData["channel"] = SDKBridge.GetChannelID();
        jsonData["userid"] = User.Me.CurHero.HeroUUID;
        jsonData["name"] = User.Me.CurHero.UserHeroName;
        jsonData["level"] = User.Me.CurHero.CurLevel.ToString();

        jsonData["idfa"] = SDKBridge.GetDeviceIDFA();
        jsonData["imei"] = SDKBridge.GetDeviceIMEI();
        jsonData["mac"] = SDKBridge.GetDeviceMAC();
        jsonData["sn"] = SDKBridge.GetDeviceSN();
        jsonData["ip"] = string.Empty;
        jsonData["viplevel"] = Singleton<PrivilegeManager>.Instance.UserPrivilege.ToString();
        jsonData["diamond"] = User.Me.CurHero.Diamond.ToString();
        jsonData["gamecoin"] = User.Me.CurHero.Gold.ToString();
        jsonData["guide"] = FensaVel.Guider.GuiderManager.Instance.CountFiniedGuider();
        jsonData["optype"] = optype;
        // Built from the current clock through TimeHelper, so it marks when this record is made.
        jsonData["logintime"] = TimeHelper.DateTimeToTimeStamp(DateTime.Now);
        jsonData["sessionid"] = MMSDKBrige.SessionID;
        jsonData["battlevalue"] = (int)User.Me.CurHero.TotalPower;
        jsonData["platform_user_id"] = MMSDKBrige.Platform_User_ID;
        jsonData["isfirst"] = isfirst;

        ServerManager.Instance.Send("ixviVexLogLoginOff", jsonData);
    }

    /// <summary>
    /// Posts form fields directly to the main server's device-log path instead of going through
    /// ServerManager.Send, and it reads no hero or account fields. No callback is set, so the
    /// response is not read here.
    /// </summary>
    public static void LogDeviceUser()
    {
        BestHTTP.HTTPRequest req = new BestHTTP.HTTPRequest(new Uri(ServerManager.MainServerUri + "ixvivexDataLog/device-log"));
        req.MethodType = BestHTTP.HTTPMethods.Post;
        // Both the overall timeout and the connect timeout are 8 seconds, using the TimeSpan order
        // of hours, minutes, seconds.
        req.Timeout = new TimeSpan(0, 0, 8);
        req.ConnectTimeout = new TimeSpan(0, 0, 8);
       
        req.AddField("etime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        req.AddField("device_type", SDKBridge.GetDeviceType());
        req.AddField("idfa", SDKBridge.GetDeviceIDFA());
        req.AddField("imei", SDKBridge.GetDeviceIMEI());
        req.AddField("mac", SDKBridge.GetDeviceMAC());
        req.AddField("sn", SDKBridge.GetDeviceSN());
        req.AddField("channel", SDKBridge.GetChannelID());
        req.AddField("lasttime", TimeHelper.DateTimeToTimeStamp(DateTime.Now));
        
        req.Send();
     
    }

    /// <summary>
    /// Generates the UU ID.
    /// </summary>
    /// <returns>The UU ID.</returns>
    /// <param name="codeCount">Code count.</param>
    public static string GenerateUUID(int codeCount)
    {
        var code = String.Empty;
        var ticks = DateTime.Now.Ticks + rep;
        rep++;
        // The seed is the low 32 bits of ticks OR'd with ticks shifted right by the counter's new
        // value, each cast to int. For example, ticks of 1000 with the counter now at 1 gives 1000
        // | 500 = 1020.
        var randomMember = new System.Random(((int)(ticks & 0xffffffffL) | (int)(ticks >> rep)));

        for (var i = 0; i < codeCount; i++)
        {
            char ch;
            var num = randomMember.Next();

            // Even draws give a digit from num % 10, and odd draws give an uppercase letter from
            // num % 26. For example, 14 gives '4' and 27 gives 'B'.
            if (num % 2 == 0)
            {
                ch = (char)(0x30 + (ushort)(num % 10));
            }
            else
            {
                ch = (char)(0x41 + (ushort)(num % 0x1a));
            }

            // Appends one character per loop iteration, so a codeCount of zero or less returns an
            // empty string.
            code += ch.ToString();
        }

        return code;
    }

    /// <summary>
    /// Gets the name of the money.
    /// </summary>
    /// <returns>The money name.</returns>
    /// <param name="m_type">M type.</param>
    static string GetMoneyName(MoneyType m_type)
    {
        // Members without a case, such as CourageEssence, fall to the default and get the same
        // text as Diamond.
        switch (m_type)
        {
            case MoneyType.Diamond:
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_6");
            case MoneyType.FriendCoin:
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_682");
            case MoneyType.Gold:
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_7");
            case MoneyType.GuildCoin:
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_23");
            case MoneyType.Melten:
                return LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_45");

            default:
                return LocalizationHelper.FormatString("LOCAL_TEXT_CS_6");
        }
    }

}
