// Stands in for the back-end server as a console program: `dotnet run --project stubs/Server
// [--urls http://127.0.0.1:5080]`; it serves until Ctrl+C.
using System;
using System.Threading;

namespace Server
{
    static class Program
    {
        static int Main(string[] args)
        {
            string url = "http://127.0.0.1:5080";
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--urls") url = args[i + 1].Split(';')[0];
            using (var host = ServerHost.Start(url))
            {
                host.Log = Console.Out;
                Console.WriteLine("Server listening on " + host.Url + " (administrator 管理员, password " + Store.管理员密码 + "); Ctrl+C stops it");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
            return 0;
        }
    }
}
