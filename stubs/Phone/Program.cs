// The phone stand-in's start: the platform project that hosts the app on this machine.
//   dotnet run --project stubs/Phone [-- --server http://127.0.0.1:5080/ --data DIR]
// It boots the platform, points the app at the server, creates Stock.App, sends it its start
// (App.OnStart opens the login page) and then hands the screen to the user.
using System;
using System.IO;
using Frame;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = "http://127.0.0.1:5080/";
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "stock-phone");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server") server = args[i + 1];
                else if (args[i] == "--data") data = args[i + 1];
            }
            var screen = Start(server, data, Console.Out);
            screen.Show();
            string line;
            while (!PhonePlatform.Closed && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try { screen.Execute(line); }
                catch (Exception ex) { Console.WriteLine("[phone] " + ex.Message); }
            }
            return 0;
        }

        /// <summary>Boots the platform and starts the app; the screen shows what follows.</summary>
        public static Screen Start(string server, string dataFolder, TextWriter output)
        {
            PhonePlatform.Init(dataFolder);
            var screen = new Screen(PhonePlatform.Ui, output);
            StartApp(screen, server);
            return screen;
        }

        /// <summary>Points the app at the server, creates Stock.App on the screen and sends it its start.</summary>
        public static Stock.App StartApp(Screen screen, string server)
        {
            var app = PhonePlatform.Ui.Invoke(() =>
            {
                global_Set.Instance.ServiceUrl = server.EndsWith("/") ? server : server + "/";
                Stock.App.ScreenWidth = Screen.Width;
                Stock.App.ScreenHeight = Screen.Height;
                var created = new Stock.App();
                screen.Attach(created);
                created.SendStart();
                return created;
            });
            PhonePlatform.Ui.WaitIdle();
            return app;
        }
    }
}
