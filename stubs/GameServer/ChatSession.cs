// Stand-in for the game's chat server: keeps the chat WebSocket alive with heartbeats, relays a room's lines to the
// clients in that room and keeps each room's recent lines for those who enter it.
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;

namespace GameServer
{
    public class ChatSession
    {
        private readonly WebSocket socket;
        private readonly ServerApp app;
        private readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
        /// <summary>The room this client is in ("" before it enters one).</summary>
        private string roomId = "";

        /// <summary>The open chat sockets of every server in this process.</summary>
        private static readonly List<ChatSession> open = new List<ChatSession>();
        /// <summary>Each server's rooms and their recent lines, oldest first.</summary>
        private static readonly Dictionary<ServerApp, Dictionary<string, List<JsonData>>> rooms = new Dictionary<ServerApp, Dictionary<string, List<JsonData>>>();
        private const int KeptLines = 40;

        public ChatSession(WebSocket socket, ServerApp app)
        {
            this.socket = socket;
            this.app = app;
        }

        private static List<JsonData> RoomLines(ServerApp app, string id)
        {
            lock (rooms)
            {
                if (!rooms.ContainsKey(app))
                {
                    rooms[app] = new Dictionary<string, List<JsonData>>();
                }
                if (!rooms[app].ContainsKey(id))
                {
                    rooms[app][id] = new List<JsonData>();
                }
                return rooms[app][id];
            }
        }

        private async Task Handle(string eventName, JsonData data)
        {
            switch (eventName)
            {
                case "enterRoom":
                case "enterLastRoom":
                    roomId = data["RoomId"].ToString();
                    var cache = GameSession.EmptyArray();
                    lock (rooms)
                    {
                        foreach (var line in RoomLines(app, roomId))
                        {
                            // Lines from the room's record, not new ones.
                            var recorded = JsonMapper.ToObject(line.ToJson());
                            recorded["isRecord"] = true;
                            cache.Add(recorded);
                        }
                    }
                    await Send(eventName, GameSession.Obj("isSuccess", true, "cacheList", cache));
                    break;
                case "banAPlayer":
                    // Only a room admin bans; every hero here is a normal chatter (selectHero's Author).
                    await Send("banAPlayer", GameSession.Obj("isSuccess", false));
                    break;
                case "roomChat":
                    var chatLine = GameSession.Obj("senderName", data["senderName"], "senderVipLevel", data["senderVipLevel"], "content", data["content"],
                        "heroUUID", data["heroUUID"], "isRecord", false, "sendTime", Clock.Now(), "isVoiceMsg", data["isVoiceMsg"], "fileId", data["fileId"],
                        "voiceMsgLength", data["voiceMsgLength"], "senderHeroType", data["senderHeroType"], "chatLineType", "normal");
                    await ToRoom(app, data["roomID"].ToString(), chatLine);
                    break;
            }
        }

        /// <summary>Keeps the line in the room's recent lines and sends it to every client in the room.</summary>
        public static async Task ToRoom(ServerApp app, string roomId, JsonData chatLine)
        {
            List<ChatSession> inRoom;
            lock (open)
            {
                inRoom = open.FindAll(s => s.app == app && s.roomId == roomId);
            }
            var lines = RoomLines(app, roomId);
            lock (rooms)
            {
                lines.Add(chatLine);
                if (lines.Count > KeptLines)
                {
                    lines.RemoveAt(0);
                }
            }
            foreach (var session in inRoom)
            {
                await session.Send("roomChat", GameSession.Obj("isSuccess", true, "chatLineData", chatLine));
            }
        }

        private async Task Send(string eventName, JsonData data)
        {
            var bytes = Encoding.UTF8.GetBytes(GameSession.Obj("eventName", eventName, "data", data).ToJson());
            await sendLock.WaitAsync();
            try
            {
                if (socket.State == WebSocketState.Open)
                {
                    await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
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

        public async Task Run(CancellationToken stop)
        {
            var buffer = new byte[1 << 16];
            var beat = Task.Run(async () =>
            {
                try
                {
                    while (socket.State == WebSocketState.Open && !stop.IsCancellationRequested)
                    {
                        await Task.Delay(app.HeartBeatSeconds * 1000, stop);
                        await Send("heartBeat", new JsonData(true));
                    }
                }
                catch (Exception)
                {
                }
            });
            lock (open)
            {
                open.Add(this);
            }
            try
            {
                while (socket.State == WebSocketState.Open && !stop.IsCancellationRequested)
                {
                    var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), stop);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
                        break;
                    }
                    var text = Encoding.UTF8.GetString(buffer, 0, result.Count);
                    try
                    {
                        var envelope = JsonMapper.ToObject(text);
                        app.Log("chat <- " + envelope["eventName"]);
                        app.Store.Record("chat:" + envelope["eventName"], envelope["data"]);
                        await Handle(envelope["eventName"].ToString(), envelope["data"]);
                    }
                    catch (Exception e) when (!(e is WebSocketException) && !(e is OperationCanceledException))
                    {
                        app.Log("error in chat " + text + ": " + e);
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (open)
            {
                open.Remove(this);
            }
        }
    }
}
