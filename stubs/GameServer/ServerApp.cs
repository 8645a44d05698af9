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
        /// <summary>Signs replies with a key other than the one handed out, as a tampered reply would look (default off).</summary>
        public bool BadSignature;
        /// <summary>The app signature a login must carry (androidSign); null accepts any. A login without it gets error -1.</summary>
        public string AppSign;
        /// <summary>The channels' account verify paths refuse every sign-in, as for a token the channel did not issue (default off).</summary>
        public bool RefuseSignIn;
        /// <summary>The names of the districts listed (DisId 1, 2, ...); every one is served here.</summary>
        public List<string> DistrictNames = new List<string> { "Local" };
        /// <summary>The district the player is in when he asks for the list (MyCurDistrict).</summary>
        public int CurrentDistrict = 1;
        /// <summary>The activities served (Activities' ids): login, spend, top-up, growth fund and the lucky wheel; the others only when named.</summary>
        public HashSet<int> ActivityIds = new HashSet<int> { 1, 2, 3, 4, 5, 6, 7, 17 };
        /// <summary>The seconds each guild battle stage lasts: enlisting, matching, preparing, fighting, and the report until the next battle (a week in all).</summary>
        public int[] GuildBattleStageSeconds = { 86400, 28800, 172800, 86400, 230400 };
        public string BulletinTitle = "Welcome";
        public string BulletinText = "This server is a local stand-in.";
        /// <summary>The district of each game socket opened, in order.</summary>
        public List<int> GameConnections = new List<int>();
        /// <summary>How many chat sockets were opened.</summary>
        public int ChatConnections;
        private readonly List<GameSession> sessions = new List<GameSession>();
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
                Interlocked.Increment(ref ChatConnections);
                await new ChatSession(socket, this).Run(stop.Token);
            }
            else
            {
                int district;
                int.TryParse(context.Request.Query["district"], out district);
                var session = new GameSession(socket, this);
                lock (sessions)
                {
                    GameConnections.Add(district);
                    sessions.Add(session);
                }
                try
                {
                    await session.Run(stop.Token);
                }
                finally
                {
                    lock (sessions)
                    {
                        sessions.Remove(session);
                    }
                }
            }
        }

        /// <summary>Sends an event of the server's own (a kick, a notice) to every open game socket.</summary>
        public void Push(string eventName, JsonData data)
        {
            foreach (var session in Sessions())
            {
                session.Reply(eventName, data).GetAwaiter().GetResult();
            }
        }

        /// <summary>Closes every open game socket from the server's side, as a restart or a network cut would.</summary>
        public void DropGameSockets()
        {
            foreach (var session in Sessions())
            {
                session.Close().GetAwaiter().GetResult();
            }
        }

        /// <summary>How many game sockets are open now.</summary>
        public int OpenGameSockets
        {
            get
            {
                lock (sessions)
                {
                    return sessions.Count;
                }
            }
        }

        /// <summary>The open game session playing that hero, or null.</summary>
        public GameSession SessionOf(HeroRecord hero)
        {
            return Sessions().Find(s => s.Hero == hero);
        }

        /// <summary>
        /// Tells the account's other sessions in the game that the account has entered the game from a new session
        /// ("loginElsewhere"), as a game server does; the client warns and quits.
        /// </summary>
        public void KickEarlierSessions(GameSession newer, AccountRecord account)
        {
            foreach (var session in Sessions().FindAll(s => s != newer && s.Hero != null && account.Heroes.Contains(s.Hero)))
            {
                _ = session.Reply("loginElsewhere", GameSession.Obj("isSuccess", true));
            }
        }

        private List<GameSession> Sessions()
        {
            lock (sessions)
            {
                return new List<GameSession>(sessions);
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
                    reply = GameSession.Obj("text1", BulletinTitle, "text2", BulletinText);
                    break;
                case "verify/verify-quicksdk-account":
                    reply = GameSession.Obj("isSuccess", !RefuseSignIn && VerifyToken(Get(fields, "token"), Get(fields, "uid")));
                    break;
                case "verify/verify-ixvivexsdk-account":
                    reply = GameSession.Obj("isSuccess", !RefuseSignIn && VerifyToken(Get(fields, "sessionId"), Get(fields, "uid")));
                    break;
                case "verify/verify-linyousdk-account":
                case "verify/verify-sanxiangsdk-account":
                    reply = VerifyChannel(Get(fields, "data"));
                    break;
                case "verify/verify-yuewensdk-account":
                    reply = VerifyChannel(Get(fields, "token"));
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
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            for (int i = 0; i < DistrictNames.Count; i++)
            {
                int id = i + 1;
                list.Add(GameSession.Obj("DisId", id, "DisName", DistrictNames[i], "DisState", 0,
                    "DisUrl", "ws://127.0.0.1:" + Port + "/game?district=" + id, "ChatUrl", "ws://127.0.0.1:" + Port + "/chat?district=" + id));
            }
            var mine = new JsonData();
            mine.SetJsonType(JsonType.Array);
            var recommended = new JsonData();
            recommended.SetJsonType(JsonType.Array);
            recommended.Add(1);
            return GameSession.Obj("DistrictList", list, "MyDistrictList", mine, "MyCurDistrict", CurrentDistrict, "RecomDistrictList", recommended);
        }

        /// <summary>The sign-in stand-in's token is "standin:" followed by the user id it signed in.</summary>
        public static bool VerifyToken(string token, string uid)
        {
            return !string.IsNullOrEmpty(uid) && token == "standin:" + uid;
        }

        /// <summary>A channel's login data is the token its sign-in stand-in issued; the reply names the account's uId and session.</summary>
        private JsonData VerifyChannel(string token)
        {
            string uid = token != null && token.StartsWith("standin:") ? token.Substring("standin:".Length) : null;
            if (RefuseSignIn || !VerifyToken(token, uid))
            {
                return GameSession.Obj("isSuccess", false);
            }
            return GameSession.Obj("isSuccess", true, "uId", uid, "sessionId", token);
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
