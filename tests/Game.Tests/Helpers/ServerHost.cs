// Test helper: the game server stand-in started in this process on a free port.
using System;
using System.Linq;
using System.Threading;
using GameServer;

namespace Game.Tests.Helpers
{
    public sealed class ServerHost : IDisposable
    {
        public ServerApp App { get; } = new ServerApp { Quiet = true };

        public ServerHost()
        {
            App.StartAsync(0).GetAwaiter().GetResult();
        }

        public string Url
        {
            get { return App.BaseUrl; }
        }

        /// <summary>Waits until the server has received the event; returns its data.</summary>
        public LitJson.JsonData WaitForEvent(string eventName, int seconds = 30)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until)
            {
                var found = App.Store.ReceivedSnapshot().LastOrDefault(e => e.Key == eventName);
                if (found.Key != null)
                {
                    return found.Value;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("the server got no " + eventName);
        }

        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
        }
    }
}
