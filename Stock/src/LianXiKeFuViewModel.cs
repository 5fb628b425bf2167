/*
 * Exposes four commands for a view to bind: one places a phone call through Service_硬件访问, and the
 * other three open fixed web addresses in the system's preferred browser through OpenBrowser.
 */
using System;
using System.Windows.Input;
using Business;
using System.Web;
using Frame;
using Plugin.Media;
using Xamarin.Forms;
using Acr.UserDialogs;
using Xamarin.Essentials;

namespace Stock
{
    public class LianXiKeFuViewModel : ViewModelBase
    {
        /// <summary>
        /// Each getter builds a new Command, and the string parameter is ignored, so the number
        /// dialed is fixed.
        /// </summary>
        public ICommand OpenPhone_Command => new Command<string>((msg) => { Service_硬件访问.PlacePhoneCall("0000-1234567"); });
        public ICommand SaleQQ_Command => new Command<string>((msg) => { OpenBrowser(new Uri("http://wpa.qq.com/msgrd?v=3&uin=123456789&site=在线客服&menu=yes")); });
        public ICommand ShouHouQQ_Command => new Command<string>((msg) => { OpenBrowser(new Uri("https://wpa.b.qq.com/cgi/wpa.php?ln=1&key=YOUR_WPA_KEY")); });
        public ICommand GuanFangWeb_Command => new Command<string>((msg) => { OpenBrowser(new Uri("http://www.stock-vendor.example/")); });

        public async void OpenBrowser(Uri uri)
        {
            await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
    }
}
