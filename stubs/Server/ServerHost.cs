// Stands in for the back-end server that myNetwork calls: an HttpListener on 127.0.0.1, one
// dispatch table from endpoint name to handler, and the JSON of the wire (BizResult<T>).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Xamarin.Forms;

namespace Server
{
    /// <summary>A business refusal: answered as a BizResult with this ErrorMessage.</summary>
    public class Refuse : Exception
    {
        public Refuse(string message) : base(message) { }
    }

    /// <summary>
    /// The server: <c>ServerHost.Start("http://127.0.0.1:5080")</c> listens until disposed. Port 0
    /// picks a free port; <see cref="Url"/> is the address to give global_Set.ServiceUrl.
    /// </summary>
    public sealed class ServerHost : IDisposable
    {
        static readonly Dictionary<string, Func<Store, Req, object>> 接口 = new Dictionary<string, Func<Store, Req, object>>
        {
            // sign-in: card check, operators
            ["get_AccountCache"] = Login.GetAccountCache,
            ["get_BenJiHao"] = Login.GetBenJiHao,
            ["query_Operator"] = Login.QueryOperator,
            ["login_Operator"] = Login.LoginOperator,
            // busy marks
            ["set_BusyState_Piao"] = Busy.SetPiao,
            ["set_BusyState_Piao_IsOpen"] = Busy.SetPiao,
            ["clear_BusyState_Piao"] = Busy.ClearPiao,
            ["set_BusyState_Customer"] = Busy.SetCustomer,
            ["clear_BusyState_Customer"] = Busy.ClearCustomerSupplier,
            ["set_BusyState_Supplier"] = Busy.SetSupplier,
            ["clear_BusyState_Supplier"] = Busy.ClearCustomerSupplier,
            // settings
            ["rw_GlobalSet"] = Settings.ReadGlobalSet,
            ["save_GlobalSet"] = Settings.SaveGlobalSet,
            // goods, goods classes, pictures, small items
            ["query_Goods"] = Goods.QueryGoods,
            ["query_Goods_ByID"] = Goods.QueryGoodsByID,
            ["query_GoodsType"] = Goods.QueryGoodsType,
            ["query_Goods_Picture"] = Goods.QueryGoodsPicture,
            ["query_Goods_Choose"] = Goods.QueryGoodsChoose,
            ["save_Goods"] = Goods.SaveGoods,
            ["delete_Goods"] = Goods.DeleteGoods,
            ["query_SmallItems"] = Goods.QuerySmallItems,
            ["save_SmallItems"] = Goods.SaveSmallItems,
            // customers
            ["query_Customer"] = Customers.QueryCustomer,
            ["query_Customer_MoRen"] = Customers.QueryDefault,
            ["query_Customer_ByID"] = Customers.QueryByID,
            ["query_CustomerType"] = Customers.QueryCustomerType,
            ["query_CustomerTree"] = Customers.QueryCustomerTree,
            ["save_Customer"] = Customers.SaveCustomer,
            ["delete_Customer"] = Customers.DeleteCustomer,
            // suppliers
            ["query_Supplier_Choose"] = Suppliers.QueryChoose,
            ["query_Supplier_MoRen"] = Suppliers.QueryDefault,
            ["query_Supplier_ByID"] = Suppliers.QueryByID,
            ["query_Supplier"] = Suppliers.QuerySupplier,
            ["query_Supplier_GuanLi"] = Suppliers.QueryGuanLi,
            // warehouses
            ["query_Lib"] = Libs.QueryLib,
            ["query_PanDian_Lib"] = Libs.QueryPanDianLib,
            // employees
            ["query_Employee"] = Employees.QueryEmployee,
            // money accounts and pay methods
            ["query_FuKuanFangShi"] = Finance.QueryFuKuanFangShi,
            ["query_ShouKuanFangShi"] = Finance.QueryShouKuanFangShi,
            // home: stock warnings, sales summary
            ["nowLib_Query_YuJing"] = Home.QueryYuJing,
            ["nowLib_Query_YuJing_HeJi"] = Home.QueryYuJingHeJi,
            ["query_PiaoOut_HeJi"] = Home.QueryPiaoOutHeJi,

            // goods classes, small items (the goods part)
            ["save_GoodsType"] = Goods.SaveGoodsType,
            ["delete_GoodsType"] = Goods.DeleteGoodsType,
            ["delete_SmallItems"] = Goods.DeleteSmallItems,

            // customers, customer types, suppliers (the customers-and-suppliers part)
            ["save_CustomerType"] = Customers.SaveCustomerType,
            ["delete_CustomerType"] = Customers.DeleteCustomerType,
            ["save_Supplier"] = Suppliers.SaveSupplier,
            ["delete_Supplier"] = Suppliers.DeleteSupplier,

            // warehouses, fund accounts, employees, income/expense categories (the master-data part)
            ["save_Lib"] = Libs.SaveLib,
            ["delete_Lib"] = Libs.DeleteLib,
            ["query_FinanceZiChan"] = Accounts.QueryZiChan,
            ["save_FinanceZiChan"] = Accounts.SaveZiChan,
            ["delete_FinanceZiChan"] = Accounts.DeleteZiChan,
            ["save_Employee"] = Employees.SaveEmployee,
            ["delete_Employee"] = Employees.DeleteEmployee,
            ["query_JingYingFenLei"] = Accounts.QueryJingYingFenLei,
            ["save_JingYingFenLei"] = Accounts.SaveJingYingFenLei,
            ["delete_JingYingFenLei"] = Accounts.DeleteJingYingFenLei,

            // purchase in and returns (the purchase part)
            ["nowLib_Query"] = Ledger.QueryNowLib,
            ["save_PiaoIn"] = Purchase.SavePiaoIn,
            ["query_PiaoIn"] = Purchase.QueryPiaoIn,
            ["query_PiaoIn_ByID"] = Purchase.QueryPiaoInByID,
            ["delete_PiaoIn"] = Purchase.DeletePiaoIn,
            ["shenHe_PiaoIn"] = Purchase.ShenHePiaoIn,

            // sales out and returns (the sales part)
            ["save_PiaoOut"] = Sales.SavePiaoOut,
            ["delete_PiaoOut"] = Sales.DeletePiaoOut,
            ["shenHe_PiaoOut"] = Sales.ShenHePiaoOut,
            ["fanShenHe_PiaoOut"] = Sales.FanShenHePiaoOut,
            ["copy_PiaoOut"] = Sales.CopyPiaoOut,
            ["query_PiaoOut"] = Sales.QueryPiaoOut,
            ["query_PiaoOut_ByID"] = Sales.QueryPiaoOutByID,
            ["query_ShouJia"] = Sales.QueryShouJia,
            ["HistoryPrice_Query"] = Sales.QueryHistoryPrice,
            ["ChooseGoods_By_Serial"] = Sales.ChooseGoodsBySerial,

            // sales orders (the orders part)
            ["save_PiaoOutOrder"] = Orders.Save,
            ["piaoOutOder_ShenHe"] = Orders.ShenHe,
            ["piaoOutOder_FanShenHe"] = Orders.FanShenHe,
            ["delete_PiaoOutOrder_ByID"] = Orders.Delete,
            ["query_PiaoOutOrder_ByID"] = Orders.QueryByID,
            ["query_PiaoOutOrder"] = Orders.Query,
            ["query_ZhangOutOrder_HuiZong"] = Orders.QueryHuiZong,
            ["query_ZhangOutOrder_HuiZong_MingXi"] = Orders.QueryHuiZongMingXi,
            ["query_ZhangOutOrder_HuiZong_HeJi"] = Orders.QueryHuiZongHeJi,

            // stocktaking, loss and overflow slips (the stocktaking part)
            ["query_PanDian"] = Stocktaking.QueryPanDian,
            ["setUp_PanDian"] = Stocktaking.SetUpPanDian,
            ["query_PanDian_Detail"] = Stocktaking.QueryPanDianDetail,
            ["save_PanDian_Detail"] = Stocktaking.SavePanDianDetail,
            ["revised_Inventory_PanDian"] = Stocktaking.RevisedInventoryPanDian,
            ["delete_PanDian"] = Stocktaking.DeletePanDian,
            ["query_lossOverflow"] = LossOverflow.QueryLossOverflow,
            ["query_lossOverflow_ByID"] = LossOverflow.QueryLossOverflowByID,
            ["save_LossOverflow"] = LossOverflow.SaveLossOverflow,
            ["shenHe_lossOverflow"] = LossOverflow.ShenHeLossOverflow,
            ["delete_LossOverflow"] = LossOverflow.DeleteLossOverflow,

            // money: flows, income, expense, transfers, receivables, payables, advances (the money part)
            ["query_ZiJinGaiShu"] = Money.QueryGaiShu,
            ["query_ZiJinMingXi"] = Money.QueryMingXi,
            ["query_ZiJinLiuShui"] = Money.QueryLiuShui,
            ["cancel_ZiJinLiuShui"] = Money.CancelLiuShui,
            ["save_ShouRuZhiChu"] = Money.SaveShouRuZhiChu,
            ["save_ZiJinLiuZhuan"] = Money.SaveLiuZhuan,
            ["shenHe_YuShouFuKuan"] = Money.ShenHeYuShou,
            ["query_PiaoIn_QianKuan"] = Money.QueryPiaoInQianKuan,
            ["shenHe_YingShouKuan"] = Money.ShenHeYingShou,
            ["shenHe_YingFuKuan"] = Money.ShenHeYingFu,

            // loyalty points (the points part)
            ["query_SetJiFen"] = Points.QuerySetJiFen,
            ["save_SetJiFen"] = Points.SaveSetJiFen,
            ["delete_SetJiFen"] = Points.DeleteSetJiFen,
            ["setJiFen_ShenHe"] = Points.ShenHeDuiXian,
            ["setJiFen_TiaoZheng"] = Points.ShenHeTiaoZheng,
            ["query_JiFenBianHua"] = Points.QueryJiFenBianHua,

            // queries and reports (the queries part)
            ["nowLib_Query_HuiZong"] = Queries.QueryNowLibHuiZong,
            ["nowLib_Query_HuiZong_HeJi"] = Queries.QueryNowLibHuiZongHeJi,
            ["query_PiaoIn_HeJi"] = Queries.QueryPiaoInHeJi,
            ["query_ZhangIn_HuiZong"] = Queries.QueryZhangInHuiZong,
            ["query_ZhangIn_HuiZong_HeJi"] = Queries.QueryZhangInHuiZongHeJi,
            ["query_ZhangIn_HuiZong_MingXi"] = Queries.QueryZhangInHuiZongMingXi,
            ["query_ZhangIn_MingXi"] = Queries.QueryZhangInMingXi,
            ["query_PiaoOutOrder_HeJi"] = Queries.QueryPiaoOutOrderHeJi,
            ["query_Zhang_HuiZong"] = Queries.QueryZhangHuiZong,
            ["query_Zhang_HuiZong_HeJi"] = Queries.QueryZhangHuiZongHeJi,
            ["query_Zhang_HuiZong_MingXi"] = Queries.QueryZhangHuiZongMingXi,
            ["ZhangOut_mingxi_query"] = Queries.QueryZhangOutMingXi,
            ["Serial_LiuTong"] = Queries.SerialLiuTong,
            ["query_JinXiaoCunTongJi"] = Queries.QueryJinXiaoCunTongJi,
            ["query_XiaoShouTongJi"] = Queries.QueryXiaoShouTongJi,

            // operators, rights, password, settings (the settings part)
            ["save_Operator"] = Operators.SaveOperator,
            ["delete_Operator"] = Operators.DeleteOperator,
            ["query_OperatorRight"] = Operators.QueryOperatorRight,
            ["save_OperatorPassWord"] = Operators.SaveOperatorPassWord,

            // collection records, a page no menu opens (the close-out)
            ["query_ShouKuanJiLu"] = ShouKuanJiLu.Query,
        };

        readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        public Store Store { get; } = new Store();

        /// <summary>Each call is written here when set (the console program sets it).</summary>
        public TextWriter Log { get; set; }

        ServerHost(string url) { Url = url; }

        public static ServerHost Start(string url)
        {
            var uri = new Uri(url);
            if (!uri.IsLoopback) throw new ArgumentException("the server listens on 127.0.0.1 only: " + url);
            int port = uri.Port;
            if (port == 0)
            {
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
            }
            var host = new ServerHost("http://127.0.0.1:" + port + "/");
            host.listener.Prefixes.Add(host.Url);
            host.listener.Start();
            Task.Run(host.Serve);
            return host;
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string name = ctx.Request.Url.AbsolutePath.Trim('/');
            int status = 200;
            string text;
            try
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                if (!接口.TryGetValue(name, out var handler))
                {
                    status = 404;
                    text = "没有这个接口：" + name;
                }
                else
                {
                    var req = new Req(string.IsNullOrWhiteSpace(body) ? new JObject() : Wire.ReadObject(body));
                    lock (Store)
                    {
                        object data = null;
                        string error = "";
                        try { data = handler(Store, req); }
                        catch (Refuse ex) { error = ex.Message; }
                        text = Wire.Write(new { ErrorMessage = error, Result_Data = data, SystemState = 0 });
                    }
                }
            }
            catch (Exception ex)
            {
                status = 500;
                text = ex.GetType().Name + ": " + ex.Message;
            }
            Log?.WriteLine(status + " " + name);
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }

    /// <summary>
    /// The server's JSON. Business models derive from BindableObject, whose own members (Dispatcher,
    /// BindingContext, ...) need a running Xamarin.Forms: every member declared in, or typed by, the
    /// Xamarin.Forms assembly is left out both ways. As Frame's JsonUtil does, null strings are
    /// written as "" and dates as "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    static class Wire
    {
        class ModelResolver : DefaultContractResolver
        {
            static readonly Assembly Forms = typeof(BindableObject).Assembly;

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var list = base.CreateProperties(type, memberSerialization)
                    .Where(p => p.DeclaringType.Assembly != Forms && p.PropertyType.Assembly != Forms).ToList();
                foreach (var p in list.Where(p => p.PropertyType == typeof(string)))
                    p.ValueProvider = new EmptyString(p.ValueProvider);
                return list;
            }
        }

        class EmptyString : IValueProvider
        {
            readonly IValueProvider inner;
            public EmptyString(IValueProvider inner) { this.inner = inner; }
            public object GetValue(object target) => inner.GetValue(target) ?? "";
            public void SetValue(object target, object value) => inner.SetValue(target, value);
        }

        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new ModelResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            DateFormatString = "yyyy-MM-dd HH:mm:ss",
            DateParseHandling = DateParseHandling.None,
        };

        public static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        public static JObject ReadObject(string json) => JsonConvert.DeserializeObject<JObject>(json, Settings);

        public static string Write(object value) => JsonConvert.SerializeObject(value, Settings);
    }

    /// <summary>The body of one call: one property per parameter name, as myNetwork sends them.</summary>
    public sealed class Req
    {
        readonly JObject 参数;

        public Req(JObject body) { 参数 = body; }

        JToken T(string name)
        {
            var t = 参数[name];
            return t == null || t.Type == JTokenType.Null || (t.Type == JTokenType.String && (string)t == "") ? null : t;
        }

        public string S(string name) => T(name) == null ? "" : (string)T(name);

        public int I(string name) => T(name) == null ? 0 : (int)T(name);

        public DateTime Dt(string name) => T(name) == null ? DateTime.MinValue : (DateTime)T(name);

        public double D(string name) => T(name) == null ? 0 : (double)T(name);

        public bool B(string name) => T(name) != null && (bool)T(name);

        public TModel O<TModel>(string name) where TModel : class => T(name)?.ToObject<TModel>(Wire.Serializer);

        /// <summary>An enum sent by name (any of its aliases); "" (the 全部 value) gives null.</summary>
        public TEnum? E<TEnum>(string name) where TEnum : struct, Enum
        {
            string s = S(name);
            if (s == "") return null;
            if (!Enum.TryParse(s, out TEnum value)) throw new Refuse("不认识的" + typeof(TEnum).Name + "：" + s);
            return value;
        }
    }

    /// <summary>Keyword filter and paging shared by the queries.</summary>
    static class 查询
    {
        /// <summary>True when the keyword is empty or any field contains it (case ignored).</summary>
        public static bool 含(string 关键字, params string[] 字段)
        {
            if (string.IsNullOrEmpty(关键字)) return true;
            return 字段.Any(f => f != null && f.IndexOf(关键字, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>Page 页号 (from 1) of 页长 rows; 页长 0 gives everything.</summary>
        public static List<T> 分页<T>(IEnumerable<T> rows, int 页号, int 页长)
        {
            if (页长 <= 0) return rows.ToList();
            return rows.Skip((Math.Max(页号, 1) - 1) * 页长).Take(页长).ToList();
        }
    }
}
