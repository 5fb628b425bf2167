/*
 * Code-behind for a Xamarin.Forms page that queries "PiaoOut" order records through a
 * QueryPiaoOutOrderViewModel bound as its context. OnAppearing runs its setup once: it fills a
 * default date range, wires list, date and picker events, and subscribes to a message. The view
 * model's commands do the querying and navigation, while the page handles scrolling to load more
 * and moving the search panel between two grid positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutOrderView : BaseContentPage
    {
        public QueryPiaoOutOrderView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True while SearchLayout sits at row 1 spanning two rows (expanded), false at row 2
        /// spanning one; only OpenOrCloseSearch_Click and CloseSearchLayout change it.
        /// </summary>
        bool isShow;


        /// <summary>
        /// 页面显示时要进行的操作
        /// </summary>
        protected override void OnAppearing()
        {
            // A start date of 1 January 1900 marks an uninitialized page; once it is set below,
            // later appearances return here, so handlers and the subscription are not added twice.
            if (((QueryPiaoOutOrderViewModel)BindingContext).开始日期 != new DateTime(1900, 1, 1)) return;

            ((QueryPiaoOutOrderViewModel)BindingContext).TitleView = this.TopTitleBtnView;

            ((QueryPiaoOutOrderViewModel)BindingContext).开始日期 = DateTime.Now.Date.AddDays(-1);
            ((QueryPiaoOutOrderViewModel)BindingContext).结束日期 = DateTime.Now.Date;
            ((QueryPiaoOutOrderViewModel)BindingContext).TitleView = this.TopTitleBtnView;

            myListView.ItemAppearing += this.ListView_ItemAppearing;
            dp_开始日期.DateSelected += DatePicker_DateSelected;
            // Each date change reruns the query with false, the same argument the search button
            // uses.
            dp_结束日期.DateSelected += DatePicker_DateSelected;
            
            // The view model can toggle the search panel through this message without a reference
            // to the page; the handler ignores its null arguments.
            MessagingCenter.Subscribe<QueryPiaoOutOrderViewModel>(this, "OpenOrCloseLayoutPiaoOutOrder", (sender) =>
            {
                OpenOrCloseSearch_Click(null, null);
            });
            
            // The time-unit handler is attached only after a 500 ms wait on a background task, so
            // index changes in that first half second do not run Switch时间单位_Command.
            new System.Threading.Tasks.Task(() => {
                System.Threading.Thread.Sleep(500);
                Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
            }).Start();
        }

        //点击时跳转到详情
        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, which this
            // check ignores.
            if (e.SelectedItem == null)
                return;
            ((QueryPiaoOutOrderViewModel)BindingContext).QueryDetial_Command.Execute(e.SelectedItem);
            myListView.SelectedItem = null;
        }



        //上拉加载
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (QueryPiaoOutOrderViewModel)BindingContext;
            // Reaching the last loaded item triggers the refresh with true to load more, unlike
            // the false used by the search paths.
            if (viewModel.PiaoOutQueries != null && viewModel.PiaoOutQueries.Last() == e.Item)
            {
                ((QueryPiaoOutOrderViewModel)BindingContext).RefreshPiao_Command.Execute(true);
            }
        }

        /// <summary>
        /// 列的点击事件
        /// </summary>
        private void MenuItem_CustomColumn_Clicked(object sender, EventArgs e)
        {
            ((QueryPiaoOutOrderViewModel)BindingContext).RefreshCustomColumn_Command.Execute(null);
        }

        private void OpenOrCloseSearch_Click(object sender, System.EventArgs e)
        {
            if (isShow == true)
            {
                Grid.SetRow(SearchLayout, 2);
                Grid.SetRowSpan(SearchLayout, 1);
                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 1);
                Grid.SetRowSpan(SearchLayout, 2);
                isShow = true;
            }
        }

        private void CloseSearchLayout(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Reruns the query, then collapses the search panel whatever its state.
        /// </summary>
        private void Button_Clicked(object sender, System.EventArgs e)
        {
            ((QueryPiaoOutOrderViewModel)BindingContext).RefreshPiao_Command.Execute(false);

            CloseSearchLayout(null, null);
        }


        //仓库
        private void Picker_仓库选择Tapped(object sender, System.EventArgs e)
        {
            // Tapping the row focuses the picker so its selection list opens.
            Picker_仓库选择.Focus();
        }

        //票状态
        private void Picker_票状态选择Tapped(object sender, System.EventArgs e)
        {
            Picker_票状态选择.Focus();
        }

        //时间单位
        private void Picker_时间单位选择(object sender, System.EventArgs e)
        {
            Picker_时间单位.Focus();
        }

        private void Picker_时间单位_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ((QueryPiaoOutOrderViewModel)BindingContext).Switch时间单位_Command.Execute(false);
        }

        //日期
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var viewModel = (QueryPiaoOutOrderViewModel)BindingContext;
            
            viewModel.RefreshPiao_Command.Execute(false);
        }
        

    }
}
