/*
 * Pages through order detail rows from Biz_所有业务.libOut_订单 for a date range, warehouse, product and
 * 票状态, and lets the user pick which columns to show. InitializeAsync sets up the column lists and
 * stores an InitParameter passed in navigation data. It then loads the first page through
 * RefreshPiao_Command and subscribes to column-selection messages, which persist the choice and
 * reload from the start. A menu offers a totals summary and the column dialog, and closing the
 * page drops the subscription.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class QueryZhangOutOrderDetailViewModel : ListViewModelBase
    {
        /// <summary>
        /// Static, so every instance shares the same column lists; InitializeAsync and the column
        /// dialog overwrite them.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";


        ObservableCollection<Business.Query_ZhangOutOrder_HuiZong_MingXi> _zhangOutQuery_PiaoOuts;
        public ICommand RefreshPiao_Command
        {
            get
            {
                return new Command<bool>(async (obj) =>
                {
                    // Without filter parameters from navigation there is nothing to query.
                    if (queryParameter == null)
                        return;
                    // Passing false restarts paging: the list is cleared and 页号 goes back to 1;
                    // true appends the next page.
                    if (obj == false)
                    {
                        zhangOutQuery_PiaoOuts = null;
                        页号 = 1;
                    }

                    // After the first load 页号 is 2, so a first page shorter than 页长 (e.g. 15 rows
                    // with 页长 20) means no further rows exist and the query is skipped.
                    if (页号 == 2 && zhangOutQuery_PiaoOuts != null && zhangOutQuery_PiaoOuts.Count < global_Set.Instance.页长)
                        return;

                    var result = Biz_所有业务.libOut_订单.Query_销售订单汇总明细(
                        this.queryParameter.开始日期,
                        this.queryParameter.结束日期,
                        this.queryParameter.仓库ID,
                        页号, global_Set.Instance.页长,
                        this.queryParameter.票状态,
                        queryParameter.商品ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // The collection is created before the empty check, so a query with no rows
                    // still leaves an empty list rather than null.
                    if (zhangOutQuery_PiaoOuts == null)
                        zhangOutQuery_PiaoOuts = new ObservableCollection<Query_ZhangOutOrder_HuiZong_MingXi>();
                    if (result.Result_Data != null && result.Result_Data.Count != 0)
                    {
                        ToolHepler.AddRange(zhangOutQuery_PiaoOuts, result.Result_Data);
                        // 页号 advances only when rows came back, so an empty result requests the
                        // same page next time.
                        页号++;

                    }
                });
            }
        }
        public ICommand OpenDialog_SetDgv_Command => new Command<object>(async (info) =>
        {
            // Reads the persisted selection keyed by this type's name, falling back to all columns
            // when none is stored.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        });
        public ObservableCollection<Query_ZhangOutOrder_HuiZong_MingXi> zhangOutQuery_PiaoOuts
        {
            get => _zhangOutQuery_PiaoOuts;
            set
            {
                _zhangOutQuery_PiaoOuts = value;
                this.OnPropertyChanged("zhangOutQuery_PiaoOuts");
            }
        }
        int _页号;
        public int 页号
        {
            get => _页号;
            set
            {
                _页号 = value;
                this.OnPropertyChanged("页号");
            }
        }
        /// <summary>
        /// Filter values handed over as navigation data and reused by both the list query and the
        /// totals query.
        /// </summary>
        public class InitParameter
        {
            public DateTime 开始日期, 结束日期;
            public int 商品ID, 仓库ID;
            public PiaoOutOrderState 票状态;
        }
        InitParameter _queryParameter;
        public InitParameter queryParameter
        {
            get => _queryParameter;
            set
            {
                _queryParameter = value;
                this.OnPropertyChanged("queryParameter");
            }
        }
        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));

            AllColumnNames = "录入日期,交货日期,票号,单据号,品名,规格,单位,数量,顾客分类,顾客所属区域,售价,顾客地址,联系电话,"
                + "品牌,仓库名称,经办人,备注,条码,零售价,备注1,顾客分类2,商品备注,已销售,未出库,操作员,联系方式2,帐备注,商家编码";
            // On the first open the stored selection is seeded with four default columns; the flag
            // is set further down so later opens keep the user's choice.
            if (!global_Set.Instance.NoFirstOpenZhangOutOrderDetail)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "票号,录入日期,单据号,联系电话");

            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            // The column strings go to the base properties before base initialization and are read
            // back afterwards, so the statics hold whatever the base ends with.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(navigationData);
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            this.SetListViewRowHeight();

            global_Set.Instance.NoFirstOpenZhangOutOrderDetail = true;
            IsShowMenu = true;
            queryParameter = null;
            页号 = 1;
            // Only an exact InitParameter instance is accepted; any other data leaves
            // queryParameter null and the list empty.
            if (navigationData != null && navigationData.GetType() == typeof(InitParameter))
            {
                queryParameter = (InitParameter)navigationData;
                RefreshPiao_Command.Execute(true);
            }

            // Every column dialog sends the same message, so the sender's parentWindowType filters
            // out selections made for other pages.
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                if (sender.parentWindowType != this.GetType())
                    return;
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                this.SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                // The list is scrolled to the top and reloaded from page 1, because the existing
                // rows were built for the old column set.
                MessagingCenter.Send(this, "ScrollTop");
                RefreshPiao_Command.Execute(false);
            });

            // Sends "InitEvent" about two seconds after initialization, from a background task,
            // not the UI thread.
            new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();



        }

        public ICommand RefreshPiaoHeJi_Command => new Command<object>((info) =>
        {
            RefreshPiaoHeJiAsync(info);
        });
        void RefreshPiaoHeJiAsync(object obj)
        {
            if (queryParameter == null)
                return;
            var state = queryParameter.票状态;
            var result = Biz_所有业务.libOut_订单.Query_销售订单汇总明细_合计(
                queryParameter.开始日期,
                queryParameter.结束日期,
                queryParameter.仓库ID,
                state, queryParameter.商品ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }

            // The "0.##" format keeps at most two decimals and drops trailing zeros: 12.50 shows
            // as "12.5", 3.456 as "3.46", 7 as "7".
            var info总数量 = $"总数量：" + result.Result_Data.总数量.ToString("0.##");
            var info记录数 = $"记录数：" + result.Result_Data.记录数.ToString("0.##");
            var info订单金额 = $"订单金额：" + result.Result_Data.订单金额.ToString("0.##");

            ActionSheet(TitleView,
                    "合计信息",
                    new Acr.UserDialogs.ActionSheetOption(info总数量),
                    new Acr.UserDialogs.ActionSheetOption(info记录数),
                    new Acr.UserDialogs.ActionSheetOption(info订单金额));


        }

        /// <summary>
        /// Builds the page menu with two options, one showing totals and one opening the column
        /// dialog.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "",
                new Acr.UserDialogs.ActionSheetOption("合计信息", () =>
                {
                    this.RefreshPiaoHeJi_Command.Execute(null);
                }),
                new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
                {
                    this.OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                }));
        }

        /// <summary>
        /// Unsubscribing here stops a closed page from still reacting to column selections and
        /// reloading.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
    }
}
