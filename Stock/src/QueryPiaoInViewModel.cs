/*
 * Holds the filters and results of the purchase-slip search. The view binds to the picker lists
 * and the _Now properties. 状态 and 方式 turn the picked text into query arguments, and 查询 and 合计 pass
 * the same filters to the business layer. Both queries read Lib_Now.仓库ID, so InitializeAsync picks
 * Lib_Now before handing on to the base.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 采购单查询: the purchase slips by date range, supplier, warehouse, kind (入库方式) and state;
    /// a row opens its lines (QueryPiaoInDetialViewModel).
    /// </summary>
    public class QueryPiaoInViewModel : QueryViewModelBase<Query_PiaoIn>
    {
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "日期,票号,地址,仓库,品种数,入库额,付款额,优惠额,欠款额,付款方式,操作员";
        protected override string 默认列 => "日期,票号,仓库,入库额,欠款额";
        protected override string 成本列 => "入库额,付款额,优惠额,欠款额";
        protected override string 行名 => "piaoInQueries";
        public ObservableCollection<Query_PiaoIn> piaoInQueries => 行;

        /// <summary>
        /// Each entry here is parsed by 方式 as an enum member name, so adding an entry needs a
        /// matching member of Enum_PiaoIn入库方式.
        /// </summary>
        public ObservableCollection<string> 入库方式s { get; } = new ObservableCollection<string> { "全部", "采购入库", "采购进货" };
        public ObservableCollection<string> 票状态s { get; } = new ObservableCollection<string> { "全部", "草稿", "已入库" };
        string _供应商名称 = "", _入库方式_Now = "全部", _票状态_Now = "全部";
        public string 供应商名称 { get { return _供应商名称; } set { _供应商名称 = value; OnPropertyChanged("供应商名称"); } }
        public string 入库方式_Now { get { return _入库方式_Now; } set { _入库方式_Now = value; OnPropertyChanged("入库方式_Now"); } }
        public string 票状态_Now { get { return _票状态_Now; } set { _票状态_Now = value; OnPropertyChanged("票状态_Now"); } }
        public ObservableCollection<Lib> Libs { get; }
        Lib _Lib_Now;
        public Lib Lib_Now { get { return _Lib_Now; } set { _Lib_Now = value; OnPropertyChanged("Lib_Now"); } }

        public QueryPiaoInViewModel()
        {
            Libs = 仓库列表();
        }

        /// <summary>
        /// "全部" becomes an empty string, and any other state passes through unchanged; for example
        /// "草稿" is sent as "草稿".
        /// </summary>
        string 状态 => 票状态_Now == "全部" ? "" : 票状态_Now;
        /// <summary>
        /// Enum.Parse matches the picked text against the member names, so text with no matching
        /// member throws here and stops both 查询 and 合计.
        /// </summary>
        Enum_PiaoIn入库方式 方式 => (Enum_PiaoIn入库方式)Enum.Parse(typeof(Enum_PiaoIn入库方式), 入库方式_Now);

        /// <summary>
        /// A null Lib_Now throws here before any call reaches the business layer.
        /// </summary>
        protected override BizResult<IList<Query_PiaoIn>> 查询(int 页号, int 页长) =>
            Biz_所有业务.libIn_查询.Query_采购单(开始日期, 结束日期, 状态, 方式, Lib_Now.仓库ID, 供应商名称, 页号, 页长);

        protected override Func<IEnumerable<string>> 合计 => () =>
        {
            var r = Biz_所有业务.libIn_查询.Query_采购单_合计(开始日期, 结束日期, 状态, 方式, Lib_Now.仓库ID, 供应商名称);
            // On error the message is shown as a toast, and null is returned in place of the
            // summary lines.
            if (!string.IsNullOrEmpty(r.ErrorMessage)) { Toast(r.ErrorMessage); return null; }
            var lines = new List<string> { "记录数：" + r.Result_Data.记录数 };
            // Only an operator with the purchase-price right sees the money totals; everyone else
            // sees just the record count. The "0.##" format drops trailing zeros: 1200.50 shows as
            // 1200.5 and 80.00 as 80.
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                lines.AddRange(new[] { "入库金额：" + r.Result_Data.入库金额.ToString("0.##"), "付款额：" + r.Result_Data.付款额.ToString("0.##"), "欠款额：" + r.Result_Data.欠款额.ToString("0.##") });
            return lines;
        };

        protected override Action 开关查询面板 => () => MessagingCenter.Send(this, "OpenOrCloseLayoutPiaoIn");

        /// <summary>
        /// A new Command is built on every get. The tapped row's 入库票ID becomes the detail view
        /// model's navigation data.
        /// </summary>
        public ICommand OpenWindows_Detial_Command => new Command<Query_PiaoIn>(async piao =>
        {
            await Service_界面跳转.ShowWindows(typeof(QueryPiaoInDetialViewModel), piao.入库票ID, false, "采购单详情");
        });

        public override void InitializeAsync(object navigationData)
        {
            // The starting warehouse is chosen from Libs before the base call, so the queries
            // never read an unset Lib_Now.
            Lib_Now = 起始仓库(Libs);
            base.InitializeAsync(navigationData);
        }
    }
}
