/*
 * Code-behind for a Xamarin.Forms page that lists query results bound to a
 * QueryZhangOutMingXiViewModel and hosts a search panel that can be expanded or collapsed. On
 * appearing it sets a one-day date range, wires the date pickers and a message subscription that
 * toggles the panel, and attaches the picker handler after a delay; on disappearing it removes the
 * subscription. Date changes and the search button run RefreshPiao_Command with false, while
 * reaching the last row runs it with true.
 */
using Business;
using Frame;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("D销售面板_查询\\QueryZhangOutMingXiView.xaml")]
	public partial class QueryZhangOutMingXiView : BaseContentPage
	{
		/// <summary>
		/// True while SearchLayout sits in row 1 spanning two rows, false when it is back in row 2
		/// spanning one.
		/// </summary>
		public bool isShow;
		public QueryZhangOutMingXiView ()
		{
			InitializeComponent ();
		}

        void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            //让行恢复原样
            ZhangOutListView.SelectedItem = null;
        }

        protected override void OnAppearing()
		{
            // BindingContext must be a QueryZhangOutMingXiViewModel, or this cast and the next one
            // throw.
            ViewModelBase vm = (ViewModelBase)BindingContext;
            vm.TitleView = TopTitleBtnView;

            QueryZhangOutMingXiViewModel zhaopiaoViewModel = (QueryZhangOutMingXiViewModel)BindingContext;
            // The range runs from yesterday at midnight to today at midnight.
            zhaopiaoViewModel.开始日期 = DateTime.Now.Date.AddDays(-1);
            zhaopiaoViewModel.结束日期 = DateTime.Now.Date;

            // Removing each handler before adding it keeps it from being attached twice when the
            // page appears again.
            dp_开始日期.DateSelected -= DatePicker_DateSelected;
            dp_开始日期.DateSelected += DatePicker_DateSelected;
            dp_结束日期.DateSelected -= DatePicker_DateSelected;
            dp_结束日期.DateSelected += DatePicker_DateSelected;

            // Paired with the Unsubscribe in OnDisappearing, so a page that is not showing does
            // not react to the message.
            MessagingCenter.Subscribe<QueryZhangOutMingXiViewModel>(this, "OpenOrCloseLayoutZhangOut", (sender) =>
            {
                OpenOrCloseSearch_Click(null, null);
            });

            // The handler is attached after 500 ms on a background task, so index changes raised
            // before then do not run Switch时间单位_Command.
            new Task(() =>
            {
                Thread.Sleep(500);//滞后500毫秒
                Picker_时间单位.SelectedIndexChanged -= new EventHandler(Picker_时间单位_SelectedIndexChanged);
                Picker_时间单位.SelectedIndexChanged += new EventHandler(Picker_时间单位_SelectedIndexChanged);
            }).Start();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<QueryZhangOutMingXiViewModel>(this, "OpenOrCloseLayoutZhangOut");
            base.OnDisappearing();
        }

        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            //底部添加内容
            QueryZhangOutMingXiViewModel vm = (QueryZhangOutMingXiViewModel)BindingContext;
            // Last() compares the appearing item with the final loaded item, and passing true asks
            // the command to load more.
            if (vm.zhangOutQueries != null && vm.zhangOutQueries.Last() == e.Item)
            {
                vm.RefreshPiao_Command.Execute(true);
            }
        }

        void CloseSearchLayout(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            this.isShow = false;
        }

        void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if (this.isShow)
            {
                Grid.SetRow(SearchLayout, 2);
                Grid.SetRowSpan(SearchLayout, 1);
                this.isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 1);
                Grid.SetRowSpan(SearchLayout, 2);
                this.isShow = true;
            }
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }
        void Button_Clicked(object sender, EventArgs e)
        {
            QueryZhangOutMingXiViewModel viewModel = (QueryZhangOutMingXiViewModel)BindingContext;
            viewModel.RefreshPiao_Command.Execute(false);
            CloseSearchLayout(null, null);
        }

        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            QueryZhangOutMingXiViewModel viewModel = (QueryZhangOutMingXiViewModel)BindingContext;
            viewModel.RefreshPiao_Command.Execute(false);
        }

        void Picker_时间单位选择(object sender, EventArgs e)
        {
            Picker_时间单位.Focus();
        }

        void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            QueryZhangOutMingXiViewModel viewModel = (QueryZhangOutMingXiViewModel)BindingContext;
            viewModel.Switch时间单位_Command.Execute(false);
        }
    }
}
