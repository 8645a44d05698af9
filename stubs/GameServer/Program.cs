// Stand-in for the game's server: `dotnet run --project stubs/GameServer [--port 7272] [--store FILE]` (--store: the
// accounts, heroes and saves are kept in that JSON file between runs; without it, in memory only).
using System;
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
            }
            var app = new ServerApp();
            if (storeFile != null)
            {
                app.Store = new Store(storeFile);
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
