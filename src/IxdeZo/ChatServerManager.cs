/*
 * Keeps a WebSocket chat connection to the current district with its own heartbeat and resend
 * handling. Incoming messages are JSON with eventName and data. Heartbeats are answered and reset
 * a 30-step countdown whose expiry calls Reconnect, and every other event goes to
 * OnChatMessageEvent subscribers. The three-argument Send caches one request and starts a 10-step
 * countdown that resends it until a reply named WaitEventName arrives. A successful reopen during
 * a reconnect resends the cached request.
 */
using BestHTTP.WebSocket;
using IxdeZo.Data;
using LitJson;
using FensaVel.Helper;
using System;
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo
{
	public class ChatCacheRequest
	{
		public string EventName;
		public JsonData Data;
		/// <summary>
		/// the event name which will stop cache request
		/// </summary>
		public string WaitEventName;

		public ChatCacheRequest(string eName,JsonData data,string weName)
		{
			EventName = eName;
			Data = data;
			WaitEventName = weName;
		}

		/// <summary>
		/// Goes through the three-argument Send, which replaces the manager's cached request with a
		/// new one holding the same fields and restarts its countdown.
		/// </summary>
		public void Resend()
		{
			ChatServerManager.Instance.Send(EventName,Data,WaitEventName);
		}
	}

	/// <summary>
	/// chat service manager.
	/// </summary>
	public class ChatServerManager : Singleton<ChatServerManager>
	{
		private WebSocket _chatSocket;

		private TimeCounter _heartCounter;
		private TimeCounter _eventCounter;

		private bool _isReconnecting = false;

		/// <summary>
		/// Only one request is cached, so a new three-argument Send overwrites any earlier request
		/// that is still waiting.
		/// </summary>
		private ChatCacheRequest _cachedEvent;

		private int _retryTime = 0;

		public delegate void OnChatMessageDelegate(string eventName,JsonData data);
		public event OnChatMessageDelegate OnChatMessageEvent;

		private ChatSendState _curState;

		public void Connect()
		{
			// With no current district, no socket is created.
			if(DistrictManager.CurDistrict != null)
			{
				_chatSocket = new WebSocket(new Uri(DistrictManager.CurDistrict.ChatUrl));

				_chatSocket.OnOpen += new OnWebSocketOpenDelegate(OnWebSocketOpen);
				_chatSocket.OnClosed += new OnWebSocketClosedDelegate(OnWebSocketClosed);
				_chatSocket.OnError += new OnWebSocketErrorDelegate(OnWebSocketError);
				_chatSocket.OnMessage += new OnWebSocketMessageDelegate(OnWebSocketMessage);
				
				_chatSocket.Open ();
			}
		}

		#region 聊天系统使用自制心跳包，不使用底层库提供的ping-pong，自己实现reconnect
		
		public void OnChatMessage(string eventName, JsonData data)
		{
			if (this.OnChatMessageEvent!=null)
			{
				this.OnChatMessageEvent.Invoke(eventName, data);
			}
		}

		private void OnWebSocketClosed(WebSocket webSocket, UInt16 code, string message)
		{
		}

		private void OnWebSocketError(WebSocket webSocket, Exception ex)
		{
			// While a reconnect is pending, an error forces the socket open again.
			if (_isReconnecting)
			{
				_chatSocket.ForceOpen();
			}
		}
		
		private void OnWebSocketOpen(WebSocket webSocket)
		{
			if(_heartCounter != null)
			{
				_heartCounter.Stop();
			}
			// The heartbeat countdown is rebuilt on every open; if no heartBeat arrives within 30
			// steps, it calls Reconnect.
			_heartCounter = TimeCounter.NewCounter(CounterTypeEnum.Down);
			_heartCounter.SetValue(30);
			_heartCounter.ClearEventList();
			_heartCounter.AddCounterEvent(0,Reconnect,true);
			_heartCounter.Start();

			if(_isReconnecting)
			{
				//连接成功
				MessageManager.Instance.CastEvent("Chat","ReconnectSuccess");
				_isReconnecting = false;
				_retryTime = 0;
				Resend();
			}
			Debug.Log("连接聊天伺服器成功");
		}
		
		private void OnWebSocketMessage(WebSocket webSocket, string message)
		{
			JsonData jData = JsonMapper.ToObject(message);
			string eName = jData["eventName"].ToString();
			JsonData data = jData["data"];
			switch(eName)
			{
			case "heartBeat":
                    HeartBeatAnswer();
				break;
			default:
				// A reply whose name matches the cached WaitEventName completes the request: the
				// cache and retry count are cleared, the resend countdown is stopped, and the
				// event is still passed on to subscribers.
				if(_cachedEvent != null && _cachedEvent.WaitEventName == eName)
				{
					_cachedEvent = null;
					_retryTime = 0;
					if(_eventCounter != null)
					{
						_eventCounter.Stop();
					}
				}
				OnChatMessage(eName,data);
				break;
			}
		}

		/// <summary>
		/// 回应心跳包
		/// </summary>
		private void HeartBeatAnswer()
		{
			JsonData json = new JsonData();
			json["type"] = "pong";
			Send("heartBeat", json);
            RefreshHeartCounter();
		}

		private void RefreshHeartCounter()
		{
			if(_heartCounter != null)
			{
				_heartCounter.SetValue(30);
			}
		}

		private void RefreshEventCounter()
		{
			if(_eventCounter != null)
			{
				_eventCounter.SetValue(10);
			}
		}

		/// <summary>
		/// 重新连接服务器
		/// </summary>
		private void Reconnect()
		{
			_chatSocket.Close();
			_isReconnecting = true;

			MessageManager.Instance.CastEvent("Chat","Reconnecting");
		}

		private void Resend()
		{
			if(_cachedEvent != null)
			{
				// _retryTime runs from 0 to 3 here, so up to four resends happen before Fail is
				// cast and a reconnect starts; the cached request stays, so a successful reopen
				// resends it with the count back at 0.
				if(_retryTime <= 3)
				{
					//重新发送
					Send(_cachedEvent.EventName,_cachedEvent.Data,_cachedEvent.WaitEventName);
					_retryTime++;
				}
				else
				{
                    MessageManager.Instance.CastEvent("Chat", "SendState",
                        MMUIHelper.Hash("EventName", _cachedEvent.EventName, "State",
                        ChatSendState.Fail));

					Reconnect();
				}
			}
		}

		/// <summary>
		/// 从客户端发送消息给服务器
		/// </summary>
		public void Send(string eventName, JsonData data)
		{
			// A closed socket starts a reconnect and the message is dropped here; only requests
			// made through the three-argument overload are kept for resending.
			if(_chatSocket.IsOpen == false)
			{
				Reconnect();
				return;
			}

			JsonData json = new JsonData();
			json["eventName"] = eventName;
			json["data"] = data;
			_chatSocket.Send(json.ToJson());
		}
		#endregion

		/// <summary>
		/// Send the specified eventName, data and waitingName.
		/// 有reconnect机制：当监听waitingName的event到才算发送成功，否则不断重发，最多3次
		/// </summary>
		public void Send(string eventName, JsonData data, string waitingName)
		{
			//先进行数据缓存，防止失败后重连
			_cachedEvent = new ChatCacheRequest(eventName,data,waitingName);

			//设置计时器
			if(_eventCounter == null)
			{
				_eventCounter = TimeCounter.NewCounter(CounterTypeEnum.Down);
			}
			_eventCounter.SetValue(10);
			_eventCounter.ClearEventList();
			_eventCounter.AddCounterEvent(0,Resend,true);
			_eventCounter.Start();

			//进行发送
			Send(eventName, data);
            // OK is cast as soon as the two-argument Send returns, whichever path it took; a
            // missing reply is reported later as Fail through Resend.
            MessageManager.Instance.CastEvent("Chat", "SendState",
                        MMUIHelper.Hash("EventName", eventName, "State",
                        ChatSendState.OK));
		}
	}

}
