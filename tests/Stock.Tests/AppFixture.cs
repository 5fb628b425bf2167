using System;
using System.IO;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// The phone stand-in in-process: its platform, screen and the app started as the phone's
    /// program starts it (login page first), booted once for all tests. Xamarin.Forms keeps
    /// global state, so every test runs in this one collection.
    /// </summary>
    public class AppFixture
    {
        public Screen Screen { get; }
        public UiThread Ui => PhonePlatform.Ui;
        /// <summary>The back-end stand-in, in-process on a free loopback port; ServiceUrl points at it.</summary>
        public Server.ServerHost Server { get; } = global::Server.ServerHost.Start("http://127.0.0.1:0/");

        public AppFixture()
        {
            PhonePlatform.Init(Path.Combine(Path.GetTempPath(), "stock-tests-" + Guid.NewGuid().ToString("N")));
            Frame.global_Set.Instance.ServiceUrl = Server.Url;
            Screen = new Screen(PhonePlatform.Ui, TextWriter.Null);
            Program.StartApp(Screen, Server.Url);
        }

        /// <summary>
        /// The step behind the card check (the check itself always refuses): a login page as the
        /// start opens it, then RegisterViewModel.进入帐套() as a passed check calls it.
        /// </summary>
        public RegisterViewModel 进入帐套()
        {
            Run(() => Frame.Service_界面跳转.ShowWindows(typeof(RegisterViewModel), null, true));
            var vm = (RegisterViewModel)Run(() => Screen.TopPage.BindingContext);
            Run(() => vm.进入帐套()).GetAwaiter().GetResult();
            return vm;
        }

        /// <summary>Behind the card check, the operator signs in: the tabs open.</summary>
        public void 登录(string 操作员 = "管理员", string 密码 = global::Server.Store.管理员密码)
        {
            var vm = 进入帐套();
            Run(() =>
            {
                vm.操作员_Now = System.Linq.Enumerable.Single(vm.操作员s, o => o.姓名 == 操作员);
                vm.操作员密码 = 密码;
                vm.操作员登录_Command.Execute(null);
            });
        }

        public static string 新标记() => "t" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>Shows the screen until it holds what is asked (pages load on background tasks).</summary>
        public string 等到(Func<string, bool> 条件)
        {
            string screen = "";
            for (int i = 0; i < 100 && !条件(screen = Screen.Show()); i++)
                System.Threading.Thread.Sleep(100);
            return screen;
        }

        /// <summary>The number of the first line on the screen now that holds the text.</summary>
        public int 行(string 文字)
        {
            Screen.Show();
            return System.Linq.Enumerable.ToList(Screen.Lines).FindIndex(l => l.Contains(文字)) + 1;
        }

        /// <summary>Runs on the phone's main thread and waits until it is idle again.</summary>
        public T Run<T>(Func<T> func)
        {
            var result = Ui.Invoke(func);
            Ui.WaitIdle();
            return result;
        }

        public void Run(Action action) => Run(() => { action(); return true; });
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
