/*
 * Code-behind for a customer list page that forwards user actions to the view model held in
 * BindingContext. A search panel is shown or hidden by moving it between grid rows 0 and 1, with
 * isShow tracking which row it is in, and a "SearchCond" message from the view model toggles it as
 * well. The scroll handler is attached only after the view model sends "InitEvent", and from then
 * on it asks for more customers whenever the last row appears.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
	public partial class YuShou_GukeManagerView : Frame.BaseContentPage
	{
		/// <summary>
		/// True while SearchLayout is in grid row 0; only CloseSearchLayout and
		/// OpenOrCloseSearch_Click change it.
		/// </summary>
		bool isShow;
		public YuShou_GukeManagerView()
		{
			InitializeComponent();
			HeightRequest = App.ScreenHeight - 60;

			//第一次Page创建，会开始加载数据，此时可能会触发Append操作，将第1条数据变成第2条，造成报错
			//此处暂先Remove再Add，以保证不触发Append操作
			MessagingCenter.Unsubscribe<YuShou_GukeManagerViewModel>(this, "InitEvent");
			MessagingCenter.Subscribe<YuShou_GukeManagerViewModel>(this, "SearchCond", async (sender) =>
			{
				OpenOrCloseSearch_Click(null,null);
			});
			MessagingCenter.Subscribe<YuShou_GukeManagerViewModel>(this, "InitEvent", (sender) =>
			{
				MainThread.BeginInvokeOnMainThread(() =>
				{
					myListView.ItemAppearing += ListView_ItemAppearing;
				});
			});
		}

		protected override void OnAppearing()
		{
			var vm = (YuShou_GukeManagerViewModel)this.BindingContext;
			// The cast throws unless BindingContext is already set to this view model type by the
			// time the page appears.
			vm.TitleView = TopTitleBtnView;
		}

		private void btn_查询_Clicked(object sender, EventArgs e)
		{
			var vm = (YuShou_GukeManagerViewModel)this.BindingContext;
			// Passes false, whereas the scroll handler passes true when the last row appears.
			vm.RefreshCustomer_Command.Execute(false);
			CloseSearchLayout(null, null);
		}

		private void myListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
				return;

			((YuShou_GukeManagerViewModel)this.BindingContext).SelectCustomer_Command.Execute(e.SelectedItem);
			// Clearing the selection lets the same row be tapped again, because ItemSelected fires
			// only when the selection changes.
			myListView.SelectedItem = null;
		}

		void CloseSearchLayout(object sender, EventArgs e)
		{
			Grid.SetRow(SearchLayout, 1);
			isShow = false;
		}

		void OpenOrCloseSearch_Click(object sender, EventArgs e)
		{
			if (isShow == true)
			{
				Grid.SetRow(SearchLayout, 1);
				isShow = false;
			}
			else
			{
				Grid.SetRow(SearchLayout, 0);
				isShow = true;
			}
		}

		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{

		}

		void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var vm = (YuShou_GukeManagerViewModel)this.BindingContext;
			// The last item is matched by reference against the row that just appeared, so only
			// that final row triggers the call with true.
			if (vm.customers != null
				&& vm.customers.Last() == e.Item)
			{
				vm.RefreshCustomer_Command.Execute(true);
			}
		}

		void Image_运算符_Tapped(object sender, EventArgs e)
		{
			Picker_运算符.Focus();
		}
	}
}
