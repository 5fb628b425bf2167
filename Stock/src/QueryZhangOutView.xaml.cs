/*
 * Code-behind for a query page driven by QueryZhangOutViewModel. On first appearance it seeds a
 * one-day date range and wires the list, date pickers, time-unit picker and a messaging
 * subscription to the view model's commands. A search panel is shown or hidden by moving it
 * between grid rows, with isShow holding its current state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QueryZhangOutView : BaseContentPage
	{
		bool isShow = false;
		public QueryZhangOutView()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			// A start date of 1900-01-01 marks the first appearance; later appearances return
			// here, so handlers are not subscribed a second time.
			if (((QueryZhangOutViewModel)BindingContext).开始日期 != new DateTime(1900, 01, 1))
			{
				return;
			}
			((QueryZhangOutViewModel)BindingContext).TitleView = TopTitleBtnView;
			((QueryZhangOutViewModel)BindingContext).开始日期 = System.DateTime.Now.Date.AddDays(-1);
			((QueryZhangOutViewModel)BindingContext).结束日期 = System.DateTime.Now.Date;


			((QueryZhangOutViewModel)BindingContext).TitleView = TopTitleBtnView;

			this.ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
			this.dp_开始日期.DateSelected += DatePicker_DateSelected;
			this.dp_结束日期.DateSelected += DatePicker_DateSelected;
			MessagingCenter.Subscribe<QueryZhangOutViewModel>(this, "OpenOrCloseLayoutZhangOut", sender =>
			{
				OpenOrCloseSearch_Click(null, null);
			});
			// The time-unit handler is attached only after a 500 ms delay, so index changes made
			// before then do not run Switch时间单位_Command.
			new Task(() =>
			{
				System.Threading.Thread.Sleep(500);
				this.Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
			}).Start();
		}

		private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var viewModel = (QueryZhangOutViewModel)BindingContext;
			if (viewModel.zhangOutQueries == null)
			{
				return;
			}
			// Reaching the last loaded item runs the refresh command with true, unlike the search
			// button and date pickers, which pass false.
			if (viewModel.zhangOutQueries.Last() == e.Item)
			{
				viewModel.RefreshPiao_Command.Execute(true);
			}
		}

		void CloseSearchLayout(object sender, EventArgs e)
		{
			Grid.SetRow(SearchLayout, 2);
			Grid.SetRowSpan(SearchLayout, 1);
			isShow = false;
		}

		void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
			{
				return;
			}
			((QueryZhangOutViewModel)BindingContext).QueryDetial_Command.Execute(e.SelectedItem);

			// Clearing the selection lets the same row be chosen again; the null selection this
			// raises is ignored by the check above.
			ZhangOutListView.SelectedItem = null;
		}

		void OpenOrCloseSearch_Click(object sender, EventArgs e)
		{
			// Open means the panel spans rows 1 and 2; closing puts it back in row 2 with a span
			// of 1, as CloseSearchLayout does.
			if (isShow)
			{
				Grid.SetRow(SearchLayout, 2);
				Grid.SetRowSpan(SearchLayout, 1);
				isShow = false;
				return;
			}
			Grid.SetRow(SearchLayout, 1);
			Grid.SetRowSpan(SearchLayout, 2);
			isShow = true;
		}

		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{

		}

		void Button_Clicked(object sender, EventArgs e)
		{
			var viewModel = (QueryZhangOutViewModel)BindingContext;

			viewModel.RefreshPiao_Command.Execute(false);
			CloseSearchLayout(null, null);
		}

		void Picker_仓库选择Tapped(object sender, EventArgs e)
		{
			this.Picker_仓库选择.Focus();
		}

		void Picker_销售方式选择Tapped(object sender, EventArgs e)
		{
			this.Picker_销售方式选择.Focus();
		}

		void Picker_票状态选择Tapped(object sender, EventArgs e)
		{
			this.Picker_票状态选择.Focus();
		}

		void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
		{
			var viewModel = (QueryZhangOutViewModel)BindingContext;

			viewModel.RefreshPiao_Command.Execute(false);
		}

		void Picker_时间单位选择(object sender, EventArgs e)
		{
			this.Picker_时间单位.Focus();
		}

		void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
		{
			((QueryZhangOutViewModel)BindingContext).Switch时间单位_Command.Execute(false);
		}
	}
}
