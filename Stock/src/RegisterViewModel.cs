/*
 * Runs a two-stage login: the server first checks the card number and password, then an operator
 * of the account set logs in with its own password. Between the stages, 进入帐套 loads the operators
 * and preselects the last one used. After the operator login, 读取设置和缓存 loads the machine number,
 * settings and caches in a fixed order and stops at the first error; only then does the main page
 * open. The remember-password and privacy-consent flags live on global_Set.Instance. A
 * "SwitchCard" message from the card-switch dialog reruns the card login with the new card.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 登录：先是卡号验证（服务器决定卡号是否已购买、在期内），通过后进入帐套，操作员登录，
    /// 读取设置与缓存，主界面（MainView）成为主页面。
    /// </summary>
    public class RegisterViewModel : ViewModelBase
    {
        private string _卡号;
        private string _密码;
        private bool _is操作员登录;
        private ObservableCollection<Operator> _操作员s = new ObservableCollection<Operator>();
        private Operator _操作员_Now;
        private string _操作员密码;

        #region 命令
        /// <summary>
        /// 卡号登录：隐私政策须同意；服务器的拒绝显示给用户，说到期限的在到期提醒中，其余的提示。
        /// </summary>
        public ICommand 登录_Command => new Command(async () =>
        {
            if (is显示隐私政策 && !IsAgree)
            { Toast("请先阅读并同意《隐私政策》"); return; }
            if (string.IsNullOrEmpty(卡号))
            { Toast("请输入卡号"); return; }
            if (string.IsNullOrEmpty(密码))
            { Toast("请输入密码"); return; }

            // The hardware number must be read first, because both server initializations and the
            // account-cache request pass it.
            await 读取本机编码();
            // This first initialization carries no database name or password, only enough to ask
            // for the account cache.
            Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, 卡号, global_Set.Instance.HardwareNumber, "", "");
            BizResult<AccountCache> result = Biz_所有业务.sys_登录验证.get_帐套缓存(卡号, 密码, "", global_Set.softVerion, global_Set.Instance.HardwareNumber);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                // A rejection that mentions expiry opens the expiry reminder with the server's
                // message, and any other rejection shows as a toast. In both cases the login stops
                // here.
                if (result.ErrorMessage.Contains("到期") || result.ErrorMessage.Contains("过期"))
                    await Service_界面跳转.ShowWindows(typeof(DaoQiTiXingViewModel), result.ErrorMessage, false, "到期提醒");
                else
                    Toast(result.ErrorMessage);
                return;
            }

            global_Set.Instance.NowUserCardID = 卡号;
            global_Set.Instance.NowUserPassWord = 密码;
            global_Set.Instance.LastCardName = 卡号;
            // The card password is kept only when remember-password is on; otherwise an empty
            // string is stored.
            global_Set.Instance.LastCardPass = IsRemenberPass ? 密码 : "";
            global_Set.Instance.LastLoginTime = DateTime.Now;
            // Re-initializes the server connection, now with the database name and card password,
            // before 进入帐套 queries the operators.
            Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, 卡号, global_Set.Instance.HardwareNumber, global_Set.Instance.NowDatabaseName, 密码);
            await 进入帐套();
        });

        public ICommand 切换卡号_Command => new Command(async () =>
        {
            await Service_界面跳转.ShowWindows(typeof(SwitchCardNumberViewModel),
                new SwitchCardNumberViewModel.InitParameter { 卡号 = 卡号, 密码 = 密码 }, false, "切换卡号");
        });

        public ICommand 隐私政策_Command => new Command(async () =>
        {
            await Browser.OpenAsync("https://service.example/apple/privacy.html", BrowserLaunchMode.SystemPreferred);
        });

        /// <summary>
        /// 操作员登录：服务器核对密码并给出权限；然后读取设置与缓存，打开主界面。
        /// </summary>
        public ICommand 操作员登录_Command => new Command(async () =>
        {
            if (操作员_Now == null)
            { Toast("请选择操作员"); return; }
            // The server checks the password; on success its data is the operator's right list,
            // which may be null and is then replaced by an empty list.
            var r = Biz_所有业务.sys_操作员.Login_操作员(操作员_Now.操作员ID, 操作员密码);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // The full operator list, the chosen operator and the rights go to Biz_操作员和权限 for use
            // beyond this page.
            Biz_操作员和权限.Instance.operators = 操作员s;
            Biz_操作员和权限.Instance.nowOperator = 操作员_Now;
            Biz_操作员和权限.Instance.operatorRightList = r.Result_Data ?? new List<OperatorRight>();
            global_Set.Instance.LastLoginOperatorID = 操作员_Now.操作员ID.ToString();
            global_Set.Instance.LastPassWord = IsRemenberPass ? 操作员密码 : "";

            // If any setting or cache fails to load, the error has already been shown and the user
            // stays on this page.
            if (!读取设置和缓存())
                return;
            global_Set.Instance.IsFristLogin = false;
            // The card-switch subscription ends before leaving, so a later "SwitchCard" message no
            // longer starts a login from this page.
            MessagingCenter.Unsubscribe<SwitchCardNumberViewModel, SwitchCardNumberViewModel.InitParameter>(this, "SwitchCard");
            await Service_界面跳转.ShowWindows(typeof(MainViewModel), null, true, "首页");
        });
        #endregion

        #region 成员
        public string 卡号
        {
            get { return _卡号; }
            set { _卡号 = value; OnPropertyChanged("卡号"); }
        }

        public string 密码
        {
            get { return _密码; }
            set { _密码 = value; OnPropertyChanged("密码"); }
        }

        public bool IsRemenberPass
        {
            // The value is read and written straight through global_Set.Instance, so the same flag
            // decides what is saved at login and what is restored in InitializeAsync and 进入帐套.
            get { return global_Set.Instance.IsRemenberPass; }
            set { global_Set.Instance.IsRemenberPass = value; OnPropertyChanged("IsRemenberPass"); }
        }

        public bool IsAgree
        {
            get { return global_Set.Instance.IsAgree; }
            set { global_Set.Instance.IsAgree = value; OnPropertyChanged("IsAgree"); }
        }

        /// <summary>
        /// 隐私政策的同意：首次登录（或尚未同意）时要勾选。
        /// </summary>
        public bool is显示隐私政策 => global_Set.Instance.IsFristLogin || !global_Set.Instance.IsAgree;

        /// <summary>
        /// false：卡号登录；true：卡号已通过，选择操作员登录。
        /// </summary>
        public bool is操作员登录
        {
            get { return _is操作员登录; }
            // is卡号登录 is derived from this flag, so its change is announced here too.
            set { _is操作员登录 = value; OnPropertyChanged("is操作员登录"); OnPropertyChanged("is卡号登录"); }
        }

        public bool is卡号登录 => !is操作员登录;

        public ObservableCollection<Operator> 操作员s
        {
            get { return _操作员s; }
            set { _操作员s = value; OnPropertyChanged("操作员s"); }
        }

        public Operator 操作员_Now
        {
            get { return _操作员_Now; }
            set { _操作员_Now = value; OnPropertyChanged("操作员_Now"); }
        }

        public string 操作员密码
        {
            get { return _操作员密码; }
            set { _操作员密码 = value; OnPropertyChanged("操作员密码"); }
        }
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            卡号 = global_Set.Instance.LastCardName;
            // The remembered card password is restored only when remember-password is on.
            密码 = IsRemenberPass ? global_Set.Instance.LastCardPass : "";

            // 切换卡号通过验证后，用新卡号重新登录
            MessagingCenter.Unsubscribe<SwitchCardNumberViewModel, SwitchCardNumberViewModel.InitParameter>(this, "SwitchCard");
            MessagingCenter.Subscribe<SwitchCardNumberViewModel, SwitchCardNumberViewModel.InitParameter>(this, "SwitchCard", (sender, arg) =>
            {
                卡号 = arg.卡号;
                密码 = arg.密码;
                // Each read of 登录_Command builds a new Command, so this executes a fresh one with
                // the card and password just received.
                登录_Command.Execute(null);
            });
        }

        /// <summary>
        /// 卡号验证通过之后的一步：列出帐套的操作员，转到操作员登录。
        /// </summary>
        public async Task 进入帐套()
        {
            await 读取本机编码();
            var r = Biz_所有业务.sys_操作员.Query_操作员();
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // A null result becomes an empty list, so the picker shows nothing instead of failing.
            操作员s = new ObservableCollection<Operator>(r.Result_Data ?? new List<Operator>());
            // Preselects the operator whose ID, compared as a string, equals the last logged-in
            // one. Failing that it takes the first operator, or null if there are none, which
            // 操作员登录_Command then rejects.
            操作员_Now = 操作员s.FirstOrDefault(o => o.操作员ID.ToString() == global_Set.Instance.LastLoginOperatorID) ?? 操作员s.FirstOrDefault();
            操作员密码 = IsRemenberPass ? global_Set.Instance.LastPassWord : "";
            // Setting the flag switches the page from card login to operator login.
            is操作员登录 = true;
        }

        /// <summary>
        /// 本机编码即设备的 UUID（HardwareNumber）。
        /// </summary>
        static async Task 读取本机编码()
        {
            IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
            // The identifier is fetched only while none is stored and a device implementation
            // exists; once set, this method never reads it again.
            if (string.IsNullOrEmpty(global_Set.Instance.HardwareNumber) && device != null)
                global_Set.Instance.HardwareNumber = await device.GetIdentifierAsync();
        }

        /// <summary>
        /// 本机号、系统设置、仓库与顾客类型的缓存、售价选项、屏幕尺寸。
        /// </summary>
        bool 读取设置和缓存()
        {
            // The machine number comes first because the global-settings request needs it.
            var 本机号 = Biz_所有业务.sys_登录验证.get_本机号(global_Set.Instance.本机编码);
            if (!string.IsNullOrEmpty(本机号.ErrorMessage))
            { Toast(本机号.ErrorMessage); return false; }
            global_Set.Instance.benJiHao = 本机号.Result_Data;

            var 设置 = Biz_所有业务.sys_系统设置.Rw_全局设置(global_Set.Instance.本机编码, global_Set.Instance.benJiHao);
            if (!设置.ErrorMessage.Equals(""))
            { Toast(设置.ErrorMessage); return false; }
            // A missing settings object is replaced by a new Global_Set.
            global_Set.Instance.seriviceGlobalSet = 设置.RetModel.globalSet ?? new Global_Set();

            // Only warehouses in the Valid state are cached.
            var 仓库 = Biz_所有业务.doc_仓库.Query_仓库(Lib_State.Valid, "");
            if (!string.IsNullOrEmpty(仓库.ErrorMessage))
            { Toast(仓库.ErrorMessage); return false; }
            Biz_缓存资料.libList = 仓库.Result_Data;

            var 顾客类型 = Biz_所有业务.doc_顾客.Query_CustomerType("");
            if (!string.IsNullOrEmpty(顾客类型.ErrorMessage))
            { Toast(顾客类型.ErrorMessage); return false; }
            Biz_缓存资料.customerTypeList = 顾客类型.Result_Data;
            // 售价方案为“选定价格”时顾客可选的价格：商品的各个售价
            global_Set.Instance.shouJiaXuanXiang = new List<string> { "零售价", "参考售价", "普通限价", "最低限价" };

            global_Set.Instance.ScreenWidth = App.ScreenWidth;
            global_Set.Instance.ScreenHeight = App.ScreenHeight;
            // Android：状态栏与导航栏由系统让出，页面不必留边
            global_Set.Instance.kNavigationHeight = 0;
            global_Set.Instance.kNavigationBottomMargin = new Thickness(0);
            return true;
        }
    }
}
