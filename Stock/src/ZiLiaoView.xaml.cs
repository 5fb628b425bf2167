/*
 * A page that, each time it appears, hides each menu button for which the matching right check on
 * Business.Biz_所有业务.sys_操作员 returns false. Button clicks arrive as a message string, which is
 * stored as the page title and then matched to a view model type that
 * Frame.Service_界面跳转.ShowWindows opens. A string with no matching case shows an alert instead.
 */
#pragma warning disable 1591

namespace Stock
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ZiLiaoView : global::Xamarin.Forms.ContentPage
	{

		public ZiLiaoView()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Buttons are only ever hidden here and never set visible again, so a hidden button
			// stays hidden on this page instance even on later appearances.
			if (!global::Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_商品资料())
			{
				btn_商品资料.IsVisible = false;
			}
			if (!global::Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_顾客())
			{
				btn_顾客资料.IsVisible = false;
			}
			if (!global::Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_供应商())
			{
				btn_供应商资料.IsVisible = false;
			}
			if (!global::Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_仓库资料())
			{
				btn_仓库资料.IsVisible = false;
			}
			if (!global::Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_银行设置())
			{
				btn_银行设置.IsVisible = false;
			}
			if (!global::Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_顾客类型())
			{
				btn_顾客类型.IsVisible = false;
			}
			if (!global::Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_员工资料())
			{
				btn_员工资料.IsVisible = false;
			}
			if (!global::Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_经营分类())
			{
				btn_经营分类.IsVisible = false;
			}
		}

		/// <summary>
		/// The caller cannot await this async void handler. The msg must match a case label
		/// exactly, and each case passes that same string as the last argument to ShowWindows.
		/// </summary>
		private async void MyImageButton_click(string msg)
		{
			// This runs before the switch, so an unmatched msg still changes PageTitle before the
			// alert shows.
			global::Frame.global_Set.Instance.PageTitle = msg;
			switch (msg)
			{
				case "商品资料":
					await Frame.Service_界面跳转.ShowWindows(typeof(GoodsManagerViewModel), null, false, "商品资料");
					break;
				case "顾客资料":
					// Only this case writes a log entry before it navigates.
					global::Frame.AppLog.Write("点击顾客资料开始计时", false);
					await Frame.Service_界面跳转.ShowWindows(typeof(CustomerViewModel), null, false, "顾客资料");
					break;
				case "顾客类型":
					await Frame.Service_界面跳转.ShowWindows(typeof(CustomerTypeViewModel), null, false, "顾客类型");
					break;
				case "供应商资料":
					await Frame.Service_界面跳转.ShowWindows(typeof(SupplierViewModel), null, false, "供应商资料");
					break;
				case "仓库资料":
					await Frame.Service_界面跳转.ShowWindows(typeof(LibManagerViewModel), null, false, "仓库资料");
					break;
				case "银行设置":
					await Frame.Service_界面跳转.ShowWindows(typeof(BankManagerViewModel), null, false, "银行设置");
					break;
				case "员工资料":
					await Frame.Service_界面跳转.ShowWindows(typeof(EmployeeManagerViewModel), null, false, "员工资料");
					break;
				case "经营分类":
					await Frame.Service_界面跳转.ShowWindows(typeof(JingYingFenLeiViewModel), null, false, "经营分类");
					break;
				default:
					await base.DisplayAlert("暂未实现该功能：" + msg, "提示", "确认");
					break;
			}
		}
	}
}

#pragma warning restore 1591
