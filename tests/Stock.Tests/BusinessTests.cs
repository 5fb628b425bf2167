/*
 * Drives the Business layer's Biz_所有业务 and Biz_操作员和权限 entry points directly, with no pages,
 * against Wire, an in-process HTTP listener whose answers each test chooses per endpoint. Each
 * test points the service URL at its own Wire or at a port with nothing listening, calls a save,
 * delete or rights method, and checks both the returned result and the ordered list of endpoints
 * hit, so request order is part of what is asserted. The tests share global_Set.Instance and the
 * operator singleton, which is why the class sits in the "app" collection and the rights test
 * restores the operator in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Business;
using Frame;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Stock.Tests
{
    /// <summary>
    /// The Business part through the first commit's Biz code: input checks, busy marks, rights,
    /// the home-button choice, and myNetwork without a server.
    /// </summary>
    [Collection("app")]
    public class BusinessTests
    {
        /// <summary>
        /// A tiny listener on 127.0.0.1 that records each call (endpoint, JSON body) and answers
        /// with the JSON that answer gives for the endpoint.
        /// </summary>
        sealed class Wire : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            readonly Func<string, string> answer;
            /// <summary>
            /// Appended by the serve loop under a lock on the list itself; each entry holds the
            /// request path without slashes and the parsed request body.
            /// </summary>
            public readonly List<(string Method, JObject Body)> Calls = new List<(string, JObject)>();
            /// <summary>
            /// Built once per Wire from a port that FreePort has just released; the trailing slash
            /// is needed because HttpListener prefixes must end with one.
            /// </summary>
            public readonly string Url = "http://127.0.0.1:" + FreePort() + "/";

            public Wire(Func<string, string> answer)
            {
                this.answer = answer;
                listener.Prefixes.Add(Url);
                listener.Start();
                // Serve runs on the thread pool, so the constructor returns once the listener is
                // started and requests are answered in the background.
                Task.Run(Serve);
            }

            async Task Serve()
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    // Stopping the listener in Dispose makes GetContextAsync throw, and the catch
                    // ends the loop; requests are handled one at a time, so the next one waits
                    // until this response is closed.
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    // A request path of /save_PiaoOut yields save_PiaoOut, the key passed to
                    // answer and recorded in Calls.
                    string method = ctx.Request.Url.AbsolutePath.Trim('/');
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    // JObject.Parse throws on a body that is not a JSON object, which faults the
                    // serve task and ends the loop, so every call made under test must post a JSON
                    // object.
                    lock (Calls) Calls.Add((method, JObject.Parse(body)));
                    byte[] bytes = Encoding.UTF8.GetBytes(answer(method));
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            }

            /// <summary>
            /// A copy taken under the lock, so assertions compare a fixed array even while the loop
            /// may still be adding calls.
            /// </summary>
            public string[] Methods { get { lock (Calls) return Calls.Select(c => c.Method).ToArray(); } }

            public void Dispose() { listener.Stop(); listener.Close(); }
        }

        /// <summary>
        /// Binding port 0 lets the OS pick a free loopback port, which is read and then released;
        /// it is only likely to stay free until Wire or the no-server test uses it.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Only 销售方式 is set, which is enough to pass the empty-slip check and to be read back from
        /// the posted body.
        /// </summary>
        static SavePiaoOut 销售票() => new SavePiaoOut { 销售方式 = "销售出库" };

        /// <summary>
        /// One default line, so the line list is not empty.
        /// </summary>
        static IList<SaveZhangOut> 一行() => new List<SaveZhangOut> { new SaveZhangOut() };

        [Fact]
        public void Save_without_slip_or_lines_is_refused_and_sends_nothing()
        {
            // The wire would answer "{}" to anything, but the test expects no call at all: every
            // empty check must return before a request is made.
            using (var wire = new Wire(m => "{}"))
            {
                global_Set.Instance.ServiceUrl = wire.Url;
                int id = 0;
                // Save_票 takes id by ref; the assert at the end shows that a refused save leaves
                // it at 0.
                Assert.Equal("销售票为空", Biz_所有业务.libOut_编辑.Save_票(null, 一行(), Enum_SaveType.保存销售单, true, 1, ref id).ErrorMessage);
                Assert.Equal("销售明细为空", Biz_所有业务.libOut_编辑.Save_票(销售票(), new List<SaveZhangOut>(), Enum_SaveType.保存销售单, true, 1, ref id).ErrorMessage);
                Assert.Equal("订单票为空", Biz_所有业务.libOut_订单.Save_票(null, new List<SaveZhangOutOrder> { new SaveZhangOutOrder() }, Enum_SaveType.保存销售单, true, 1).ErrorMessage);
                Assert.Equal("订单明细为空", Biz_所有业务.libOut_订单.Save_票(new SavePiaoOutOrder(), null, Enum_SaveType.保存销售单, true, 1).ErrorMessage);
                Assert.Equal("采购票为空", Biz_所有业务.libIn_编辑.Save_票(null, new List<SaveZhangIn> { new SaveZhangIn() }, Enum_SaveType.保存销售单, true, 1, ref id).ErrorMessage);
                Assert.Equal("采购明细为空", Biz_所有业务.libIn_编辑.Save_票(new SavePiaoIn(), new List<SaveZhangIn>(), Enum_SaveType.保存销售单, true, 1, ref id).ErrorMessage);
                // The loss/overflow save throws its message instead (its callers catch it).
                Assert.Equal("票为空", Assert.Throws<Exception>(() => Biz_所有业务.nowLib_报损报溢.Save_票(null, new List<SaveLossOverflowZhang> { new SaveLossOverflowZhang() }, Enum_SaveType.暂存, true, 1)).Message);
                Assert.Equal("明细为空", Assert.Throws<Exception>(() => Biz_所有业务.nowLib_报损报溢.Save_票(new SaveLossOverflowPiao(), new List<SaveLossOverflowZhang>(), Enum_SaveType.暂存, true, 1)).Message);
                Assert.Equal(0, id);
                Assert.Empty(wire.Methods);
            }
        }

        [Fact]
        public void Sales_save_marks_a_new_slip_busy_and_clears_an_existing_one_on_leaving()
        {
            bool busyOk = true;
            // save_PiaoOut answers with the new slip id 7; every other endpoint, the busy-state
            // calls included, answers true or false from busyOk, read when each request arrives so
            // the flag can be flipped mid-test.
            using (var wire = new Wire(m => m == "save_PiaoOut" ? "{\"Result_Data\":7}" : "{\"Result_Data\":" + (busyOk ? "true" : "false") + "}"))
            {
                // Sets the server URL together with the card number and device id, which the save
                // body then carries as cardNumber and deviceID.
                Biz_所有业务.sys_登录验证.init_安卓服务器(wire.Url, "C001", "DEV1");
                int id = 0;

                // A new slip saved with 保存销售单: stored, then marked busy for this terminal.
                var r = Biz_所有业务.libOut_编辑.Save_票(销售票(), 一行(), Enum_SaveType.保存销售单, true, 3, ref id);
                Assert.True(string.IsNullOrEmpty(r.ErrorMessage), r.ErrorMessage);
                // The id returned in Result_Data is written back through ref id.
                Assert.Equal(7, id);
                Assert.Equal(new[] { "save_PiaoOut", "set_BusyState_Piao" }, wire.Methods);
                JObject save = wire.Calls[0].Body, busy = wire.Calls[1].Body;
                Assert.Equal("销售出库", (string)save["piao"]["销售方式"]);
                Assert.Equal(3, (int)save["bjh"]);
                Assert.Equal("C001", (string)save["cardNumber"]);
                Assert.Equal("DEV1", (string)save["deviceID"]);
                Assert.Equal(7, (int)busy["piaoID"]);
                Assert.Equal(3, (int)busy["bjh"]);

                // Leaving an existing slip clears its mark; leaving a new one keeps it.
                wire.Calls.Clear();
                // With 退出保存, the call passing false is followed by clear_BusyState_Piao and the
                // one passing true is not, which gives the three calls asserted next.
                Biz_所有业务.libOut_编辑.Save_票(销售票(), 一行(), Enum_SaveType.退出保存, false, 3, ref id);
                Biz_所有业务.libOut_编辑.Save_票(销售票(), 一行(), Enum_SaveType.退出保存, true, 3, ref id);
                Assert.Equal(new[] { "save_PiaoOut", "clear_BusyState_Piao", "save_PiaoOut" }, wire.Methods);

                // A refused mark makes the save report failure.
                busyOk = false;
                // The save itself still answers 7; only the busy call's false turns the result
                // into this message.
                Assert.Equal("设置忙状态失败", Biz_所有业务.libOut_编辑.Save_票(销售票(), 一行(), Enum_SaveType.保存销售单, true, 3, ref id).ErrorMessage);
            }
        }

        [Fact]
        public void Home_button_choice_is_kept_in_order_and_read_back()
        {
            var qx = Biz_操作员和权限.Instance;
            // First throws if AllMenuButtonRight lacks the id, so each id used here must exist in
            // that list.
            MenuButtonRight 按钮(int id) => qx.AllMenuButtonRight.First(b => b.MenubuttonRightID == id);

            qx.Set_ShouYe_MenubuttonRight(new List<MenuButtonRight> { 按钮(33), 按钮(9), 按钮(1) });
            // The choice is stored as the ids joined by commas in the order given, not sorted.
            Assert.Equal("33,9,1", qx.ShouYe_MenubuttonRightIDS);
            Assert.Equal(new[] { 33, 9, 1 }, qx.Get_ShouYe_MenuButtonRight().Select(b => b.MenubuttonRightID));

            // Nothing chosen gives the default buttons in AllMenuButtonRight order.
            qx.Set_ShouYe_MenubuttonRight(new List<MenuButtonRight>());
            Assert.Equal(new[] { 1, 2, 3, 4, 6, 9, 40 }, qx.Get_ShouYe_MenuButtonRight().Select(b => b.MenubuttonRightID));
        }

        [Fact]
        public void Operator_rights_answer_from_the_signed_in_operator()
        {
            var qx = Biz_操作员和权限.Instance;
            var 操作员 = Biz_所有业务.sys_操作员;
            try
            {
                qx.nowOperator = new Operator { 操作员ID = 2, 姓名 = "店员" };
                qx.operatorRightList = new List<OperatorRight> { new OperatorRight { ServiceRightID = 333 }, new OperatorRight { ServiceRightID = 242 } };
                // Only service rights 333 and 242 are in the list, so any right asked for outside
                // them answers false.
                Assert.True(操作员.isHaveRight_业务_单据审核权());
                Assert.True(操作员.isHaveRight_菜单_销售出库());
                Assert.False(操作员.isHaveRight_业务_日期修改权());
                Assert.False(操作员.isHaveRight_菜单_商品资料());

                // A button list keeps the buttons held and those that need no right (打印设置, 关于).
                var 按钮 = qx.AllMenuButtonRight.Where(b => new[] { 1, 9, 36, 39 }.Contains(b.MenubuttonRightID)).ToList();
                // Button 1 is dropped, while 9, 36 and 39 are kept in input order.
                Assert.Equal(new[] { 9, 36, 39 }, 操作员.Get_操作员权限(按钮).Select(b => b.MenubuttonRightID));
                // Filtering by 业务 keeps only 333 of the two rights held.
                Assert.Equal(new[] { 333 }, 操作员.Get_操作员已有权限(MenuButton_菜单或业务.业务).Select(b => b.ServiceRightID));

                // Nobody signed in: no right is held.
                qx.nowOperator = null;
                // The right list still holds 333, so the false answer comes from the null operator
                // alone.
                Assert.False(操作员.isHaveRight_业务_单据审核权());
            }
            finally
            {
                // Cleared in finally so the shared singleton does not carry this operator into
                // other tests in the collection.
                qx.nowOperator = null;
                qx.operatorRightList = null;
            }
        }

        [Fact]
        public void Without_a_server_a_call_gives_an_error_and_SystemState_and_is_logged()
        {
            // A port just released by FreePort with nothing listening, so the call fails when it
            // connects.
            global_Set.Instance.ServiceUrl = "http://127.0.0.1:" + FreePort() + "/";
            // The log is shared and may already hold entries, so the count before the call is the
            // baseline.
            int notes = global_Set.Instance.InterNetNotes.Count;

            var r = Biz_所有业务.libOut_编辑.Delete_票(5);

            Assert.False(string.IsNullOrEmpty(r.ErrorMessage));
            Assert.NotEqual(0, r.SystemState);
            Assert.False(r.Result_Data);
            Assert.Equal(notes + 1, global_Set.Instance.InterNetNotes.Count);
            // The logged call detail begins with the endpoint name.
            Assert.StartsWith("delete_PiaoOut", global_Set.Instance.InterNetNotes.Last().str调用详细);
        }
    }
}
