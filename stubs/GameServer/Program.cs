// Stand-in for the game's server: `dotnet run --project stubs/GameServer [--port 7272] [--store FILE]` (--store: the
// accounts, heroes and saves are kept in that JSON file between runs; without it, in memory only) [--activities 1,2,8]
// (the activity ids served, see Activities.cs).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace GameServer
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            int port = 7272;
            string storeFile = null;
            string activities = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                if (args[i] == "--store")
                {
                    storeFile = args[i + 1];
                }
                if (args[i] == "--activities")
                {
                    activities = args[i + 1];
                }
            }
            var app = new ServerApp();
            if (storeFile != null)
            {
                app.Store = new Store(storeFile);
            }
            if (activities != null)
            {
                app.ActivityIds = new HashSet<int>(Array.ConvertAll(activities.Split(','), int.Parse));
            }
            await app.StartAsync(port);
            var done = new TaskCompletionSource<bool>();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                done.TrySetResult(true);
            };
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
            {
                context.Cancel = true;
                done.TrySetResult(true);
            });
            await done.Task;
            await app.StopAsync();
        }
    }
}
