/*
 * View model for a page that shows text passed in on navigation and offers commands to dial a
 * fixed phone number or open a fixed web page.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
	public class DaoQiTiXingViewModel : ViewModelBase
	{
		public ICommand OpenPhone_Command
		{
			get
			{
				// Each read of the property builds a new Command instance.
				return new Command(async () =>
				{
					Service_硬件访问.PlacePhoneCall("4000000000");
				});
			}
		}
		public ICommand LianXiKeFu_Command
		{
			get
			{
				return new Command(() =>
				{
					OpenBrowser(new Uri("http://wpa.qq.com/msgrd?v=1&uin=10000&site=qq&menu=yes"));
				});
			}
		}
		private string _显示文字;
		public string 显示文字
		{
			get { return _显示文字; }
			set { _显示文字 = value; OnPropertyChanged("显示文字"); }
		}
		public override void InitializeAsync(object navigationData)
		{
			// Navigation data must not be null, since its ToString result becomes the displayed
			// text.
			显示文字 = navigationData.ToString();
		}
		/// <summary>
		/// Because this is async void, callers cannot await it and any exception is not returned to
		/// them.
		/// </summary>
		public async void OpenBrowser(Uri uri)
		{
			await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
		}
	}
}
