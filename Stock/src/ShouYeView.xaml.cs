/*
 * Serves as the app's home page. It fills a wrap layout with menu buttons drawn from the home menu
 * list, filtered by the current operator's rights and padded with blank buttons to whole rows of
 * three. Clicking a button opens the view model type named in its tag. A side menu slides in and
 * out, and the IsShowMenu flag is shared by every tap handler, so while the menu is open a tap
 * closes it instead of acting. The eye toggle, scan, query, warning and swipe-refresh gestures
 * forward to commands on the MainViewModel binding context.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShouYeView : ContentPage, INavigationModal
	{
		/// <summary>
		/// Eye state, passed to the query and show/hide commands; OnAppearing sets the eye image
		/// from the profit-view right without changing this flag.
		/// </summary>
		public bool IsShow { get; set; } = true;
		public ShouYeView()
		{
			InitializeComponent();
			// Subscribed once per page instance, so the message handler lives as long as the page.
			do_注册消息();
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (Biz_所有业务.sys_操作员.isHaveRight_菜单_预警提醒() == false)
			{
				Layout_库存预警.IsVisible = false;
				Layout_库存预警.IsVisible = false;
			}

			// RefreshButton runs on a worker task, and its layout changes are posted back to the
			// main thread.
			Task _刷新按钮 = new Task(() =>
			 {
				 this.RefreshButton();
			 });
			_刷新按钮.Start();

			Image_眼睛.Source = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权() ? "zhengyan.png" : "biyan.png";



		}
		private void RefreshButton()
		{
			IList<MenuButtonRight> data = Biz_操作员和权限.Instance.Get_ShouYe_MenuButtonRight();

			// The full home menu list is narrowed to the entries the operator is allowed to use.
			data = Biz_所有业务.sys_操作员.Get_操作员权限(data);


			IList<Menubutton> addList = new List<Menubutton>();

			Double Width;

			// The width is read once, and each button side is (Width - 10) / 3; for example, a
			// width of 310 gives 100.
			Width = wrapLayout.Width;



			MainThread.BeginInvokeOnMainThread(() =>
			{
				// The bottom margin equals the global navigation height.
				scrolllayout.Margin = new Thickness(0, 0, 0, global_Set.Instance.kNavigationHeight);

			});



			foreach (var item in data)
			{

				Menubutton imageButton = new Menubutton();
				imageButton.ImageSource = item.ImageSource;
				imageButton.ImagePadding = 20;
				imageButton.WidthRequest = (Width - 10) / 3;
				imageButton.HeightRequest = (Width - 10) / 3;
				imageButton.Title = item.Title;
				imageButton.Tag = item;
				imageButton.click += Btn_click;
				addList.Add(imageButton);
			}

			// With fewer than 9 buttons, blanks fill a 3x3 grid; for example, 4 buttons get 5
			// blanks. Otherwise the last row is completed, so 10 buttons get 2 blanks and 12 get
			// none. Blanks have no Tag and no click handler.
			int n_count = 9;
			int n_added = addList.Count;
			if (n_added < n_count)
			{
				for (int i = 0; i < n_count - n_added; i++)
				{
					Menubutton imageButton = new Menubutton();
					imageButton.WidthRequest = (Width - 10) / 3;
					imageButton.HeightRequest = (Width - 10) / 3;
					imageButton.Title = "";
					addList.Add(imageButton);
				}
			}
			else
			{
				if (n_added % 3 != 0)
				{
					for (int i = 0; i < 3 - (n_added % 3); i++)
					{
						Menubutton imageButton = new Menubutton();
						imageButton.WidthRequest = (Width - 10) / 3;
						imageButton.HeightRequest = (Width - 10) / 3;
						imageButton.Title = "";
						addList.Add(imageButton);
					}
				}
			}
			MainThread.BeginInvokeOnMainThread(() =>
			{
				// Clearing first means each OnAppearing replaces the buttons rather than appending
				// to them.
				wrapLayout.Children.Clear();
				foreach (Menubutton item in addList)
				{
					wrapLayout.Children.Add(item);
				}
			});
		}
		public bool IsShowMenu { get; set; } = false;
		private async void Btn_click(Object Sender)
		{
			// An open side menu is closed first, and the click does not navigate.
			if (IsShowMenu == true)
			{
				await MenuLayout.TranslateTo(-250, 0, 350);
				await MainLayout.TranslateTo(0, 0, 350);
				IsShowMenu = false;
			}
			else
			{
				if (Sender == null) return;
				if (Sender.GetType() != typeof(Menubutton)) return;
				Menubutton imageButton = (Menubutton)Sender;
				// Blank padding buttons carry no Tag and stop here.
				if (imageButton.Tag == null) return;
				MenuButtonRight right = (MenuButtonRight)imageButton.Tag;
				global_Set.Instance.PageTitle = right.Title;
				try
				{
					// The type is resolved from the ViewModel name string; if it cannot be
					// resolved, the user sees a "not implemented" alert.
					Type mytype = Type.GetType(right.ViewModel);
					if (mytype != null)
					{
						// The income and expense buttons pass their category to the opened window;
						// all others pass null.
						if (imageButton.Title.Equals("记收入"))
						{
							await Service_界面跳转.ShowWindows(mytype, JingYingFenLeiType.收入, false, imageButton.Title);
						}
						else if (imageButton.Title.Equals("记支出"))
						{
							await Service_界面跳转.ShowWindows(mytype, JingYingFenLeiType.支出, false, imageButton.Title);
						}
						else
						{
							await Service_界面跳转.ShowWindows(mytype, null, false, imageButton.Title);
						}
					}
					else
					{
						await DisplayAlert("暂未实现该功能：" + right.Title, "提示", "确认");
					}
				}
				catch (Exception)
				{
				}
			}
		}


		/// <summary>
		/// The INavigationModal members forward directly to this page's Navigation.
		/// </summary>
		public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true)
		{
			await Navigation.PushModalAsync(page, is_执行页面动画);
		}
		public async Task PushAsync(ContentPage page, bool is_执行页面动画 = true)
		{
			await Navigation.PushAsync(page, is_执行页面动画);
		}
		public async Task PopModalAsync(bool is_执行页面动画 = true)
		{
			await Navigation.PopModalAsync(is_执行页面动画);
		}
		public async Task PopAsync(bool is_执行页面动画 = true)
		{
			await Navigation.PopAsync(is_执行页面动画);
		}



		private void HomePage_Query_Tapped(object sender, EventArgs e)
		{
			if (IsShowMenu == true)
			{
				// The slides are not awaited, so the menu and main layout move at the same time.
				MenuLayout.TranslateTo(-250, 0, 350);
				MainLayout.TranslateTo(0, 0, 350);
				IsShowMenu = false;
			}
			else
			{
				MainViewModel view = BindingContext as MainViewModel;
				// The query command receives the current eye state.
				view.Query_Command.Execute(IsShow);
			}
		}


		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Flipping the eye updates the image and then lets the view model show or hide
			// figures.
			IsShow = !IsShow;
			if (IsShow)
				Image_眼睛.Source = "zhengyan.png";
			else
				Image_眼睛.Source = "biyan.png";

			MainViewModel view = BindingContext as MainViewModel;
			view.Switch睁眼闭眼_Command.Execute(IsShow);
		}

		private void 库存预警_Clicked(object sender, EventArgs e)
		{
			if (IsShowMenu == true)
			{
				MenuLayout.TranslateTo(-250, 0, 350);
				MainLayout.TranslateTo(0, 0, 350);
				IsShowMenu = false;
				return;
			}
			MainViewModel view = BindingContext as MainViewModel;
			view.QueryNowLibWarning_Command.Execute(null);
		}


		private void MenuLayout_Clicked(object sender, EventArgs e)
		{
			if (IsShowMenu == false)
			{
				// Opening moves both layouts 250 to the right; closing returns the menu to -250
				// and the main layout to 0.
				MenuLayout.TranslateTo(250, 0, 350);   //向右 位移
				MainLayout.TranslateTo(250, 0, 350);   //向右 位移
				IsShowMenu = true;
			}
			else
			{
				MenuLayout.TranslateTo(-250, 0, 350);
				MainLayout.TranslateTo(0, 0, 350);
				IsShowMenu = false;
			}
		}
		private void CloseMenuLayout(object sender, EventArgs e)
		{

			if (IsShowMenu == true)
			{
				MenuLayout.TranslateTo(-250, 0, 350);
				MainLayout.TranslateTo(0, 0, 350);
				IsShowMenu = false;
			}
		}
		/// <summary>
		/// Maps a side-menu item's text to a page or browser link; unknown text shows a "not
		/// implemented" alert.
		/// </summary>
		private async void MyImageButton_click(string msg)
		{
			global_Set.Instance.PageTitle = msg;
			switch (msg)
			{
				case "购买软件":
					await Service_界面跳转.ShowWindows(typeof(GouMaiRuanJianViewModel), null, false, "购买软件");
					break;
				case "联系客服":
					await Service_界面跳转.ShowWindows(typeof(LianXiKeFuViewModel), null, false, "联系客服");
					break;
				case "关于":
					await Service_界面跳转.ShowWindows(typeof(AboutViewModel), null, false, "关于");
					break;
				case "隐私政策":
					await Browser.OpenAsync("https://service.example/apple/privacy.html", BrowserLaunchMode.SystemPreferred);
					break;
				default:
					await DisplayAlert("暂未实现该功能：" + msg, "提示", "确认"); break;
			}
		}
		private void Scan_Clicked(object sender, EventArgs e)
		{
			MainViewModel view = BindingContext as MainViewModel;
			view.Scan_Command.Execute(null);
		}
		private async void SwipeGestureRecognizer_Swiped(object sender, Xamarin.Forms.SwipedEventArgs e)
		{
			// Refresh by swipe runs only while figures are shown. It drops the main layout 60 down
			// and spins the loading image five turns over 5 seconds before running the refresh
			// command.
			if (IsShow)
			{
				Label_刷新销售.IsVisible = true;
				await MainLayout.TranslateTo(0, 60, 200);

				await image_loading.RelRotateTo(360 * 5, 5000);
				MainViewModel view = BindingContext as MainViewModel;
				view.RefrshData_Command.Execute(null);

				Label_刷新销售.IsVisible = false;
			}
		}
		public void do_注册消息()
		{
			MessagingCenter.Subscribe<MainViewModel>(this, "RefreshShouYeData", async (sender) =>
			{
				// The view model's refresh message moves the main layout back up after a swipe
				// refresh.
				await MainLayout.TranslateTo(0, 0, 200);
			});


		}

		private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
		{
			// Scrolling resets every Menubutton, blanks included, to a transparent background.
			foreach (var item in wrapLayout.Children)
			{
				if (item.GetType() == typeof(Menubutton))
				item.BackgroundColor = Color.Transparent;
			}
		}
	}

}
