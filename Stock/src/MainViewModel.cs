/*
 * Holds today's and this month's totals in two PiaoOutQuery_HeJi fields and exposes them as
 * formatted strings. Query_Command fetches both totals for paid sales, replaces the fields only
 * when both queries succeed, then raises change notices for all five strings. Switch睁眼闭眼_Command
 * only sets is显示 and raises the notices again. The strings are computed on each read, so all of
 * them show “****” while is显示 is false, and the profits also do so without the profit-view right.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 首页（ShouYeView）：今日与本月的销售合计（睁眼/闭眼；利润随进价利润查看权），下拉刷新，库存预警，扫描查商品。
    /// MainView 是登录后的主界面（标签页），ShouYeView 由它继承这个视图模型。
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        PiaoOutQuery_HeJi 今日合计 = new PiaoOutQuery_HeJi();
        PiaoOutQuery_HeJi 本月合计 = new PiaoOutQuery_HeJi();
        bool is显示 = true;

        #region 命令
        /// <summary>
        /// 查询销售合计；参数是页面的睁眼状态。
        /// </summary>
        public ICommand Query_Command => new Command<bool>(isShow =>
        {
            is显示 = isShow;
            DateTime 今天 = DateTime.Today;
            var r今日 = Biz_所有业务.libOut_查询.Query_销售单_合计(今天, 今天, PiaoOut_ZhuangTai.已收款, 0, "", PiaoOut_XiaoShouFangShi.全部);
            if (!string.IsNullOrEmpty(r今日.ErrorMessage))
            {
                Toast(r今日.ErrorMessage);
                return;
            }
            // The month range runs from the first day of the current month to today; for example,
            // on the 17th it covers days 1 to 17.
            var r本月 = Biz_所有业务.libOut_查询.Query_销售单_合计(new DateTime(今天.Year, 今天.Month, 1), 今天, PiaoOut_ZhuangTai.已收款, 0, "", PiaoOut_XiaoShouFangShi.全部);
            if (!string.IsNullOrEmpty(r本月.ErrorMessage))
            {
                Toast(r本月.ErrorMessage);
                return;
            }
            // A null result becomes an empty total, so the strings show zeros instead of failing.
            今日合计 = r今日.Result_Data ?? new PiaoOutQuery_HeJi();
            本月合计 = r本月.Result_Data ?? new PiaoOutQuery_HeJi();
            刷新显示();
        });

        public ICommand Switch睁眼闭眼_Command => new Command<bool>(isShow =>
        {
            is显示 = isShow;
            刷新显示();
        });

        /// <summary>
        /// 下拉刷新：重新查询，然后让页面收回下拉。
        /// </summary>
        public ICommand RefrshData_Command => new Command(() =>
        {
            Query_Command.Execute(is显示);
            // Sent after the query has finished, so the page ends its pull-down only once the new
            // totals are set.
            MessagingCenter.Send(this, "RefreshShouYeData");
        });

        public ICommand QueryNowLibWarning_Command => new Command(async () =>
        {
            await Service_界面跳转.ShowWindows(typeof(NowLibWarningViewModel), null, false, "库存预警");
        });

        public ICommand Scan_Command => new Command(() =>
        {
            OnEvent_执行扫描命令();
        });
        #endregion

        #region 成员
        public string str今日销售额 => 金额(今日合计.销售金额, is显示);
        public string str今日利润 => 金额(今日合计.利润, is显示 && Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权());
        public string str今日单数 => is显示 ? 今日合计.记录数.ToString() : "****";
        public string str本月销售额 => 金额(本月合计.销售金额, is显示);
        public string str本月利润 => 金额(本月合计.利润, is显示 && Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权());

        static string 金额(decimal value, bool 可见)
        {
            // Example: 1234.5 shows as “1234.5”, 1234 as “1234” and 3.456 as “3.46”; when hidden,
            // every value shows as “****”.
            return 可见 ? value.ToString("0.##") : "****";
        }

        void 刷新显示()
        {
            OnPropertyChanged("str今日销售额");
            OnPropertyChanged("str今日利润");
            OnPropertyChanged("str今日单数");
            OnPropertyChanged("str本月销售额");
            OnPropertyChanged("str本月利润");
        }
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            // The first query runs synchronously here, before the subscriptions exist. Each later
            // refresh is posted to the main thread, whatever thread sends the message.
            Query_Command.Execute(is显示);
            // An approved or reversed sale or return changes the totals.
            MessagingCenter.Subscribe<EditPiaoOutViewModel>(this, "RefreshMainFromPiaoOut", sender => Device.BeginInvokeOnMainThread(() => Query_Command.Execute(is显示)));
            MessagingCenter.Subscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshMainFromPiaoOutTuiHuo", sender => Device.BeginInvokeOnMainThread(() => Query_Command.Execute(is显示)));
        }

        /// <summary>
        /// 扫到的条码：查出商品，显示售价与库存。
        /// </summary>
        public override async void ScanPage_MyOnScanResult(string code)
        {
            // Looks up the code among goods that are not disabled, taking only the first page at
            // the configured page length. Every match is listed on its own line as name, spec,
            // “零售价:” price and “库存:” quantity followed by the unit.
            var r = Biz_所有业务.doc_商品.Query_商品资料(code, GoodsState.NoDisable, 1, global_Set.Instance.页长, "", "");
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            if (r.Result_Data == null || r.Result_Data.Count == 0)
            {
                Toast("没有找到商品：" + code);
                return;
            }
            string text = string.Join("\n", r.Result_Data.Select(g =>
                g.品名 + " " + g.规格 + " 零售价:" + g.零售价.ToString("0.##") + " 库存:" + g.数量.ToString("0.##") + g.单位));
            await ShowMessageAsync(text, "扫描：" + code);
        }
    }
}
