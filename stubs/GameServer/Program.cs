// Stand-in for the game's server: `dotnet run --project stubs/GameServer [--port 7272]`.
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
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
            }
            var app = new ServerApp();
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
