/*
 * Pages through sold-goods detail rows for one product and warehouse over a date range, loading
 * them into an observable collection for a list view. InitializeAsync works out which columns to
 * show, stores the query parameters passed in by navigation and starts the first load.
 * RefreshPiaoAsync either appends the next page or clears and reloads from page 1, using 页号 as the
 * shared page cursor. A MessagingCenter subscription applies column choices made in the column
 * dialog, and OnEvent_关闭页 removes that subscription when the page closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Frame;
using System.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Business;
using Xamarin.Essentials;

namespace Stock
{
    public class QueryPiao_ZhangOutDetialViewModel : ListViewModelBase
    {


        /// <summary>
        /// Each read of this property builds a new Command; the bool argument becomes is追加, so true
        /// appends the next page and false reloads from page 1.
        /// </summary>
        public ICommand RefreshPiao_Command
        {
            get
            {
                return new Command<bool>(async (obj) =>
                    {
                        await RefreshPiaoAsync(obj);
                    });
            }
        }


        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command<object>(async (info) =>
                    {
                        // Reloads the saved column list, keyed by this type's full name and
                        // falling back to AllColumnNames, before the dialog opens.
                        SelectedColumnNames = Frame.Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

                        await Service_界面跳转.ShowdgvDialog(this.TitleView, new Frame.SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));




                    });
            }
        }



        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";

        ObservableCollection<Business.ZhangOutQueryHuiZong_MingXi> _zhangOutQuery_PiaoOuts;
        public ObservableCollection<Business.ZhangOutQueryHuiZong_MingXi> zhangOutQuery_PiaoOuts
        {
            get
            {
                return _zhangOutQuery_PiaoOuts;
            }

            set
            {
                _zhangOutQuery_PiaoOuts = value;

                OnPropertyChanged("zhangOutQuery_PiaoOuts");
            }
        }



        /// <summary>
        /// Page number of the next page to fetch; RefreshPiaoAsync advances it only after a page
        /// returns rows.
        /// </summary>
        int _页号;
        public int 页号
        {
            get
            {
                return _页号;
            }

            set
            {
                _页号 = value;

                OnPropertyChanged("页号");
            }
        }


        QueryPiao_ZhangOutDetialViewModel.InitParameter _queryParameter;
        public QueryPiao_ZhangOutDetialViewModel.InitParameter queryParameter
        {
            get
            {
                return _queryParameter;
            }

            set
            {
                _queryParameter = value;

                OnPropertyChanged("queryParameter");
            }
        }

        /// <summary>
        /// Filter values passed as navigationData; InitializeAsync only loads data when the object
        /// is exactly this type.
        /// </summary>
        public class InitParameter
        {

            public DateTime 开始日期;
            public DateTime 结束日期;
            public int 商品ID;
            public int 仓库ID;
            public PiaoOut_ZhuangTai 票状态;
            public PiaoOut_XiaoShouFangShi 销售方式;
        }

        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Frame.Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));

            AllColumnNames = "票号,时间,数量,单位,售价,销售额,利润,成本金额,仓库名称";
            if (!global_Set.Instance.NoFirstOpenZhangOutDetail)
            {
                Frame.Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "票号,时间,数量,单位,售价,销售额");

            }

            SelectedColumnNames = Frame.Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);


            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;

            // When the operator fails isHaveRight_业务_进价利润查看权, the cost and profit column names are
            // removed from both the full and the selected lists.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
            {
                BaseAllColumnNames = BaseAllColumnNames.Replace("成本金额", "");
                BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("成本金额", "");

                BaseAllColumnNames = BaseAllColumnNames.Replace("利润", "");
                BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("利润", "");
            }






            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;




            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenZhangOutDetail = true;



            IsShowMenu = true;

            queryParameter = null;
            页号 = 1;
            if (navigationData != null && navigationData.GetType() == typeof(QueryPiao_ZhangOutDetialViewModel.InitParameter))
            {
                queryParameter = (QueryPiao_ZhangOutDetialViewModel.InitParameter)navigationData;
                // Starts the first page load without waiting for it to finish.
                RefreshPiaoAsync(true);
            }

            MessagingCenter.Subscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // Column dialogs are shared by several pages, so only messages whose
                // parentWindowType matches this type are applied.
                if (sender.parentWindowType != this.GetType())
                {
                    return;

                }
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;

                SetListViewRowHeight();
                Frame.Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);

                // Passing false clears the list and reloads from page 1 with the new columns.
                RefreshPiao_Command.Execute(false);

            });


            // After a two-second delay on a background task, "InitEvent" is sent with this view
            // model as the sender.
            new System.Threading.Tasks.Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send<QueryPiao_ZhangOutDetialViewModel>(this, "InitEvent");

            }).Start();



        }

        async Task RefreshPiaoAsync(bool is追加)
        {
            

            if (queryParameter == null)
            {
                return;
            }

            if (!is追加)
            {
               
                zhangOutQuery_PiaoOuts = null;
                页号 = 1;
            }


            // If the first page came back shorter than 页长, there is nothing more to fetch; with 页长
            // 20 and 15 rows returned, 页号 is 2 and the call stops here.
            if (页号 == 2 && zhangOutQuery_PiaoOuts != null && zhangOutQuery_PiaoOuts.Count < global_Set.Instance.页长)
            {
                return;
            }

            BizResult<IList<ZhangOutQueryHuiZong_MingXi>> Result = Biz_所有业务.libOut_查询.Query_销售商品(queryParameter.开始日期, queryParameter.结束日期, queryParameter.商品ID, queryParameter.仓库ID, 页号, global_Set.Instance.页长, queryParameter.票状态, queryParameter.销售方式);



            // Any error message is shown as a toast, and the list and page number are left
            // unchanged.
            if (!string.IsNullOrEmpty(Result.ErrorMessage))
            {
              
                Toast(Result.ErrorMessage);
                return;
            }

            if (zhangOutQuery_PiaoOuts == null)
            {
                zhangOutQuery_PiaoOuts = new ObservableCollection<ZhangOutQueryHuiZong_MingXi>();
            }

            if (Result.Result_Data != null && Result.Result_Data.Count != 0)
            {

                // Rows are added to the existing collection, and 页号 advances only when rows came
                // back, so an empty page does not move the cursor.
                ToolHepler.AddRange(zhangOutQuery_PiaoOuts, Result.Result_Data);

                页号++;
            }





        }



        public override bool OnEvent_关闭页()
        {

            // Removes the column-selection handler so this view model no longer receives those
            // messages after the page closes.
            MessagingCenter.Unsubscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn");


            return base.OnEvent_关闭页();
        }


    }
}
