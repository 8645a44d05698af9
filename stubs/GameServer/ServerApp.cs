// Stand-in for the game's server (HTTP paths on MainServerUri and the district/chat WebSockets), on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public class ServerApp
    {
        public Store Store = new Store();
        public int Port;
        public int HeartBeatSeconds = 20;
        public int MinVersionCode = 0;
        public string UpdateUrl = "http://127.0.0.1/update";
        public bool Quiet;
        /// <summary>Players ahead of each new login in the queue (0: no queue); the place moves up one every QueueStepSeconds.</summary>
        public int QueueAhead = 0;
        public int QueueStepSeconds = 2;
        /// <summary>The event name whose replies are held back until this is set to another (null: none).</summary>
        public volatile string HeldReply;
        /// <summary>The HTTP requests received, in order: (path, form fields).</summary>
        public List<KeyValuePair<string, Dictionary<string, string>>> HttpReceived = new List<KeyValuePair<string, Dictionary<string, string>>>();
        private WebApplication web;
        private readonly CancellationTokenSource stop = new CancellationTokenSource();

        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public void Log(string line)
        {
            if (!Quiet)
            {
                Console.WriteLine("[server] " + line);
            }
        }

        public async Task StartAsync(int port)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            web = builder.Build();
            web.UseWebSockets();
            web.Map("/game", context => Socket(context, false));
            web.Map("/chat", context => Socket(context, true));
            web.MapFallback(Http);
            await web.StartAsync();
            var address = web.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Port = new Uri(address).Port;
            Log("listening on " + BaseUrl);
        }

        public async Task StopAsync()
        {
            stop.Cancel();
            if (web != null)
            {
                await web.StopAsync();
                await web.DisposeAsync();
            }
        }

        private async Task Socket(HttpContext context, bool chat)
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = 400;
                return;
            }
            var socket = await context.WebSockets.AcceptWebSocketAsync();
            Log(chat ? "chat socket open" : "game socket open");
            if (chat)
            {
                await new ChatSession(socket, this).Run(stop.Token);
            }
            else
            {
                await new GameSession(socket, this).Run(stop.Token);
            }
        }

        private async Task Http(HttpContext context)
        {
            var path = context.Request.Path.Value.Trim('/');
            var fields = new Dictionary<string, string>();
            if (context.Request.HasFormContentType)
            {
                var form = await context.Request.ReadFormAsync();
                foreach (var pair in form)
                {
                    fields[pair.Key] = pair.Value.ToString();
                }
            }
            lock (HttpReceived)
            {
                HttpReceived.Add(new KeyValuePair<string, Dictionary<string, string>>(path, fields));
            }
            Log("http " + path);
            JsonData reply;
            switch (path)
            {
                case "district/get-district-list":
                    reply = DistrictList();
                    break;
                case "bulletin/get-server-bulletin":
                    reply = GameSession.Obj("text1", "Welcome", "text2", "This server is a local stand-in.");
                    break;
                case "verify/verify-quicksdk-account":
                    reply = GameSession.Obj("isSuccess", VerifyQuickSdk(Get(fields, "token"), Get(fields, "uid")));
                    break;
                case "user/binding":
                    reply = GameSession.Obj("isSuccess", !string.IsNullOrEmpty(Get(fields, "userName")), "message", "");
                    break;
                default:
                    if (path.StartsWith("log/") || path.StartsWith("ixvivexDataLog/"))
                    {
                        reply = GameSession.Obj("isSuccess", true);
                        break;
                    }
                    context.Response.StatusCode = 404;
                    return;
            }
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(reply.ToJson());
        }

        private JsonData DistrictList()
        {
            var district = GameSession.Obj("DisId", 1, "DisName", "Local", "DisState", 0,
                "DisUrl", "ws://127.0.0.1:" + Port + "/game", "ChatUrl", "ws://127.0.0.1:" + Port + "/chat");
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            list.Add(district);
            var mine = new JsonData();
            mine.SetJsonType(JsonType.Array);
            var recommended = new JsonData();
            recommended.SetJsonType(JsonType.Array);
            recommended.Add(1);
            return GameSession.Obj("DistrictList", list, "MyDistrictList", mine, "MyCurDistrict", 1, "RecomDistrictList", recommended);
        }

        /// <summary>The sign-in stand-in's token is "standin:" followed by the user id it signed in.</summary>
        public static bool VerifyQuickSdk(string token, string uid)
        {
            return !string.IsNullOrEmpty(uid) && token == "standin:" + uid;
        }

        /// <summary>Waits while replies under this event name are held.</summary>
        public async Task WaitWhileHeld(string eventName)
        {
            while (HeldReply == eventName)
            {
                await Task.Delay(50, stop.Token);
            }
        }

        private static string Get(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : null;
        }
    }
}
