/*
 * Code-behind for a page that queries inbound records and hands most of its work to a
 * QueryZhangInViewModel through its commands. The constructor subscribes to view-model messages:
 * one toggles the search panel, and another attaches the list, date and picker handlers. Scrolling
 * to the last row runs RefreshPiao_Command with true. Search, date and unit changes run a command
 * with false. The search panel opens and closes by moving it between grid rows 1 and 2, and isShow
 * records which row it is in.
 */
using Acr.UserDialogs;
using Business;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using View = Xamarin.Forms.View;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangInView : Frame.BaseContentPage
    {
        public QueryZhangInView()
        {
            InitializeComponent();

            //取消订阅
            MessagingCenter.Unsubscribe<QueryZhangInViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<QueryZhangInViewModel>(this, "ScrollTop");
            MessagingCenter.Unsubscribe<QueryZhangInViewModel>(this, "OpenOrCloseLayoutZhangIn");

            //单据详细界面搜索查询
            MessagingCenter.Subscribe<QueryZhangInViewModel>(this, "OpenOrCloseLayoutZhangIn", (sender) =>
            {
                OpenOrCloseSearch_Click(null, null);
            });
            //滚动的时候加载下一页
            MessagingCenter.Subscribe<QueryZhangInViewModel>(this, "InitEvent", (v) =>
            {
                // Until the view model sends InitEvent, scrolling and date or unit changes trigger
                // no commands. Each InitEvent message attaches the handlers again.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ZhangInListView.ItemAppearing += ListView_ItemAppearing;

                    dp_开始日期.DateSelected += DatePicker_DateSelected;
                    dp_结束日期.DateSelected += DatePicker_DateSelected;
                    Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
                });

            });
            MessagingCenter.Subscribe<QueryZhangInViewModel>(this, "ScrollTop", (sender) => {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var vm = this.BindingContext as QueryZhangInViewModel;
                    if (vm.zhangInQueries != null)
                    {
                        var count = vm.zhangInQueries.Count;
                    }
                });

            });
        }

        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with a null item, and
            // this return ignores that second event.
            if (e.SelectedItem == null) return;

            var viewmodel = this.BindingContext as QueryZhangInViewModel;
            viewmodel.QueryDetial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again to reopen its details.
            ZhangInListView.SelectedItem = null;
        }

        void ListView_ItemAppearing(System.Object sender, ItemVisibilityEventArgs e)
        {
            var viewmodel = this.BindingContext as QueryZhangInViewModel;
            // The rows are compared by reference. Only the appearance of the final row asks the
            // view model to page, passing true.
            if (viewmodel.zhangInQueries != null && viewmodel.zhangInQueries.Last() == e.Item)
            {
                viewmodel.RefreshPiao_Command.Execute(true);
            }
        }

        protected override void OnAppearing()
        {
            Frame.ViewModelBase viewmodel = this.BindingContext as QueryZhangInViewModel;
            // Gives the page's title button view to the view model, which exposes it as its
            // TitleView.
            viewmodel.TitleView = TopTitleBtnView;
        }

        void CloseSearchLayout(object sender, EventArgs e)
        {
            // Row 2 is the closed position. Resetting isShow keeps the next toggle in step with
            // the layout.
            Grid.SetRow(SearchLayout, 2);
            isShow = false;
        }

        bool isShow = false;
        void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if (isShow)//已经打开，则进行关闭操作
            {
                Grid.SetRow(SearchLayout, 2);
                isShow = false;
            }
            else//已经关闭，则打开
            {
                Grid.SetRow(SearchLayout, 1);
                isShow = true;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            var viewmodel = this.BindingContext as QueryZhangInViewModel;
            // Passing false runs a fresh query from the search fields, not a next-page load. The
            // panel closes afterward.
            viewmodel.RefreshPiao_Command.Execute(false);
            CloseSearchLayout(null, null);

        }

        private void Picker_票状态Tapped(object sender, EventArgs e)
        {
            // Tapping the label area focuses the picker, which opens its selection list.
            Picker_票状态.Focus();
        }

        private void Picker_仓库Tapped(object sender, EventArgs e)
        {
            Picker_仓库.Focus();
        }

        private void Picker_入库方式Tapped(object sender, EventArgs e)
        {
            Picker_入库方式.Focus();
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var viewmodel = this.BindingContext as QueryZhangInViewModel;
            // Either date picker reruns the query as a fresh search.
            viewmodel.RefreshPiao_Command.Execute(false);
        }

        private void Picker_时间单位选择(object sender, EventArgs e)
        {
            Picker_时间单位.Focus();
        }

        /// <summary>
        /// 切换时间单位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            var viewmodel = this.BindingContext as QueryZhangInViewModel;
            // Changing the time unit runs the view model's switch command with false.
            viewmodel.Switch时间单位_Command.Execute(false);
        }
    }
}
