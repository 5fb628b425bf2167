/*
 * Code-behind for a Xamarin.Forms page that shows query results from a bound view model and
 * forwards user actions to its commands. On first appearance it sets a default date range and
 * hooks the list, the date pickers, the time-unit picker and a messaging subscription. A search
 * panel is shown or hidden by moving it between grid rows, and the isShow flag tracks which layout
 * is active.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QueryPiaoOutView : BaseContentPage
	{
		/// <summary>
		/// True while SearchLayout sits at row 1 spanning two rows, and false while it sits at row
		/// 2 spanning one row.
		/// </summary>
		bool isShow = false;
		public QueryPiaoOutView()
		{
			InitializeComponent();
			MessagingCenter.Unsubscribe<QueryPiaoOutViewModel>(this, "InitEvent");
			MessagingCenter.Unsubscribe<QueryPiaoOutViewModel>(this, "ScrollTop");
			MessagingCenter.Unsubscribe<QueryPiaoOutViewModel>(this, "OpenOrCloseLayoutPiaoOut");
		}
		protected override void OnAppearing()
		{
			// Setup runs only while the start date is 1 Jan 1900. Setting the date below makes
			// later appearances return early, so handlers are not attached twice.
			if (((QueryPiaoOutViewModel)BindingContext).开始日期 != new DateTime(1900, 1, 1))
				return;
			base.OnAppearing();

			((QueryPiaoOutViewModel)BindingContext).开始日期 = DateTime.Now.Date.AddDays(-1);
			((QueryPiaoOutViewModel)BindingContext).结束日期 = DateTime.Now.Date;

			((QueryPiaoOutViewModel)BindingContext).TitleView = TopTitleBtnView;

			myListView.ItemAppearing += ListView_ItemAppearing;
			this.dp_开始日期.DateSelected += DatePicker_DateSelected;
			this.dp_结束日期.DateSelected += DatePicker_DateSelected;
			MessagingCenter.Subscribe<QueryPiaoOutViewModel>(this, "OpenOrCloseLayoutPiaoOut", (sender) => {
				OpenOrCloseSearch_Click(null, null);
			});
			// The time-unit handler is attached after a 500 ms delay on a background task, so
			// index changes within that time do not run Switch时间单位_Command.
			new Task(() =>
			{
				Thread.Sleep(500);
				Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
			}).Start();
		}
		void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
				return;
			((QueryPiaoOutViewModel)BindingContext).QueryDetial_Command.Execute(e.SelectedItem);
			myListView.SelectedItem = null;
		}
		void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var viewModel = ((QueryPiaoOutViewModel)BindingContext);
			// Passing true requests more data only when the final item in PiaoOutQueries scrolls
			// into view.
			if (viewModel.PiaoOutQueries != null && viewModel.PiaoOutQueries.Last() == e.Item)
			{//防止多次执行加载
				viewModel.RefreshPiao_Command.Execute(true);
			}
		}
		private void MenuItem_CustomColumn_Clicked(object sender, EventArgs e)
		{
			((QueryPiaoOutViewModel)BindingContext).RefreshCustomColumn_Command.Execute(null);
		}
		#region SearchLayout
		void CloseSearchLayout(object sender, EventArgs e)
		{
			// Puts the panel in the same collapsed layout as the closing branch of
			// OpenOrCloseSearch_Click.
			Grid.SetRow(this.SearchLayout, 2);
			Grid.SetRowSpan(this.SearchLayout, 1);
			isShow = false;
		}
		void OpenOrCloseSearch_Click(object sender, EventArgs e)
		{
			if (isShow)
			{
				Grid.SetRow(this.SearchLayout, 2);
				Grid.SetRowSpan(this.SearchLayout, 1);
				isShow = false;
			}
			else
			{
				Grid.SetRow(this.SearchLayout, 1);
				Grid.SetRowSpan(this.SearchLayout, 2);
				isShow = true;
			}
		}

		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
		}
		void Button_Clicked(object sender, EventArgs e)
		{
			var viewModel = ((QueryPiaoOutViewModel)BindingContext);
			// Passes false, unlike the scroll handler, and then collapses the search panel.
			viewModel.RefreshPiao_Command.Execute(false);
			CloseSearchLayout(null, null);
		}

		void Picker_仓库选择Tapped(object sender, EventArgs e)
		{
			// Tapping the surrounding area forwards to the picker by focusing it.
			Picker_仓库选择.Focus();
		}
		void Picker_票状态选择Tapped(object sender, EventArgs e)
		{
			Picker_票状态选择.Focus();
		}
		void Picker_销售方式选择Tapped(object sender, EventArgs e)
		{
			Picker_销售方式选择.Focus();
		}
		void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
		{
			var viewModel = ((QueryPiaoOutViewModel)BindingContext);
			// Any date change on either picker reruns the query.
			viewModel.RefreshPiao_Command.Execute(false);
		}
		void Picker_时间单位选择(object sender, EventArgs e)
		{
			Picker_时间单位.Focus();
		}
		void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
		{
			((QueryPiaoOutViewModel)BindingContext).Switch时间单位_Command.Execute(null);
		}
		#endregion
	}
}
