// Stand-in for the game's chat server: keeps the chat WebSocket alive with heartbeats.
using System;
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

        public ChatSession(WebSocket socket, ServerApp app)
        {
            this.socket = socket;
            this.app = app;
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
                        var bytes = Encoding.UTF8.GetBytes("{\"eventName\":\"heartBeat\",\"data\":true}");
                        await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, stop);
                    }
                }
                catch (Exception)
                {
                }
            });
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
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
