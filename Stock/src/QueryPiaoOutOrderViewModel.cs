/*
 * Overrides the QueryViewModelBase hooks for sales orders. 查询 fetches one page by page number and
 * length, and 合计 fetches the totals. Both use the same date range, warehouse, order state and
 * customer name.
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
    /// 销售订单查询: the sales orders by date range, customer, warehouse and state; a row opens its
    /// lines (QueryPiaoOutOrderDetailViewModel).
    /// </summary>
    public class QueryPiaoOutOrderViewModel : QueryViewModelBase<Query_PiaoOutOrder>
    {
        /// <summary>
        /// Static, so every instance and the row template in QueryPiaoOutOrderView read one shared
        /// column list; the 选中列 override is its only writer here.
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "票号,备注,品种数,单据号,联系人,经办人,操作员,订单总额,交货日期,录入日期,联系电话,顾客地址,顾客分类,联系方式2,顾客所属区域";
        protected override string 默认列 => "票号,品种数,订单总额,录入日期,交货日期";
        /// <summary>
        /// Matches the name of the PiaoOutQueries property below, which exposes the same 行
        /// collection.
        /// </summary>
        protected override string 行名 => "PiaoOutQueries";
        public ObservableCollection<Query_PiaoOutOrder> PiaoOutQueries => 行;

        public ObservableCollection<PiaoOutOrderState> PiaoStates { get; } = new ObservableCollection<PiaoOutOrderState> { PiaoOutOrderState.全部, PiaoOutOrderState.草稿, PiaoOutOrderState.已审核 };
        PiaoOutOrderState _Now_PiaoState = PiaoOutOrderState.全部;
        public PiaoOutOrderState Now_PiaoState { get { return _Now_PiaoState; } set { _Now_PiaoState = value; OnPropertyChanged("Now_PiaoState"); } }
        string _CustOmerName = "";
        public string CustOmerName { get { return _CustOmerName; } set { _CustOmerName = value; OnPropertyChanged("CustOmerName"); } }
        public ObservableCollection<Lib> Libs { get; }
        Lib _Now_Lib;
        public Lib Now_Lib { get { return _Now_Lib; } set { _Now_Lib = value; OnPropertyChanged("Now_Lib"); } }

        public QueryPiaoOutOrderViewModel()
        {
            Libs = 仓库列表();
        }

        /// <summary>
        /// Reads Now_Lib.仓库ID, so it would throw if Now_Lib were still null; InitializeAsync sets
        /// it before the base initialization.
        /// </summary>
        protected override BizResult<IList<Query_PiaoOutOrder>> 查询(int 页号, int 页长) =>
            Biz_所有业务.libOut_订单.Query_销售订单查询(开始日期, 结束日期, Now_Lib.仓库ID, 页号, 页长, Now_PiaoState, CustOmerName);

        protected override Func<IEnumerable<string>> 合计 => () =>
        {
            var r = Biz_所有业务.libOut_订单.Query_销售订单查询_合计(开始日期, 结束日期, Now_Lib.仓库ID, Now_PiaoState, CustOmerName);
            // On error the message is toasted and null is returned instead of lines. Otherwise
            // there are two lines: for example, 12 records totalling 1234.50 give 记录数：12 and
            // 订单金额：1234.5, because the 0.## format keeps at most two decimals and drops trailing
            // zeros.
            if (!string.IsNullOrEmpty(r.ErrorMessage)) { Toast(r.ErrorMessage); return null; }
            return new[] { "记录数：" + r.Result_Data.记录数, "订单金额：" + r.Result_Data.订单金额.ToString("0.##") };
        };

        protected override Action 开关查询面板 => () => MessagingCenter.Send(this, "OpenOrCloseLayoutPiaoOutOrder");

        /// <summary>
        /// A new Command is created each time the property is read; the tapped order's 订单票ID is
        /// passed to the detail view model.
        /// </summary>
        public ICommand QueryDetial_Command => new Command<Query_PiaoOutOrder>(async order =>
        {
            await Service_界面跳转.ShowWindows(typeof(QueryPiaoOutOrderDetailViewModel), order.订单票ID, false, "订单详情");
        });

        public override void InitializeAsync(object navigationData)
        {
            // The warehouse is picked from Libs first, because both business calls read Now_Lib.
            Now_Lib = 起始仓库(Libs);
            base.InitializeAsync(navigationData);
        }
    }
}
