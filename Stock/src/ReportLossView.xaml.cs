/*
 * Code-behind for a page with two lists, shown one at a time and switched by the Btn_草稿单 and
 * Btn_审核单 buttons. isCaogao tracks which list is showing. Switching swaps the button styles, flips
 * the layout visibility and runs the matching refresh command with false. Scroll and date handlers
 * are attached only when the ReportLossViewModel sends "InitEvent". From then on, reaching the
 * last item runs that list's refresh with true. Every handler casts BindingContext to
 * ReportLossViewModel, so the page needs that view model bound.
 */
using Business;
using Frame;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportLossView : BaseContentPage
	{
		/// <summary>
		/// 是否为草稿单
		/// </summary>
		bool isCaogao = true;
		/// <summary>
		/// 报损单页面
		/// </summary>
		public ReportLossView ()
		{
			InitializeComponent ();
			HeightRequest = App.ScreenHeight - 60;
			// These starting styles match the initial isCaogao value of true, so the 草稿单 button
			// starts selected.
			Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
			Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
			//添加监听
			//重置一个事件的监听
			MessagingCenter.Unsubscribe<ReportLossViewModel>(this, "InitEvent");
			//重置一次草稿单的监听
			MessagingCenter.Unsubscribe<ReportLossViewModel>(this, "NewScrollTop");
			//重置一次审核单的监听
			MessagingCenter.Unsubscribe<ReportLossViewModel>(this, "OldScrollTop");
			//添加响应事件
			MessagingCenter.Subscribe<ReportLossViewModel>(this, "InitEvent", (sender) => {
				// Handler attachment runs on the main thread because these are UI control events
				// and the message can arrive from another thread.
				MainThread.BeginInvokeOnMainThread(() => {
					//添加滚动事件
					listViewNew.ItemAppearing += listViewTest_ItemAppearing;
					listViewOld.ItemAppearing += listViewOld_ItemAppearing;
					dp_审核日期.DateSelected += DatePicker_DateSelected;
				});
			});
			MessagingCenter.Subscribe<ReportLossViewModel>(this, "NewScrollTop", (sender) => { });
			MessagingCenter.Subscribe<ReportLossViewModel>(this, "OldScrollTop", (sender) => { });
		}
		/// <summary>
		/// The title view is handed to the view model each time the page appears.
		/// </summary>
		protected override void OnAppearing()
		{
			((ReportLossViewModel)BindingContext).TitleView = TopTitleBtnView;
		}
		/// <summary>
		/// Changing the 审核日期 date refreshes the 审核单 list with false, the same call used when
		/// switching to that tab.
		/// </summary>
		private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
		{
			var Model_Base = ((ReportLossViewModel)BindingContext);
			//日期改变后刷新审核单
			Model_Base.RefreshPiaoOld_Command.Execute(false);
		}
		/// <summary>
		/// 单击按钮：草稿单
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void OnClick_草稿单(object sender, EventArgs args)
		{
			// Clicking the tab that is already active does nothing, so it causes no extra refresh.
			if (isCaogao == false)
			{
				Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
				Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
				layout_草稿单.IsVisible = true;
				layout_审核单.IsVisible = false;
				isCaogao = true;
				var Model_Base = ((ReportLossViewModel)BindingContext);
				Model_Base.RefreshPiaoNew_Command.Execute(false);
			}
		}
		/// <summary>
		/// 单击按钮：审核单
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void OnClick_审核单(object sender, EventArgs args)
		{
			if (isCaogao == true)
			{
				Btn_草稿单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
				Btn_审核单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
				layout_草稿单.IsVisible = false;
				layout_审核单.IsVisible = true;
				isCaogao = false;
				var Model_Base = ((ReportLossViewModel)BindingContext);
				Model_Base.RefreshPiaoOld_Command.Execute(false);
			}
		}
		/*滚动时触发.*/
		void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var Model_Base = ((ReportLossViewModel)BindingContext);
			// The refresh with true runs only when the appearing item is the last element. An
			// empty but non-null collection makes Last() throw InvalidOperationException.
			if (Model_Base.Piaoinfo_News != null && Model_Base.Piaoinfo_News.Last() == e.Item)
			{
				Model_Base.RefreshPiaoNew_Command.Execute(true);
			}
		}
		/*滚动时触发.*/
		void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var Model_Base = ((ReportLossViewModel)BindingContext);
			if (Model_Base.Piaoinfo_Olds != null && Model_Base.Piaoinfo_Olds.Last() == e.Item)
			{
				Model_Base.RefreshPiaoOld_Command.Execute(true);
			}
		}
		/// <summary>
		/// 已有票据选择事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Setting SelectedItem back to null below raises this event again with null. This
			// guard ignores that second call, so EditPiao_Command runs once per tap.
			if (e.SelectedItem == null) { return; }
			((ReportLossViewModel)BindingContext).EditPiao_Command.Execute(e.SelectedItem);
			//设置为null表示这个单条已经失去焦点，相当于清除了点击的效果
			listViewOld.SelectedItem = null;
		}
		/// <summary>
		/// 已有票据选择事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null) { return; }
			((ReportLossViewModel)BindingContext).EditPiao_Command.Execute(e.SelectedItem);
			//设置为null表示这个单条已经失去焦点，相当于清除了点击的效果
			listViewNew.SelectedItem = null;
		}
	}
}
