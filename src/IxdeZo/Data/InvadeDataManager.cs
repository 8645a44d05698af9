/*
 * Runs one hero's invade and defend PvP cycle by turning server JSON replies into hero and result
 * records and passing them to StageShell. AskServerForAnInvade sends "getAnInvade"; a successful
 * reply builds CurInvadeHeroInfo and hands a ghost response to the stage. AskServerToInvadeAPlayer
 * then sends "invadePlayer" and starts the raid at once. An "invaded" message builds
 * CurInvaderHeroInfo and starts a defence. FightWin, FightLose, DefenseWin and DefenseLose upload
 * the outcome and reset flags and state, and the "invadeResult" reply opens the result popup.
 * IsNewRequireAble and IsNewDefenseAble decide whether new requests and defences are accepted.
 */
using System;
using LitJson;
using IxdeZo;
using IxdeZo.Data;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data
{
    [Hotfix]
    [LuaCallCSharp]
    public class InvadeDataManager : Singleton<InvadeDataManager>
    {
        /// <summary>
        /// CurState becomes invading in StartInvadePVP, defending in StartDefendPVP, and returns to
        /// free on every upload or on ResetInvadeData.
        /// </summary>
        public enum InvadeState
        {
            free, invading, defending
        }

        /// <summary>
        /// Filled only by a successful getAnInvade reply and cleared by ResetInvadeState(false)
        /// after a raid result is uploaded.
        /// </summary>
        public InvadeHeroInfo CurInvadeHeroInfo = null;
        /// <summary>
        /// Filled only by an accepted "invaded" message and cleared by ResetInvadeState(true).
        /// </summary>
        public InvadeHeroInfo CurInvaderHeroInfo = null;

        /// <summary>
        /// While false, AskServerForAnInvade returns without sending; it is cleared when the invade
        /// info popup opens or a raid starts.
        /// </summary>
        public bool IsNewRequireAble = true;
        /// <summary>
        /// While false, incoming "invaded" messages are dropped without being parsed.
        /// </summary>
        public bool IsNewDefenseAble = true;

        /// <summary>
        /// 0 is the first enum member, free.
        /// </summary>
        public InvadeState CurState = 0;

        /// <summary>
        /// Replaced on each successful invadeResult reply, just before the result popup is opened.
        /// </summary>
        public InvadeResultInfo WaitingResultInfo = null;

        #region 事件监听
        [SingletonDataAttribute("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<AccountManager>.Instance.ServerDataEvent += InitInvadeInfo;
            Singleton<FensaVel.UI.MMUIManager>.Instance.UIWindowEvent += ListenUIEvent;
        }

        void ListenUIEvent(string eventName, MMUIWindowInfo window)
        {
            // Opening the invade info popup blocks further invade requests, and the broadcast
            // makes the popup refresh.
            if ((eventName == "OpenPage") && (window.WindowKeyName == "InvadeInfoPopup"))
            {
                IsNewRequireAble = false;
                Singleton<MessageManager>.Instance.CastEvent("Data", "RefreshInvadePopup");
            }

        }
        #endregion

        #region 与服务器交互
        void OnServerMessage(string eventName, JsonData data)
        {

            #region 侵略系统相关

            if (eventName == "getInvadeInfo")
            {
                if ((bool)data["isSuccess"])
                {
                    DealInvadeInfoJson(data["invadeInfo"]);
                }
            }

            if (eventName == "getAnInvade")
            {
                if ((bool)data["isSuccess"])
                {
                    DealCurInvadeHeroInfoJson(data["invader"]);
                }
                else
                {
                    // The code is read through ToString, so it parses whether the server sends a
                    // number or a string. Codes 2 and 3 both give the stage a failed ghost
                    // response, and any other code is ignored.
                    int errorCode = int.Parse(data["errorCode"].ToString());
                    if (errorCode == 2)
                    {
                        GetGhostResponse response = new GetGhostResponse(false, null, null);
                        IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.OnGetGhostResponse(response);
                    }
                    else if (errorCode == 3)
                    {
                        GetGhostResponse response = new GetGhostResponse(false, null, null);
                        IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.OnGetGhostResponse(response);
                    }
                }
            }

            // The reply to invadePlayer is ignored, because the raid already started when the
            // request was sent.
            if (eventName == "invadePlayer")
            {
            }

            if (eventName == "invadeResult")
            {
                if ((bool)data["isSuccess"])
                {
                    // A fresh getInvadeInfo request goes out first, so the hero's updated stats
                    // arrive later through that reply, not from this message.
                    RefreshInvadeInfo();
                    DealInvadeResultJson(data);

                }
            }

            if (eventName == "invaded")
            {
                // No isSuccess check is made here; DealCurInvaderInfoJson applies its own gate.
                DealCurInvaderInfoJson(data);
            }

            #endregion

        }

        void RefreshInvadeInfo()
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getInvadeInfo", data, "getInvadeInfo");
        }

        public void AskServerForAnInvade()
        {
            // This gate also stops repeated requests while a raid is running or the info popup has
            // been opened.
            if (!IsNewRequireAble)return;
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getAnInvade", data);
        }

        public void AskServerToInvadeAPlayer()
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;

            // A successful getAnInvade must come first; with CurInvadeHeroInfo still null this
            // line throws.
            data["TargetUUID"] = CurInvadeHeroInfo.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("invadePlayer", data);

            StartInvadePVP();
        }

        void UploadInvadeResult(int fightType, bool amIwin)
        {
            JsonData data = new JsonData();
            data["ActiveUUID"] = User.Me.CurHero.HeroUUID;
            if (amIwin)
            {
                data["InvadeResult"] = true;
            }
            else
                data["InvadeResult"] = false;

            // fightType 0 is a raid we started, so the passive side is the target; 1 is a defence,
            // so the passive side is the invader. Any other value sends neither key and resets
            // nothing, but still sets free below.
            if (fightType == 0)
            {
                data["IsInvaded"] = false;
                data["PassiveUUID"] = CurInvadeHeroInfo.HeroUUID;
                // The reset runs after the target UUID has been copied into data, so clearing the
                // record here is harmless.
                ResetInvadeState(false);
            }
            else if (fightType == 1)
            {
                data["IsInvaded"] = true;
                data["PassiveUUID"] = CurInvaderHeroInfo.HeroUUID;
                ResetInvadeState(true);
            }



            CurState = InvadeState.free;
            MonoSingleton<ServerManager>.Instance.Send("invadeResult", data,"invadeResult");


        }
        #endregion

        #region Json处理相关
        /// <summary>
        /// This reads the same three counters as DealInvadeInfoJson, but from the account payload
        /// where they sit under "invadeInfo". int.Parse throws if a value is not an integer.
        /// </summary>
        void InitInvadeInfo(JsonData data)
        {
            JsonData invadeInfo = data["invadeInfo"];
            int _BonusScore = int.Parse(invadeInfo["BonusScore"].ToString());
            int _WinCount = int.Parse(invadeInfo["WinCount"].ToString());
            int _LoseCount = int.Parse(invadeInfo["LoseCount"].ToString());
            User.Me.CurHero.BonusScore = _BonusScore;
            User.Me.CurHero.WinCount = _WinCount;
            User.Me.CurHero.LoseCount = _LoseCount;
        }

        void DealInvadeInfoJson(JsonData data)
        {
            int _BonusScore = int.Parse(data["BonusScore"].ToString());
            int _WinCount = int.Parse(data["WinCount"].ToString());
            int _LoseCount = int.Parse(data["LoseCount"].ToString());
            User.Me.CurHero.BonusScore = _BonusScore;
            User.Me.CurHero.WinCount = _WinCount;
            User.Me.CurHero.LoseCount = _LoseCount;
            /*              "invadeInfo":{
                    "BonusScore":120,
                    "WinCount":0,
                    "LoseCount":0
                  }
              */
        }

        void DealCurInvadeHeroInfoJson(JsonData data)
        {
            // Enum.Parse throws on an unknown type name, and the dictionary lookup throws if that
            // type has no template.
            HeroType _heroType =
                (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());

            CurInvadeHeroInfo =
                new InvadeHeroInfo(HeroManager.Instance.HeroTypeDic[_heroType].GetCopy());
            CurInvadeHeroInfo.RefreshPVPData(data);

            // The stage gets a success response with the target's name and role data built from
            // the record just filled.
            GetGhostResponse response = new GetGhostResponse(true, CurInvadeHeroInfo.UserHeroName, new RoleData(CurInvadeHeroInfo));
            IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.OnGetGhostResponse(response);

            
            /*{
               "isSuccess":true,
              "invader":{
                  "LevelScore":0,
                  "Level":1,
                  "Hiredate":"2019/1/1 12:00:00",
                  "UseName":"Player1",
                  "SurfaceValue":0,
                  "WinCount":0,
                  "LoseCount":0,
                  "BonusScore":110,
                  "LatestSigninTime":"2019/1/1 12:00:00",
                  "HeroType":"DefaultMaxwell",
                  "Equips":{
                     "EquipItems":[

                     ],
                     "Percent":100
                  }
                }
              }*/
        }

        void DealCurInvaderInfoJson(JsonData data)
        {
            // When defence is closed, the message is discarded, so a second invader during a fight
            // is never recorded.
            if (!IsNewDefenseAble)
                return;
            HeroType _heroType =
                (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());

            CurInvaderHeroInfo =
                new InvadeHeroInfo(HeroManager.Instance.HeroTypeDic[_heroType].GetCopy());
            CurInvaderHeroInfo.RefreshPVPData(data);
            IsNewDefenseAble = false;
            // The flag is cleared before StartDefendPVP, so a refusal by the stage still keeps
            // defence closed.
            StartDefendPVP();
        }

        void DealInvadeResultJson(JsonData data)
        {
            bool _isDefend = (bool)data["isDefend"];
            bool _isWin = (bool)data["isWin"];
            int _myScore = int.Parse(data["myScore"].ToString());
            int _deltaScore = int.Parse(data["deltaScore"].ToString());
            int _enemyScore = int.Parse(data["enemyScore"].ToString());
            WaitingResultInfo = new InvadeResultInfo();
            WaitingResultInfo.Init(_isDefend, _isWin, _myScore, _deltaScore, _enemyScore);
            ShowResultPopup();
            /*{
              "isSuccess":true,
              "isDefend":true,
              "isWin":true,
              "myScore":10,
              "deltaScore":120,
              "enemyScore":120
            }*/
        }

        void ShowResultPopup()
        {
            Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("InvadeResultPopup");
        }
        #endregion

        #region 侵略玩法内容
        //CurInvadeHeroInfo用来存储被入侵英雄的数据
        //CurInvaderHeroInfo用来存储入侵者英雄的数据

        void StartInvadePVP()
        {
            // A raid closes both requests and defences until its result is uploaded.
            IsNewRequireAble = false;
            IsNewDefenseAble = false;
            IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.StartFightGhostEnemey();
            CurState = InvadeState.invading;
        }

        void StartDefendPVP()
        {
            IsNewDefenseAble = false;
            // On refusal, CurState stays unchanged and CurInvaderHeroInfo stays set, so later
            // "invaded" messages are ignored until ResetInvadeState(true) or ResetInvadeData.
            if (!IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.CanBeInvaded()) return;
            IxdeZo.Utils.Singleton<IxdeZo.Stage.StageShell>.Instance.StartDefendGhostEnemey();
            CurState = InvadeState.defending;
        }

        /// <summary>
        /// Frees the side that just ended; a raid result also reopens defence when none is pending.
        /// A defence result leaves IsNewRequireAble untouched, including a false set by
        /// StartInvadePVP.
        /// </summary>
        void ResetInvadeState(bool isdefend)
        {
            if (isdefend)
            {
                IsNewDefenseAble = true;
                CurInvaderHeroInfo = null;
            }
            else
            {
                IsNewRequireAble = true;
                // For example, if an invader arrived but the stage refused the defence,
                // CurInvaderHeroInfo is still set, so defence stays closed after the raid ends.
                if (CurInvaderHeroInfo == null)
                    IsNewDefenseAble = true;
                CurInvadeHeroInfo = null;
            }

        }

        /// <summary>
        /// Each of these four calls maps to UploadInvadeResult with fightType 0 for raids and 1 for
        /// defences.
        /// </summary>
        public void FightWin()
        {
            UploadInvadeResult(0, true);

        }

        public void FightLose()
        {
            UploadInvadeResult(0, false);
        }

        public void DefenseWin()
        {
            UploadInvadeResult(1, true);
        }

        public void DefenseLose()
        {
            UploadInvadeResult(1, false);
        }

        /// <summary>
        /// Only the flags and state are restored; both hero records and WaitingResultInfo keep
        /// their last values.
        /// </summary>
        public void ResetInvadeData()
        {
            IsNewRequireAble = true;
            IsNewDefenseAble = true;
            CurState = InvadeState.free;
        }

        #endregion


    }
}
