/*
 * Drives a search page bound to a QueryPiaoInViewModel, passing user actions to that view model's
 * commands. On the first appearance it sets a default date range and attaches the list,
 * date-picker and time-unit handlers; it also subscribes to a message that toggles the search
 * panel. Changing a date or pressing the button runs RefreshPiao_Command with false, and reaching
 * the last list item runs it with true. The search panel is shown or hidden by moving it between
 * grid rows, and isShow records which placement is current.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
	public partial class QueryPiaoInView : BaseContentPage
	{
		/// <summary>
		/// True while SearchLayout sits at row 1 spanning 2 rows, false while it sits at row 2
		/// spanning 1; the toggle branches on this flag, so it must change together with the grid
		/// placement.
		/// </summary>
		bool isShow = false;
		public QueryPiaoInView()
		{
			InitializeComponent();

		}

		protected override void OnAppearing()
		{
			// The cast throws if BindingContext is not a QueryPiaoInViewModel when the page
			// appears.
			var m_viewModel = (QueryPiaoInViewModel)BindingContext;
			//开始日期已不是1900年1月1日时，该页已初始化
			if (m_viewModel.开始日期 != new DateTime(1900, 1, 1))
			{
				return;
			}
			m_viewModel.TitleView = TopTitleBtnView;
			// Setting the start date here makes the guard above return on later appearances, so
			// the handlers and subscription below are attached only once. For example, if the page
			// opens on the 10th, the range runs from the 9th to the 10th, both at midnight.
			m_viewModel.开始日期 = DateTime.Now.Date.AddDays(-1);
			m_viewModel.结束日期 = DateTime.Now.Date;

			
           
		   m_viewModel.TitleView = TopTitleBtnView;
			myListView.ItemAppearing += ListView_ItemAppearing;
            dp_开始日期.DateSelected += DatePicker_DateSelected;
            dp_结束日期.DateSelected += DatePicker_DateSelected;
            
            Xamarin.Forms.MessagingCenter.Subscribe<QueryPiaoInViewModel>(this, "OpenOrCloseLayoutPiaoIn", (sender) =>
           {
               OpenOrCloseSearch_Click(null, null);
           });
            Task task = new Task(() =>
            {
				System.Threading.Thread.Sleep(500);

				//防止初始赋值触发更新items
				Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
            }
		           );
            task.Start();

		}

		private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
				return;
			var theViewModel = (this.BindingContext as QueryPiaoInViewModel);
			theViewModel.OpenWindows_Detial_Command.Execute(e.SelectedItem);
			//iOS还需要至空，否则当前一个列就不可再响应点击操作
			myListView.SelectedItem = null;
		}

		private void ListView_ItemAppearing(object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
		{
			//防止重复强制刷新
			var theBindingContext = (Stock.QueryPiaoInViewModel)BindingContext;
			// Only the final item of the current collection triggers the refresh, and a null
			// collection is skipped.
			if ((theBindingContext.piaoInQueries != null) && (theBindingContext.piaoInQueries.Last() == e.Item))
			{
				theBindingContext.RefreshPiao_Command.Execute(true);
			}
		}

		private void CloseSearchLayout(object sender, EventArgs e)
		{

			// Matches the closed placement in OpenOrCloseSearch_Click, so a later toggle opens the
			// panel again.
			Grid.SetRow(SearchLayout, 2);
			Grid.SetRowSpan(SearchLayout, 1);

			isShow = false;
		}

		private void OpenOrCloseSearch_Click(object sender, EventArgs e)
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

		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
		}

		private void Button_Clicked(object sender, EventArgs e)
		{
			var m_viewModel = (QueryPiaoInViewModel)BindingContext;
			// Passing false here matches the date-change handler, while the end-of-list refresh
			// passes true.
			m_viewModel.RefreshPiao_Command.Execute(false);


			//收缩查询面板
			CloseSearchLayout(null, null);
		}

		private void Picker_入库方式Tapped(object sender, EventArgs e)
		{
			Picker_入库方式.Focus();
		}

		private void Picker_票状态Tapped(object sender, EventArgs e)
		{
			Picker_票状态.Focus();
		}

		private void Picker_仓库Tapped(object sender, EventArgs e)
		{
			Picker_仓库.Focus();
		}
		private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
		{
			var m_viewModel = (QueryPiaoInViewModel)BindingContext;
			m_viewModel.RefreshPiao_Command.Execute(false);

		}

		private void Picker_时间单位选择(object sender, EventArgs e)
		{
			Picker_时间单位.Focus();
		}
		private void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
		{
			var viewModel = (QueryPiaoInViewModel)BindingContext;

			// Runs every time the selected time unit changes once the handler is attached, passing
			// false.
			viewModel.Switch时间单位_Command.Execute(false);

		}

	}
}
