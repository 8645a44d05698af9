// The arena: the player's opponents and rank rewards, starting a fight (one of the day's arena chances), its result, the fight record and the arena leaderboard.
using System;
using System.Collections.Generic;
using IxdeZo.Stage;
using LitJson;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// Each request is sent through Send, and OnServerMessage handles the reply that has the same
    /// event name. StartPvp is answered by "startPvp", which sets CurrentOpponent and clears the
    /// damage tally. OnPvpFightEnd needs that opponent to be set.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class PvpManager : Singleton<PvpManager>
    {
        /// <summary>
        /// The three players the arena offers to fight.
        /// </summary>
        public List<PvpSimpleInfo> OpponentList = new List<PvpSimpleInfo>();

        /// <summary>
        /// The arena leaderboard.
        /// </summary>
        public List<PvpSimpleInfo> PvpRankList = new List<PvpSimpleInfo>();

        /// <summary>
        /// The last fights: who, whether the player attacked, won, and the rank after.
        /// </summary>
        public List<JsonData> PvpRecordList = new List<JsonData>();

        /// <summary>
        /// What the player's rank pays each day.
        /// </summary>
        public int RankRewardDiamond;
        /// <summary>
        /// The honour part of the rank reward. It is set from "rewardHonour" together with
        /// RankRewardDiamond when "getPvpOpponents" answers, and is zero before that.
        /// </summary>
        public int RankReawerdHonour;

        /// <summary>
        /// The opponent being fought.
        /// </summary>
        public PvpHeroInfo CurrentOpponent;

        /// <summary>
        /// The damage the player's hero dealt in the current fight (DamageAccount's "PvpDamageAccount").
        /// </summary>
        public long FightDamageCount;

        /// <summary>
        /// Subscribes to both sources this manager needs: server replies, and the "Data" events
        /// that carry damage tallies.
        /// </summary>
        [SingletonData("InitEventListener", new string[0])]
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
        }

        [SingletonData("NewHeroData", new string[0])]
        public override void InitNewHeroData()
        {
            // Resets all arena state so nothing from the previous hero's fights or lists carries
            // over.
            OpponentList.Clear();
            PvpRankList.Clear();
            PvpRecordList.Clear();
            RankRewardDiamond = 0;
            RankReawerdHonour = 0;
            CurrentOpponent = null;
            FightDamageCount = 0;
        }

        private void DataEventHandler(string key, System.Collections.Hashtable hash)
        {
            if (key == "PvpDamageAccount")
            {
                // The boxed value is unboxed as float before it is truncated to int, so 12.7 adds
                // 12. Tallies add up until a "startPvp" reply or new hero data sets the count back
                // to zero.
                FightDamageCount += (int)(float)hash["newValue"];
            }
        }

        /// <summary>
        /// Asks for the opponents; the reply opens the arena window.
        /// </summary>
        public void EnterPvp()
        {
            Send("getPvpOpponents", new JsonData());
        }

        /// <summary>
        /// Fights the opponent when a daily arena chance is left, otherwise offers to buy one.
        /// </summary>
        public void StartPvp(PvpSimpleInfo opponent)
        {
            // With no chance left, no request is sent and the player is offered a purchase. A
            // chance is only used up when the "startPvp" reply arrives.
            if ((int)Singleton<DailyDataManager>.Instance.LeftPvpRushTime <= 0)
            {
                Singleton<DailyDataManager>.Instance.PurchaseTimes(PurchaseTimesType.Pvp);
                return;
            }
            // Sends no request when StageShell reports that a challenge is not available.
            if (!IxdeZo.Utils.Singleton<StageShell>.Instance.GetChallengeAvailable())
            {
                return;
            }
            JsonData data = new JsonData();
            data["TargetUUID"] = opponent.HeroUUID;
            Send("startPvp", data);
        }

        /// <summary>
        /// Reports the fight's result and the damage dealt; the reply brings the new rank.
        /// </summary>
        public void OnPvpFightEnd(bool isWin)
        {
            // Without a successful "startPvp" reply there is no opponent, and no result is
            // reported.
            if (CurrentOpponent == null)
            {
                return;
            }
            JsonData data = new JsonData();
            data["TargetUUID"] = CurrentOpponent.HeroUUID;
            data["IsWin"] = isWin;
            data["Damage"] = FightDamageCount;
            Send("pvpResult", data);
        }

        public void GetPvpRecord()
        {
            Send("getPvpRecord", new JsonData());
        }

        public void GetPvpRank()
        {
            Send("getPvpRank", new JsonData());
        }

        private static void Send(string eventName, JsonData data)
        {
            // Every request gets the current hero's HeroUUID, which overwrites any HeroUUID key
            // already in data. The event name is also passed as the third argument.
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send(eventName, data, eventName);
        }

        private void OnServerMessage(string eventName, JsonData data)
        {
            // Event names not listed here are ignored. In every case, a failed reply returns
            // before any state changes.
            switch (eventName)
            {
                case "getPvpOpponents":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    // The list is replaced as a whole, not merged with the old one.
                    OpponentList = ReadRows(data["opponents"]);
                    User.Me.CurHero.CurrentPvpRank = int.Parse(data["myRank"].ToString());
                    RankRewardDiamond = int.Parse(data["rewardDiamond"].ToString());
                    RankReawerdHonour = int.Parse(data["rewardHonour"].ToString());
                    // If the window is already open, it is refreshed through an event rather than
                    // opened again.
                    if (Singleton<MMUIManager>.Instance.IsWindowOpen("PvpWindow"))
                    {
                        Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshPvpWindow");
                    }
                    else
                    {
                        Singleton<MMUIManager>.Instance.OpenWindow("PvpWindow");
                    }
                    break;
                case "startPvp":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    JsonData opponent = data["opponent"];
                    // The opponent's class is parsed by name, and a copy of the local template
                    // hero of that class is filled with the opponent's data.
                    HeroType type = (HeroType)Enum.Parse(typeof(HeroType), opponent["HeroType"].ToString());
                    CurrentOpponent = new PvpHeroInfo(Singleton<HeroManager>.Instance.HeroTypeDic[type].GetCopy());
                    CurrentOpponent.RefreshPVPData(opponent);
                    FightDamageCount = 0;
                    // A daily chance is used up only after the server has accepted the fight.
                    Singleton<DailyDataManager>.Instance.LeftPvpRushTime = (int)Singleton<DailyDataManager>.Instance.LeftPvpRushTime - 1;
                    IxdeZo.Utils.Singleton<StageShell>.Instance.StartPVPFight();
                    Singleton<MMUIManager>.Instance.CloseWindow("PvpWindow");
                    Singleton<MMUIManager>.Instance.OpenWindow("FightWindow");
                    break;
                case "pvpResult":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    User.Me.CurHero.CurrentPvpRank = int.Parse(data["myRank"].ToString());
                    // A TopPvpRank of 0 means no rank has been recorded yet, and a lower number is
                    // a better rank. For example, with a top rank of 15, a new rank of 12 replaces
                    // it and a new rank of 20 leaves it at 15.
                    if (User.Me.CurHero.TopPvpRank == 0 || User.Me.CurHero.CurrentPvpRank < User.Me.CurHero.TopPvpRank)
                    {
                        User.Me.CurHero.TopPvpRank = User.Me.CurHero.CurrentPvpRank;
                    }
                    Singleton<MessageManager>.Instance.CastEvent("Data", null, User.Me.CurHero.CurrentPvpRank, "PvpRank");
                    break;
                case "getPvpRecord":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    // The records are kept as raw JsonData rows, and the old ones are cleared
                    // first.
                    PvpRecordList.Clear();
                    JsonData records = data["recordList"];
                    for (int i = 0; i < records.Count; i++)
                    {
                        PvpRecordList.Add(records[i]);
                    }
                    Singleton<MMUIManager>.Instance.OpenWindow("PvpRecordPopup");
                    break;
                case "getPvpRank":
                    if (!IsSuccess(data))
                    {
                        return;
                    }
                    PvpRankList = ReadRows(data["pvpRank"]);
                    User.Me.CurHero.CurrentPvpRank = int.Parse(data["myRank"].ToString());
                    Singleton<MessageManager>.Instance.CastEvent("Data", "getPvpRank");
                    break;
            }
        }

        /// <summary>
        /// Leaderboard-style rows: uuid, name, level, class, power, rank and the optional combined
        /// upgrade level, card and VIP level.
        /// </summary>
        private static List<PvpSimpleInfo> ReadRows(JsonData rows)
        {
            List<PvpSimpleInfo> list = new List<PvpSimpleInfo>();
            for (int i = 0; i < rows.Count; i++)
            {
                JsonData row = rows[i];
                // UUID, power, name, class, level and rank must be present in each row. Card type,
                // VIP level, combined level, max stage and bonus score default to 0 when their key
                // is missing.
                list.Add(new PvpSimpleInfo(
                    row["HeroUUID"].ToString(),
                    int.Parse(row["Power"].ToString()),
                    row["Name"].ToString(),
                    (HeroType)Enum.Parse(typeof(HeroType), row["HeroType"].ToString()),
                    int.Parse(row["CurLevel"].ToString()),
                    int.Parse(row["PvpRank"].ToString()),
                    row.ContainsKey("CardType") ? int.Parse(row["CardType"].ToString()) : 0,
                    row.ContainsKey("Privilege") ? int.Parse(row["Privilege"].ToString()) : 0,
                    row.ContainsKey("UpgradeLevel") ? int.Parse(row["UpgradeLevel"].ToString()) : 0,
                    row.ContainsKey("CurMaxStage") ? int.Parse(row["CurMaxStage"].ToString()) : 0,
                    row.ContainsKey("BonusScore") ? int.Parse(row["BonusScore"].ToString()) : 0));
            }
            return list;
        }

        private static bool IsSuccess(JsonData data)
        {
            // The "isSuccess" flag is cast straight to bool. On failure, the server's "error" text
            // is shown as a short message.
            if ((bool)data["isSuccess"])
            {
                return true;
            }
            MessageHelper.ShowShortMessage(data["error"].ToString());
            return false;
        }
    }
}
