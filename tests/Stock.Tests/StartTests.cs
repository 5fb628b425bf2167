/*
 * Drives the phone app's start through the shared AppFixture. Each test starts the app against a
 * server URL, types and taps on rendered screen lines found by 行, and then checks the top page,
 * its binding context, the last user message or the server store. Tests in the "app" collection
 * share global_Set.Instance and the fixture's server. So any test that points the app at another
 * server sets ServiceUrl back to app.Server.Url in a finally block. UI state is read through
 * app.Run, and 等到 waits until the rendered screen matches a condition.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Business;
using Frame;
using Phone;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// The start on the phone: the login page, the card check's refusal, the operator sign-in
    /// behind it, the tabs and the home page (tiles, stock warning, 关于).
    /// </summary>
    [Collection("app")]
    public class StartTests
    {
        /// <summary>
        /// One fixture instance is shared by the whole collection, so its server, screen and global
        /// settings carry over from one test to the next.
        /// </summary>
        readonly AppFixture app;
        public StartTests(AppFixture app) { this.app = app; }

        static string 新标记() => AppFixture.新标记();
        string 等到(Func<string, bool> 条件) => app.等到(条件);
        int 行(string 文字) => app.行(文字);

        /// <summary>The user on a freshly started app: card, password, the privacy consent, 登录.</summary>
        void 卡号登录(string server)
        {
            Program.StartApp(app.Screen, server);
            app.Screen.Type(行("[entry 请输入卡号]"), "80001");
            app.Screen.Type(行("[entry 请输入密码]"), "1234");
            if (!global_Set.Instance.IsAgree)
                app.Screen.Tap(行("我已阅读并同意") - 1);
            app.Screen.Tap(行("[button] 登录"));
        }

        [Fact]
        public void The_start_opens_the_login_page_with_the_remembered_card()
        {
            // The remembered card and password are set on the UI thread before StartApp, which
            // must use them to fill the login page.
            app.Run(() =>
            {
                global_Set.Instance.LastCardName = "80002";
                global_Set.Instance.LastCardPass = "secret";
                global_Set.Instance.IsRemenberPass = true;
            });

            Program.StartApp(app.Screen, app.Server.Url);

            Assert.IsType<RegisterView>(app.Run(() => app.Screen.TopPage));
            var vm = (RegisterViewModel)app.Run(() => app.Screen.TopPage.BindingContext);
            Assert.Equal(("80002", "secret"), (vm.卡号, vm.密码));
            var screen = app.Screen.Show();
            Assert.Contains("[entry 请输入卡号] 80002", screen);
            Assert.Contains("[button] 登录", screen);
        }

        [Fact]
        public void The_card_checks_refusal_reaches_the_user_and_nothing_passes_it()
        {
            // With consent cleared, tapping 登录 must stop at the privacy message before any card
            // check; 卡号登录 then ticks the box, since IsAgree is still false.
            app.Run(() => global_Set.Instance.IsAgree = false);
            Program.StartApp(app.Screen, app.Server.Url);
            app.Screen.Tap(行("[button] 登录"));
            Assert.Equal("请先阅读并同意《隐私政策》", app.Screen.Messages.Last());

            卡号登录(app.Server.Url);

            // The expected refusal comes from calling the same card check directly with the same
            // card, password, version and device number, so the test holds for whatever text the
            // server returns.
            string 拒绝 = Biz_所有业务.sys_登录验证.get_帐套缓存("80001", "1234", "", global_Set.softVerion, global_Set.Instance.HardwareNumber).ErrorMessage;
            Assert.False(string.IsNullOrEmpty(拒绝));
            Assert.Equal(拒绝, app.Screen.Messages.Last());
            var page = app.Run(() => app.Screen.TopPage);
            Assert.IsType<RegisterView>(page);
            // is操作员登录 stays false, so the operator sign-in behind the card check is never reached.
            Assert.False(((RegisterViewModel)page.BindingContext).is操作员登录);
        }

        [Fact]
        public void An_unreachable_server_is_reported_to_the_user()
        {
            // Port 0 lets the system pick a free loopback port; stopping the listener at once
            // leaves a URL on which nothing listens, so connecting fails.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string closed = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            try
            {
                卡号登录(closed);
                Assert.StartsWith("无法连接服务器", app.Screen.Messages.Last());
                Assert.IsType<RegisterView>(app.Run(() => app.Screen.TopPage));
            }
            finally
            {
                // Pointing ServiceUrl back at the fixture's server keeps later tests in the
                // collection off the closed port.
                global_Set.Instance.ServiceUrl = app.Server.Url;
            }
        }

        [Fact]
        public void A_refusal_about_the_cards_term_opens_the_expiry_reminder_with_the_servers_text()
        {
            // A server answering the card check as the vendor's does for an expired card.
            var listener = new HttpListener();
            // The same free-port trick as above, used here to choose a prefix for the
            // HttpListener.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            // Every request gets the same JSON reply, an ErrorMessage about the card's term with
            // SystemState 0, for as long as the listener is listening.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes("{\"ErrorMessage\":\"您的卡号已于2026-01-01到期，请续费\",\"SystemState\":0}");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            try
            {
                卡号登录(url);
                // A refusal of this kind opens DaoQiTiXingView showing the server's text instead
                // of a plain message, and its 关闭 button returns to the login page.
                Assert.IsType<DaoQiTiXingView>(app.Run(() => app.Screen.TopPage));
                Assert.Contains("您的卡号已于2026-01-01到期，请续费", app.Screen.Show());
                app.Screen.Tap(行("[button] 关闭"));
                Assert.IsType<RegisterView>(app.Run(() => app.Screen.TopPage));
            }
            finally
            {
                listener.Close();
                global_Set.Instance.ServiceUrl = app.Server.Url;
            }
        }

        [Fact]
        public void Behind_the_card_check_a_wrong_operator_password_is_refused_and_the_right_one_opens_the_tabs_with_the_tiles_the_rights_allow()
        {
            var store = app.Server.Store;
            // 新ID picks an unused 操作员ID from the store's list. The operator gets password "123"
            // and two rights before it is added, so the sign-in list that 进入帐套 loads includes it.
            var 店员 = new Operator { 操作员ID = global::Server.Store.新ID(store.操作员, o => o.操作员ID), 姓名 = "店员" + 新标记(), 是否停用 = "否" };
            store.操作员密码[店员.操作员ID] = "123";
            store.操作员权限[店员.操作员ID] = new[] { 267, 242 }.ToList(); // 商品管理, 销售出库
            store.操作员.Add(店员);

            var vm = app.进入帐套();
            Assert.Contains(店员.姓名, vm.操作员s.Select(o => o.姓名));
            app.Run(() =>
            {
                vm.操作员_Now = vm.操作员s.Single(o => o.操作员ID == 店员.操作员ID);
                // "12" is not this operator's password ("123"), so the command must answer 密码错误
                // and stay on RegisterView.
                vm.操作员密码 = "12";
                vm.操作员登录_Command.Execute(null);
            });
            Assert.Equal("密码错误", app.Screen.Messages.Last());
            Assert.IsType<RegisterView>(app.Run(() => app.Screen.TopPage));

            app.Run(() => { vm.操作员密码 = "123"; vm.操作员登录_Command.Execute(null); });

            Assert.IsType<MainView>(app.Run(() => app.Screen.TopPage));
            // A successful sign-in also sets the current operator, loads the warehouse cache and
            // copies the server's cost method into the global settings.
            Assert.Equal(店员.操作员ID, Biz_操作员和权限.Instance.nowOperator.操作员ID);
            Assert.Contains(Biz_缓存资料.libList, l => l.仓库名称 == "默认仓库");
            Assert.Equal(store.系统设置.成本核算方式, global_Set.Instance.seriviceGlobalSet.成本核算方式);
            var screen = 等到(s => s.Contains("[tile]"));
            Assert.Contains("[tab*] 首页", screen);
            Assert.Contains("[tab] 开单", screen);
            // Each tile's name is the text after "[tile] " (7 characters). Only the tiles for the
            // two granted rights appear, followed by 更多功能.
            var tiles = app.Screen.Lines.Where(l => l.Contains("[tile] ")).Select(l => l.Substring(l.IndexOf("[tile] ") + 7)).ToList();
            Assert.Equal(new[] { "商品管理", "销售出库", "更多功能" }, tiles);
        }

        [Fact]
        public void A_goods_item_under_its_warning_floor_shows_in_the_stock_warning()
        {
            // A fresh mark keeps this test's names and 拼音码 apart from data other tests left in the
            // shared store.
            string 标记 = 新标记();
            var 商品 = Biz_所有业务.doc_商品;
            // Neither item is given any stock, so only the one with floor 5 is under its floor (0
            // < 5); the one with floor 0 is not.
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "缺货" + 标记, 拼音码 = 标记 + "a", 预警下限 = 5, 零售价 = 3 }).Result_Data);
            Assert.True(商品.Save_商品(new Save_Goods { 品名 = "够用" + 标记, 拼音码 = 标记 + "b", 预警下限 = 0, 零售价 = 3 }).Result_Data);
            app.登录();
            等到(s => s.Contains("[tile]"));

            app.Screen.Tap(行("[button] 库存预警"));
            Assert.IsType<NowLibWarningView>(app.Run(() => app.Screen.TopPage));
            // The title bar's list menu: 查询库存 opens the search.
            app.Screen.Tap(行("[image liebiao.png]"));
            app.Screen.Answer("查询库存");
            // The search entry is found by the bare "[entry" prefix; the mark is part of both
            // items' names, so the search reaches both and the warning list alone must leave out
            // 够用.
            app.Screen.Type(行("[entry"), 标记);
            app.Screen.Tap(行("[button] 查询"));

            var screen = 等到(s => s.Contains("[row] 缺货" + 标记));
            Assert.Contains("[row] 缺货" + 标记, screen);
            Assert.Contains("预警下限:5", screen);
            Assert.DoesNotContain("够用" + 标记, screen);
        }

        [Fact]
        public async Task About_shows_this_devices_number_and_the_version()
        {
            app.登录();
            等到(s => s.Contains("[tile]"));
            app.Screen.Tap(行("[image caidan.png]"));
            app.Screen.Tap(行("关于"));

            Assert.IsType<AboutView>(app.Run(() => app.Screen.TopPage));
            // The device identifier comes from PhoneDevice, and get_本机号 maps it to the number that
            // the About page must show, which must be positive.
            string 设备 = await new PhoneDevice().GetIdentifierAsync();
            int 本机号 = Biz_所有业务.sys_登录验证.get_本机号(设备).Result_Data;
            Assert.True(本机号 > 0);
            int 本机号行 = 行("本机号：");
            var lines = app.Screen.Lines;
            // Each value ends its screen line after ". ", so EndsWith checks the value whatever
            // precedes it on that line.
            Assert.EndsWith(". " + 本机号, lines[本机号行]);
            Assert.EndsWith(". " + 设备, lines[行("客户端编号：")]);
            Assert.EndsWith(". 3.74", lines[行("软件版本号：")]);
        }
    }
}
