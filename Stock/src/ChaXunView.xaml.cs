/*
 * Shows a menu of query pages, trimmed to the current operator's rights. On each appearance it
 * hides any button whose right check on Biz_所有业务.sys_操作员 fails, then shows or hides each section's
 * title and content together, depending on whether the content still has a visible child.
 * MyImageButton_click takes a message string, stores it in global_Set.Instance.PageTitle and opens
 * the matching view model through Service_界面跳转.ShowWindows. Three entries first require
 * Biz_缓存资料.libList to be non-empty, and unmatched text shows an alert.
 */
using Business;
using Frame;
using Frame.Contrls;
using Stock;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChaXunView : ContentPage
	{
		public ChaXunView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Buttons are only ever hidden here, never made visible again, so a button hidden on one
		/// appearance stays hidden for the life of this page instance even if the right is later
		/// granted.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_采购入库查询())
			{
				this.btn_采购单查询.IsVisible = (this.btn_采购明细查询.IsVisible = (this.btn_采购商品查询.IsVisible = false));
			}
			if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_销售出库查询())
			{
				this.btn_销售单查询.IsVisible = (this.btn_销售明细查询.IsVisible = (this.btn_销售商品查询.IsVisible = false));
			}
			if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_销售订单查询())
			{
				this.btn_销售订单查询.IsVisible = (this.btn_销售订单明细查询.IsVisible = false);
			}
			if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_序列号管理())
			{
				this.btn_序列号流通查询.IsVisible = false;
			}
			if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_库存查询())
			{
				this.btn_库存查询.IsVisible = false;
			}
			if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_进销存统计())
			{
				this.btn_进销存统计.IsVisible = false;
			}
			if (!Biz_所有业务.sys_操作员.isHaveRight_菜单_销售曲线图())
			{
				this.btn_日销售统计.IsVisible = (this.btn_月销售统计.IsVisible = false);
			}
			// This step must run after the rights checks so that a section whose buttons were all
			// hidden disappears along with its title. Title and content always end up with the
			// same visibility.
			this.stackLayout_采购标题.IsVisible = (this.stackLayout_采购内容.IsVisible = ToolHepler.is有可见子控件(this.stackLayout_采购内容));
			this.stackLayout_销售标题.IsVisible = (this.stackLayout_销售内容.IsVisible = ToolHepler.is有可见子控件(this.stackLayout_销售内容));
			this.stackLayout_库存标题.IsVisible = (this.stackLayout_库存内容.IsVisible = ToolHepler.is有可见子控件(this.stackLayout_库存内容));
			this.stackLayout_统计标题.IsVisible = (this.stackLayout_统计内容.IsVisible = ToolHepler.is有可见子控件(this.stackLayout_统计内容));
		}

		private async void MyImageButton_click(string msg)
		{
			// The title is set before any branch, so it also changes on the early returns and on
			// the alert paths.
			global_Set.Instance.PageTitle = msg;
			string text;
			if ((text = msg) != null)
			{
				if (text == "采购单查询")
				{
					// When libList is null or empty, nothing opens and no message is shown; the
					// same rule applies to 销售单查询 and 库存查询.
					if (Biz_缓存资料.libList == null || Biz_缓存资料.libList.Count < 1)
					{
						return;
					}
					await Service_界面跳转.ShowWindows(typeof(QueryPiaoInViewModel), null, false, "采购单查询");
					return;
				}
				if (text == "采购商品汇总查询")
				{
					await Service_界面跳转.ShowWindows(typeof(QueryZhangInViewModel), null, false, "采购商品汇总查询");
					return;
				}
				if (text == "采购明细查询")
				{
					await Service_界面跳转.ShowWindows(typeof(QueryZhangInMingXiViewModel), null, false, "采购明细查询");
					return;
				}
				if (text == "销售单查询")
				{
					if (Biz_缓存资料.libList == null || Biz_缓存资料.libList.Count < 1)
					{
						return;
					}
					await Service_界面跳转.ShowWindows(typeof(QueryPiaoOutViewModel), null, false, "销售单查询");
					return;
				}
				if (text == "销售商品汇总查询")
				{
					await Service_界面跳转.ShowWindows(typeof(QueryZhangOutViewModel), null, false, "销售商品汇总查询");
					return;
				}
				if (text == "销售明细查询")
				{
					await Service_界面跳转.ShowWindows(typeof(QueryZhangOutMingXiViewModel), null, false, "销售明细查询");
					return;
				}
				if (text == "销售订单查询")
				{
					await Service_界面跳转.ShowWindows(typeof(QueryPiaoOutOrderViewModel), null, false, "销售订单查询");
					return;
				}
				if (text == "销售订单明细查询")
				{
					// The title passed can differ from msg. For example, "销售订单明细查询" opens with
					// "订单明细查询", just as 序列号流通查询, 日销售统计 and 月销售统计 do below.
					await Service_界面跳转.ShowWindows(typeof(QueryZhangOutOrderViewModel), null, false, "订单明细查询");
					return;
				}
				if (text == "序列号流通查询")
				{
					await Service_界面跳转.ShowWindows(typeof(XuLieHaoQueryViewModel), null, false, "序列号流通");
					return;
				}
				if (text == "库存查询")
				{
					if (Biz_缓存资料.libList == null || Biz_缓存资料.libList.Count < 1)
					{
						return;
					}
					await Service_界面跳转.ShowWindows(typeof(QueryNowLibViewModel), null, false, "库存查询");
					return;
				}
				if (text == "进销存统计")
				{
					await Service_界面跳转.ShowWindows(typeof(JinXiaoCunViewModel), null, false, "进销存统计");
					return;
				}
				if (text == "日销售统计")
				{
					await Service_界面跳转.ShowWindows(typeof(CharBarDayViewModel), null, false, "日销售报表");
					return;
				}
				// Any non-null text that matched none of the cases above, other than 月销售统计, ends
				// in this alert.
				if (!(text == "月销售统计"))
				{
					await base.DisplayAlert("暂未实现该功能：" + msg, "提示", "确认");
					return;
				}
				await Service_界面跳转.ShowWindows(typeof(CharBarMonthViewModel), null, false, "月销售报表");
				return;
			}
			// This is reached only when msg is null; concatenating null yields just the prefix
			// text.
			await base.DisplayAlert("暂未实现该功能：" + msg, "提示", "确认");
		}
	}
}
