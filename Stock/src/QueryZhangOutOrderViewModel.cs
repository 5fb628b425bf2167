/*
 * Summarises sales orders per goods item: 查询 asks for one page by date range, warehouse, state and
 * keyword, and a tapped row opens that item's order lines with the same filters. Both read
 * lib_Now.仓库ID, so InitializeAsync must choose the warehouse first.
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
    /// 订单明细查询: the goods of the sales orders chosen (date range, keyword, warehouse, state),
    /// each with its quantity and amount summed; a row opens that goods item's order lines
    /// (QueryZhangOutOrderDetailViewModel).
    /// </summary>
    public class QueryZhangOutOrderViewModel : QueryViewModelBase<Query_ZhangOutOrder_HuiZong>
    {
        /// <summary>
        /// Kept on the type through 选中列; the detail page's template reads the detail view model's
        /// own static of this name, not this one.
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";
        protected override string 选中列 { set { SelectedColumnNames = value; } }
        protected override string 全部列 => "品牌,单位,数量,条码,拼音码,订单总额,商家编码,商品备注";
        protected override string 默认列 => "单位,数量,订单总额";
        protected override string 行名 => "zhangOutQueries";
        public ObservableCollection<Query_ZhangOutOrder_HuiZong> zhangOutQueries => 行;

        /// <summary>
        /// The state is passed on as the enum itself; 全部 is one of its values and is the default.
        /// </summary>
        public ObservableCollection<PiaoOutOrderState> PiaoStates { get; } = new ObservableCollection<PiaoOutOrderState> { PiaoOutOrderState.全部, PiaoOutOrderState.草稿, PiaoOutOrderState.已审核 };
        PiaoOutOrderState _Now_PiaoState = PiaoOutOrderState.全部;
        public PiaoOutOrderState Now_PiaoState { get { return _Now_PiaoState; } set { _Now_PiaoState = value; OnPropertyChanged("Now_PiaoState"); } }
        string _关键字 = "";
        public string 关键字 { get { return _关键字; } set { _关键字 = value; OnPropertyChanged("关键字"); } }
        public ObservableCollection<Lib> libs { get; }
        Lib _lib_Now;
        public Lib lib_Now { get { return _lib_Now; } set { _lib_Now = value; OnPropertyChanged("lib_Now"); } }

        public QueryZhangOutOrderViewModel()
        {
            libs = 仓库列表();
        }

        protected override BizResult<IList<Query_ZhangOutOrder_HuiZong>> 查询(int 页号, int 页长) =>
            Biz_所有业务.libOut_订单.Query_销售订单汇总(开始日期, 结束日期, lib_Now.仓库ID, 页号, 页长, Now_PiaoState, 关键字);

        protected override Action 开关查询面板 => () => MessagingCenter.Send(this, "OpenOrCloseLayoutZhangOutOrder");

        /// <summary>
        /// A new Command is built on each get; the tapped row supplies 商品ID and the page title 品名.
        /// </summary>
        public ICommand QueryDetial_Command => new Command<Query_ZhangOutOrder_HuiZong>(async goods =>
        {
            await Service_界面跳转.ShowWindows(typeof(QueryZhangOutOrderDetailViewModel), new QueryZhangOutOrderDetailViewModel.InitParameter
            {
                开始日期 = 开始日期, 结束日期 = 结束日期, 商品ID = goods.商品ID, 仓库ID = lib_Now.仓库ID, 票状态 = Now_PiaoState,
            }, false, goods.品名);
        });

        public override void InitializeAsync(object navigationData)
        {
            // Set before the base call so anything it runs already has a warehouse.
            lib_Now = 起始仓库(libs);
            base.InitializeAsync(navigationData);
        }
    }
}
