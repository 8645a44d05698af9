/*
 * Manages the client's single WebSocket connection to the game server. Connect and
 * ConnectCurServer rebuild the socket through Init and open it. OnWebSocketMessage parses each
 * incoming JSON envelope of eventName and data, checks an optional signature with CheckKey, and
 * then either handles the event itself or passes it to OnServerMessageEvent subscribers. Outgoing
 * messages take one of three paths: SendImmediately writes straight to the socket; the
 * two-argument Send hands events registered in CachedDataList to their CacheDataHandler; the
 * three-argument Send records a CacheWaitingRequest for resending, shows the waiting overlay and
 * attaches PassStamp. RefreshTime seeds the server clock, Update advances it each frame and
 * compares it with LastHeartBeatTime to spot a lost connection, while IsReconnecting,
 * ReconnectTime and CachedRequest carry reconnect state between the socket handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using FensaVel.UI;
using UnityEngine;
using BestHTTP.WebSocket;
using XLua;
using IxdeZo.AntiCheat;
using IxdeZo.Data;
using IxdeZo.Encrypt.RC4Crypto;
using IxdeZo.UI;
using IxdeZo.Utils;
using Random = System.Random;

namespace IxdeZo
{
	[Hotfix(HotfixFlag.Stateless)]
	[LuaCallCSharp(GenFlag.No)]
	public class ServerManager : MonoSingleton<ServerManager>
	{
		/// <summary>
		/// Invoked together with DailySignUpRefreshServer when a needRefreshCommonData message
		/// arrives. Both are plain public delegate fields, so any caller can also assign or invoke
		/// them.
		/// </summary>
		public Action DailyCommonRefreshServer;
		public Action DailySignUpRefreshServer;
		
		public delegate void OnServerMessageDelegate(string eventName, JsonData data);

		public event OnServerMessageDelegate OnServerMessageEvent;

		/// <summary>
		/// Runs subscribers first, then the daily callbacks, then DailyDataManager.ConfirmRefresh
		/// for needRefreshCommonData, so subscribers see the event before the daily data is
		/// confirmed. OnWebSocketMessage calls this only for events that fall outside its own
		/// switch cases.
		/// </summary>
		public void OnServerMessage(string eventName, JsonData data)
		{
			if (OnServerMessageEvent != null)
			{
				OnServerMessageEvent(eventName, data);
			}

			if (eventName == "needRefreshCommonData")
			{
				if (DailyCommonRefreshServer != null)
				{
					DailyCommonRefreshServer();
				}
				if (DailySignUpRefreshServer != null)
				{
					DailySignUpRefreshServer();
				}
				DailyDataManager.Instance.ConfirmRefresh();
			}
			
			if (eventName == "needRefreshSignUp")
			{
			}
		}

		/// <summary>
		/// Maps event names to their CacheDataHandler. CreateCacheEvent fills it, the two-argument
		/// Send diverts matching events into it, and SendCachedEventToServer flushes it.
		/// </summary>
		public Dictionary<string, CacheDataHandler> CachedDataList = new Dictionary<string, CacheDataHandler>();

		/// <summary>
		/// 缓存的区服主机地址，用于死掉重连时使用
		/// </summary>
		public string CachedDistrictUri = string.Empty;

		/// <summary>
		/// 等待的命令名
		/// </summary>
		public string WaitEventName { get; private set; }

		/// <summary>
		/// 是否处于等待状态
		/// </summary>
		public bool IsWaiting { get; private set; }

		/// <summary>
		/// 等待的游戏物体，初始化时被自动设置
		/// </summary>
		public GameObject WaitingObj { get; private set; }

		/// <summary>
		/// Web socket 连接实体
		/// </summary>
		public WebSocket EDWebSocket { get; private set; }

		/// <summary>
		/// 服务器的当前时间
		/// </summary>
		public DateTime CurrentServerTime { get; private set; }

		/// <summary>
		/// 断线重连次数记录
		/// </summary>
		public int ReconnectTime = 0;

		/// <summary>
		/// 断线重连辅助变量
		/// </summary>
		public CacheWaitingRequest CachedRequest = null;

		/// <summary>
		/// 断线重连辅助变量
		/// </summary>
		public DateTime LastHeartBeatTime;

		/// <summary>
		/// 判断是否有收到心跳包
		/// </summary>
		public bool GetHeartBeat = false;

		/// <summary>
		/// 是否处于重连状态
		/// </summary>
		public bool IsReconnecting { get; private set; }

		/// <summary>
		/// 缓存充值时下的订单
		/// </summary>
		public CachedOrder CacheOrder;

		/// <summary>
		/// 验证密钥
		/// </summary>
		public string PassKey = null;

		/// <summary>
		/// Set together with PassKey from a selectHero or createHero reply. Once it is non-null, it
		/// is added as the stamp field to every waiting Send and to the refresh request.
		/// </summary>
		public string PassStamp = null;

		/// <summary>
		/// 初始化方法
		/// </summary>
		public void Init()
		{
			// A new socket object is built on each call from the current ServerUri. RefreshData is
			// removed before it is added, so repeated Init calls leave one subscription on
			// OnServerMessageEvent.
			EDWebSocket = new WebSocket(new Uri(ServerUri));
			EDWebSocket.OnOpen += OnWebSocketOpen;
			EDWebSocket.OnClosed += OnWebSocketClosed;
			EDWebSocket.OnError += OnWebSocketError;
			EDWebSocket.OnMessage += OnWebSocketMessage;
			OnServerMessageEvent -= RefreshData;
			OnServerMessageEvent += RefreshData;
		}

		/// <summary>
		/// 连接当前设置的服务器地址
		/// </summary>
		public void ConnectCurServer()
		{
			// Needs DistrictManager.CurDistrict to be set. The district URL becomes the cached
			// reconnect address through Connect and is also passed to the SDK bridge with the
			// district id.
			Connect(DistrictManager.CurDistrict.DisUrl);
			BrateZoSDKBrige.SetServer(DistrictManager.CurDistrict.DisId.ToString(), DistrictManager.CurDistrict.DisUrl);
		}

		/// <summary>
		/// 重新连接服务器
		/// </summary>
		/// <param name="serverUri">服务器地址</param>
		public void Connect(string serverUri)
		{
			// ServerUri has to be assigned before Init, because Init builds the socket from it.
			// The overlay shown afterwards stays up until an open handler hides it.
			CachedDistrictUri = serverUri;
			ServerUri = serverUri;

			Init();
			EDWebSocket.Open();
			SetWaitObjState(true);
		}

		public static string MainServerUri = @"http://203.0.113.61/";

		/// <summary>
		/// Init reads this default address. Connect overwrites it with the district URL.
		/// </summary>
		public static string ServerUri = @"ws://gameserver.example:7272";

		/// <summary>
		/// 断线重连入口
		/// </summary>
		public void OutReconnect()
		{
			// Acts only after the game has started, while the socket is closed and a district is
			// selected. It opens a freshly built socket instead of reusing the old one.
			if (GameManager.IsGameStart && !EDWebSocket.IsOpen)
			{
				if (DistrictManager.CurDistrict != null)
				{
					ConnectCurServer();
				}
			}
		}

		/// <summary>
		/// 关闭socket
		/// </summary>
		public void Close()
		{
			EDWebSocket.Close();
		}

		/// <summary>
		/// 初始化缓存数据列表
		/// </summary>
		public void InitializeCachedDataList()
		{
			// Each event is registered with an invokeTime of 1. CreateCacheEvent skips names
			// already present, so a name listed twice, or a second call from a later open, adds no
			// extra handler.
			CreateCacheEvent("heroCommonData", 1);
			CreateCacheEvent("heroTotalAttri", 1);
			CreateCacheEvent("guildTaskCommonData", 1);
			CreateCacheEvent("heroGeniusData", 1);
			CreateCacheEvent("heroSkillData", 1);
			CreateCacheEvent("heroEquipData", 1);
			CreateCacheEvent("heroRefineData", 1);
			CreateCacheEvent("heroItemData", 1);
			CreateCacheEvent("heroAttriData", 1);
			CreateCacheEvent("heroArtifactData", 1);
			CreateCacheEvent("taskData", 1);
			CreateCacheEvent("gameStatisticData", 1);
			CreateCacheEvent("activityData", 1);
			CreateCacheEvent("heroTotalAttri", 1);
			CreateCacheEvent("happySeven", 1);
			CreateCacheEvent("petData", 1);
			CreateCacheEvent("petSlot", 1);
			CreateCacheEvent("saveEquipedJewelData", 1);
			CreateCacheEvent("saveBagJewelData", 1);
			CreateCacheEvent("cheatSuspection", 1);
			CreateCacheEvent("totemData", 1);
			CreateCacheEvent("adventureData", 1);
			CreateCacheEvent("gameSettingData", 1);
			CreateCacheEvent("saveGameCountData", 1);
        }

		/// <summary>
		/// 发送缓存在前端的事件
		/// </summary>
		public void SendCachedEventToServer()
		{
			// Asks every registered handler to send its cached data at once instead of waiting for
			// its interval.
			foreach (var a in CachedDataList.Values)
			{
				a.ImmediatelySendData();
			}
		}

		/// <summary>
		/// 发送切换服务器的消息
		/// </summary>
		public void SendSwitch()
		{
			// Needs a current hero and district. SendImmediately skips both the cache handlers and
			// the waiting overlay.
			var temp = new JsonData();
			temp["HeroUUID"] = User.Me.CurHero.HeroUUID;
			temp["DistrictId"] = DistrictManager.CurDistrict.DisId;
			SendImmediately("switchOut", temp);
		}

		/// <summary>
		/// 连接关闭时触发
		/// </summary>
		/// <param name="webSocket">web连接</param>
		/// <param name="code">返回码</param>
		/// <param name="message">错误信息</param>
		private void OnWebSocketClosed(WebSocket webSocket, UInt16 code, string message)
		{
			// Only logs the close; nothing here reopens the socket or changes IsReconnecting.
			Debug.LogError("socket closed : " + message);
		}

		/// <summary>
		/// 连接发生错误时触发
		/// </summary>
		/// <param name="webSocket">web连接</param>
		/// <param name="ex">异常信息</param>
		private void OnWebSocketError(WebSocket webSocket, Exception ex)
		{
			
			var errorMsg = ex.ToString();
			Debug.LogError("some error occured : " + ex.ToString());
			// When the inner exception is a socket error, its numeric code is logged as well.
			if (ex.InnerException is System.Net.Sockets.SocketException)
			{
				System.Net.Sockets.SocketException inner = ex.InnerException as System.Net.Sockets.SocketException;
				Debug.Log("error code = " + inner.ErrorCode);
			}

			// During a reconnect, each error starts another open attempt on the same socket object
			// through ForceOpen.
			if (IsReconnecting)
			{
				EDWebSocket.ForceOpen();
			}
			
		}

		/// <summary>
		/// 连接打开时出发
		/// </summary>
		/// <param name="webSocket">web连接</param>
		private void OnWebSocketOpen(WebSocket webSocket)
		{
			// Before the game starts, an open is the first connection: the overlay is hidden, the
			// batching handlers are registered and a pending login is resent. After the game
			// starts, an open counts as a reconnect: state is reset and a reConnect request
			// rebinds the hero.
			if (!GameManager.IsGameStart)
			{
				SetWaitObjState(false);

				//请求数据
				InitializeCachedDataList();

				// Only a cached login is replayed here; this method does not resend other cached
				// requests.
				if (CachedRequest != null && CachedRequest.EventName == "login")
				{
					CachedRequest.Resend();
				}
			}
			else
			{
				Debug.Log("Reconnect success");
				OnReconnectSuccess();
				SendRebindRequest();
			}
		}

		/// <summary>
		/// 消息进入时触发
		/// </summary>
		/// <param name="webSocket">web连接</param>
		/// <param name="message">传入的数据</param>
		private void OnWebSocketMessage(WebSocket webSocket, string message)
		{
			// Every incoming message counts as contact, so the disconnect timer checked in Update
			// is reset here as well as by heartbeats.
			LastHeartBeatTime = CurrentServerTime;
			var temp = JsonMapper.ToObject(message);
			var eventName = temp["eventName"].ToString();
			var data = temp["data"];

			// Key and stamp are read from the top level of the envelope, next to data, and only
			// for these two events. PassKey stays set until OnReconnectSuccess clears it.
			if (eventName == "selectHero" || eventName == "createHero")
			{
				PassKey = temp["key"].ToString();
				PassStamp = temp["stamp"].ToString();
			}
			// Signatures are checked only once a key exists. A failed check blocks the game, shows
			// a quit dialog, reports the event name to the anti-cheat manager if a hero is
			// selected, and returns so no handler sees the message.
			if (temp.ContainsKey("sign") && PassKey != null)
			{
				bool result = CheckKey(data.ToJson(), temp["sign"].ToString());
				if (!result)
				{
					Action confirmCallBack = () =>
						{
							Application.Quit();
						};
					MessageHelper.ShowNormalText(LocalizationHelper.FormatString("LOCAL_TEXT_CS_394"), LocalizationHelper.FormatString("LOCAL_TEXT_CS_395"), confirmCallBack, true);
					GameManager.BlockGame = true;
					if (User.Me.CurHero != null)
					{
						AntiCheatManager.Instance.SendSuspection(LocalizationHelper.FormatString("LOCAL_TEXT_CS_395") + "：" + eventName);
					}
					return;
				}
			}

			Debug.Log("recieve event: " + eventName);

			// heartBeat, suspend, loginElsewhere and getServerStatus are handled here and never
			// reach OnServerMessageEvent. Every other event clears a matching wait, drops a
			// matching cached request and is forwarded.
			switch (eventName)
			{
				case "heartBeat":
					HeartBeatAnswer();
					break;
				case "suspend":
					{
						Action confirmCallBack = () =>
						{
							Application.Quit();
						};
						MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash("content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_388"), "action_confirm", confirmCallBack));
					}
					break;
				case "loginElsewhere":
					{
						Action confirmCallBack = () =>
						{
							Application.Quit();
						};
						MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash("content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_396"), "action_confirm", confirmCallBack));
					}
					break;
				case "getServerStatus":
					// Clears the wait set by CheckServerStatus. The stored callback runs only when
					// data is the boolean true; any other value leaves it uncalled.
					if (IsWaiting && eventName == WaitEventName)
					{
						SetWaitEvent(false, String.Empty);
					}

					if (data.IsBoolean && (bool)data && _serverStatusCallBack != null)
					{
						_serverStatusCallBack();
					}
					break;
				default:
					if (IsWaiting && eventName == WaitEventName)
					{
						SetWaitEvent(false, String.Empty);
					}

			// A reply whose name equals the cached request's sent event name marks that request
			// answered, so it is no longer kept for resending. The comparison uses the sent name,
			// not the waited name.
			if (CachedRequest != null && CachedRequest.EventName == eventName)
			{
				CachedRequest = null;
			}

					OnServerMessage(eventName, data);
					break;
			}
		}

		/// <summary>
		/// Holds the callback from the latest CheckServerStatus call; a second call before the
		/// reply replaces the first.
		/// </summary>
		private Action _serverStatusCallBack = null;

		/// <summary>
		/// 检查服务器状态
		/// </summary>
		/// <param name="callBack">回调函数</param>
		public void CheckServerStatus(Action callBack)
		{
			_serverStatusCallBack = callBack;
			var data = Utils.Json.GetJsonDataWithUUID();
			// Uses the waiting Send, so the overlay stays until the getServerStatus reply arrives.
			Send("getServerStatus", data, "getServerStatus");
		}

		/// <summary>
		/// 立即发送数据
		/// </summary>
		/// <param name="eventName">事件名</param>
		/// <param name="data">数据内容</param>
		public void SendImmediately(string eventName, JsonData data)
		{
			// Builds the same eventName/data envelope as Send but without the cache lookup,
			// logging or stamp.
			var jsonData = new JsonData();
			jsonData["eventName"] = eventName;
			jsonData["data"] = data;

			EDWebSocket.Send(jsonData.ToJson());
		}

		/// <summary>
		/// 发送数据
		/// </summary>
		/// <param name="eventName">事件名</param>
		/// <param name="data">数据内容</param>
		public void Send(string eventName, JsonData data)
		{
			CacheDataHandler cache;
			// Events registered in CachedDataList go to their handler, which decides when they are
			// sent. All other events are sent at once, with no stamp and no wait.
			if (CachedDataList.TryGetValue(eventName, out cache) && cache != null)
			{
				cache.CacheData(data);
				return;
			}

			Debug.Log("send event :" + eventName);

			var jsonData = new JsonData();
			jsonData["eventName"] = eventName;
			jsonData["data"] = data;

			EDWebSocket.Send(jsonData.ToJson());
		}

		/// <summary>
		/// 发送数据（带等待状态）
		/// </summary>
		/// <param name="eventName">事件名</param>
		/// <param name="data">数据内容</param>
		/// <param name="waitEvent">等待事件名</param>
		public void Send(string eventName, JsonData data, string waitEvent)
		{
			Debug.Log("send event :" + eventName);

			//加入断线重连列表
			if (!CacheWaitingRequest.NoCachedEventList.Contains(eventName))
			{
				CachedRequest = new CacheWaitingRequest(eventName, data, waitEvent);
			}

			// The overlay is shown before sending and is hidden when a message named waitEvent
			// arrives in OnWebSocketMessage.
			SetWaitEvent(true, waitEvent);

			var jsonData = new JsonData();
			jsonData["eventName"] = eventName;
			jsonData["data"] = data;
			if (PassStamp != null)
			{
				// 客户端发送消息附加时间戳 
				jsonData["stamp"] = PassStamp;
			}

			EDWebSocket.Send(jsonData.ToJson());
		}

		/// <summary>
		/// 上报玩家行为
		/// </summary>
		/// <param name="behaviorKey">行为key</param>
		/// <param name="behaviorData">行为数据</param>
		public void UserBehavior(string behaviorKey, string behaviorData)
		{
			// Needs a current hero. Local time is sent as text, and the two-argument Send passes
			// the report on directly unless userBehavior is registered in CachedDataList.
			var temp = new JsonData();
			temp["uuid"] = User.Me.CurHero.HeroUUID;
			temp["userName"] = User.Me.CurHero.UserHeroName;
			temp["behaviorKey"] = behaviorKey;
			temp["behaviorData"] = behaviorData;
			temp["time"] = DateTime.Now.ToString();
			Send("userBehavior", temp);
		}

		/// <summary>
		/// 写日志
		/// </summary>
		/// <param name="eventName"></param>
		/// <param name="json"></param>
		private void WriteLine(string eventName, string json)
		{
			string fileContent = eventName + "," + json + "," + DateTime.Now;
			using (var sw = new StreamWriter(@"D:\TimeLog.txt", true))
			{
				sw.WriteLine(fileContent);
			}
		}

		#region receive message handler

		/// <summary>
		/// 设置游戏时间
		/// </summary>
		/// <param name="timeStamp">时间戳</param>
		public void RefreshTime(string timeStamp)
		{
			// Sets the base time that Update counts from and restarts the frame counter, so
			// CurrentServerTime then equals the stamp plus the seconds elapsed since. Resetting
			// LastHeartBeatTime starts the disconnect check from zero.
			CurrentServerTime = TimeHelper.TimeStampToDateTime(timeStamp);

			//将角色开始的时间设置为当前服务器时间
			gameStartTime = TimeHelper.TimeStampToDateTime(timeStamp);
			LastHeartBeatTime = CurrentServerTime;

			//开始计时
			startCountTime = true;
			timeCount = 0;

			Debug.Log("curTime = " + CurrentServerTime);
		}

		private System.DateTime gameStartTime;
		private bool startCountTime = false;
		private float timeCount = 0;
		/// <summary>
		/// 游戏服务器时间每帧更新
		/// </summary>
		void Update()
		{
			if (startCountTime)
			{
				// Accumulated deltaTime is cut to whole seconds and split into hours, minutes and
				// seconds. For example, 3725.6 gives 1 h, 2 min and 5 s, so the clock moves in
				// one-second steps.
				timeCount += Time.deltaTime;
				int curInt = (int)timeCount;
				int hour = curInt / 3600;
				int min = (curInt - hour * 3600) / 60;
				int sec = curInt - hour * 3600 - min * 60;
				CurrentServerTime = gameStartTime + new TimeSpan(hour, min, sec);

				//断线检查
				TimeSpan time = CurrentServerTime - LastHeartBeatTime;
				// The warning opens only after at least one heartbeat has been answered and 60 or
				// more counted seconds pass with no message. Clearing GetHeartBeat keeps it from
				// reopening every frame until the next heartbeat.
				if (time.TotalSeconds >= 60 && GetHeartBeat)
				{
					Action confirmCallBack = () =>
					{
						Application.Quit();
					};
					MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash("content", "與伺服器斷開連接，請重登遊戲", "action_confirm", confirmCallBack));
					GetHeartBeat = false;
				}
			}
		}

		/// <summary>
		/// 重连世界发送消息
		/// </summary>
		public void SendRebindRequest()
		{
			var temp = new JsonData();
			temp["myUUID"] = User.Me.CurHero.HeroUUID;
			temp["deviceId"] = AccountManager.Instance.DeviceId;
			// Needs a current hero. The reConnect reply clears this wait and reaches RefreshData
			// through OnServerMessageEvent, which then asks for a refresh.
			Send("reConnect", temp, "reConnect");
			Debug.Log("start to rebind my uuid");
		}

		/// <summary>
		/// 断线重连时
		/// </summary>
		public void OnReconnectFail()
		{
			// The third failure in a row, when ReconnectTime reaches 3, hides the overlay and
			// shows a quit dialog. The first two failures start another Reconnect, and
			// OnReconnectSuccess resets the count.
			ReconnectTime++;
			if (ReconnectTime >= 3)
			{
				SetWaitObjState(false);
				Action confirmCallBack = () =>
				{
					Application.Quit();
				};
				MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash("content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_397"), "action_confirm", confirmCallBack));
			}
			else
			{
				Reconnect();
			}
		}

		/// <summary>
		/// 断线重连成功
		/// </summary>
		public void OnReconnectSuccess()
		{
			ReconnectTime = 0;
			IsReconnecting = false;
			SetWaitObjState(false);
			// Clearing PassKey turns signature checks off until a new selectHero or createHero
			// reply supplies a key; PassStamp is kept.
			PassKey = null;
		}

		/// <summary>
		/// 重新连接Web Socket
		/// </summary>
		public void Reconnect()
		{
			Debug.Log("try to reconnect to server");
			// Marks the reconnect and lets the overlay animation carry on instead of restarting.
			// The socket is closed only when a district URI has been cached; this method does not
			// open a socket itself.
			IsReconnecting = true;
			SetWaitObjState(true, true);
			if (CachedDistrictUri != String.Empty)
			{
				EDWebSocket.Close();
			}
		}

		/// <summary>
		/// 检查socket连接是否断开
		/// </summary>
		public void CheckReconnect()
		{
			if (!EDWebSocket.IsOpen)
			{
				Reconnect();
			}
		}

		/// <summary>
		/// 心跳包检查的回应
		/// </summary>
		private void HeartBeatAnswer()
		{
			var heartBeat = new JsonData();
			// Replies with a pong through the two-argument Send. The heartbeat time is recorded
			// and GetHeartBeat is set only after RefreshTime has started the clock, so the
			// disconnect check stays off before that.
			heartBeat["type"] = "pong";

			Send("heartBeat", heartBeat);
			Debug.Log("receive heart beat ------------" + CurrentServerTime);
			if (startCountTime == true)
			{
				LastHeartBeatTime = CurrentServerTime;
				GetHeartBeat = true;
			}
		}

		/// <summary>
		/// 刷新数据
		/// </summary>
		/// <param name="eventName"></param>
		/// <param name="data"></param>
		private void RefreshData(string eventName, JsonData data)
		{
			// Handles isAlive and reConnect replies. For the casts to work, data must hold a
			// boolean isSuccess and, on failure, an integer errorCode. Success requests a refresh
			// with the hero UUID, local version code and PassStamp; on failure only error code 2
			// opens a quit dialog.
			if (eventName == "isAlive" || eventName == "reConnect")
			{
				bool isSuccess = (bool)data["isSuccess"];
				if (isSuccess)
				{
					Debug.Log("Send refresh request");
					var refreshHero = new JsonData();
					refreshHero["myUUID"] = User.Me.CurHero.HeroUUID;
					refreshHero["versionCode"] = GameManager.LocalVersionCode;
					refreshHero["stamp"] = PassStamp;
					Send("refresh", refreshHero, "refresh");
				}
				else
				{ 
					var errorCode = (int)data["errorCode"];
					if (errorCode == 2)
					{
						Action confirmCallBack = () =>
						{
							Application.Quit();
						};
						MMUIManager.Instance.OpenWindow("WarnMessagePopup", MMUIHelper.Hash("content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_391"), "action_confirm", confirmCallBack));
					}
				}
			}
		}

  #endregion
  #region private method

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="eventName">命令名</param>
		/// <param name="invokeTime">发送时间间隔</param>
		private void CreateCacheEvent(string eventName, float invokeTime)
		{
			// Each new event gets its own GameObject with a CacheDataHandler set up with the name
			// and interval; an existing name is left as it is.
			if (!CachedDataList.ContainsKey(eventName))
			{
				var cachedHandlerGo = new GameObject(eventName + "_DataCache");
				var dataHandler = cachedHandlerGo.AddComponent<CacheDataHandler>();
				dataHandler.Init(eventName, invokeTime);
				CachedDataList.Add(eventName, dataHandler);
			}
		}

		/// <summary>
		/// 设置等待状态
		/// </summary>
		/// <param name="isShow">是否显示</param>
		/// <param name="waitEvent">等待的事件名称</param>
		private void SetWaitEvent(bool isShow, string waitEvent)
		{
			// Showing records the awaited event name; hiding sets it to empty, and
			// OnWebSocketMessage compares incoming names against it.
			if (isShow)
			{
				IsWaiting = true;
				WaitEventName = waitEvent;
				SetWaitObjState(true);
			}
			else
			{
				IsWaiting = false;
				WaitEventName = String.Empty;
				SetWaitObjState(false);
			}
		}

		/// <summary>
		/// 设置等待动画状态
		/// </summary>
		/// <param name="isShow">是否显示</param>
		private void SetWaitObjState(bool isShow)
		{
			// Restarts the waiting animation through Reset instead of continuing it.
			SetWaitObjState(isShow, false);
		}

		private void SetWaitObjState(bool isShow, bool isContinue)
		{
			// The overlay is created on first use from a Resources prefab and parented under the
			// scene object named UIRoot, which must exist. It is placed at z -2000 with unit
			// scale.
			if (WaitingObj == null)
			{
				WaitingObj = Instantiate(Resources.Load("NewResource/Prefab/Common/WaitingObj")) as GameObject;
				Transform rootTrans = GameObject.Find("UIRoot").transform;
				WaitingObj.transform.SetParent(rootTrans);
				WaitingObj.transform.localScale = Vector3.one;
				WaitingObj.transform.localPosition = new Vector3(0, 0, -2000);
				WaitingObj.transform.localRotation = Quaternion.identity;
			}

			if (isShow)
			{
				WaitingObj.SetActive(true);
				// isContinue chooses ContinueWaiting over Reset; Reconnect passes true so the
				// animation carries on.
				if (isContinue)
				{
					WaitingObj.GetComponent<WaitingController>().ContinueWaiting();
				}
				else
				{
					WaitingObj.GetComponent<WaitingController>().Reset();
				}
			}
			else
			{
				WaitingObj.SetActive(false);
			}
		}

		/// <summary>
		/// 对应php中的同名函数，生成md5时将md5结果中的字母全部变为大写
		/// </summary>
		/// <param name="input">待编码内容</param>
		/// <param name="checkPass">待校验字符串</param>
		/// <returns>检查结果</returns>
		private bool CheckKey(string input, string checkPass)
		{
			// When secure connection is off, every signature passes. Otherwise the payload JSON is
			// upper-cased, stripped of backslashes and MD5-hashed to hex, then compared with the
			// signature decrypted by RC4 with PassKey; the strings must match exactly, case
			// included.
			if (!MonoSingleton<UniData>.Instance.EnableSecureConnection)
			{
				return true;
			}
			string md5ItemData = GetMD5String(input.ToUpper().Replace("\\", string.Empty));
			string md5PwdKey = RC4.Decrypt(checkPass, PassKey);

			Debug.Log(md5ItemData);
			Debug.Log(md5PwdKey);
			return md5PwdKey == md5ItemData;
		}


		/// <summary>
		/// php md5编码方式 c#实现
		/// </summary>
		/// <param name="input">待编码内容</param>
		/// <returns>编码结果</returns>
		private string GetMD5String(string input)
		{
			// Hashes the UTF-8 bytes and writes each of the 16 digest bytes as two lowercase hex
			// digits, giving a 32-character string.
			MD5 md5Hasher = System.Security.Cryptography.MD5.Create();
			byte[] data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(input));
			
			StringBuilder sBuilder = new StringBuilder();
			for (int i = 0; i < data.Length; i++)
			{
				sBuilder.Append(data[i].ToString("x2"));
			}
			return sBuilder.ToString();
		}

		#endregion
	}
}
