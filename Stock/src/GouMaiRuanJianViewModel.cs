/*
 * Gives a purchase/contact screen commands that place a phone call or open web pages inside the
 * app. The three browser commands share OpenBrowser, which navigates to the web view page model
 * with the address as navigation data. On iOS that method returns at once, so there only the phone
 * command does anything.
 */
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class GouMaiRuanJianViewModel : ViewModelBase
    {
        public ICommand OpenPhone_Command
        {
            get
            {
                // Each read of the property builds a new command, and the string parameter is
                // ignored.
                return new Command<string>(async msg =>
                {
                    Service_硬件访问.PlacePhoneCall("4000000000");
                });
            }
        }
        public ICommand SaleQQ_Command
        {
            get
            {
                return new Command<string>(msg =>
                {
                    OpenBrowser("http://wpa.qq.com/msgrd?v=3&uin=10000&site=%E5%9C%A8%E7%BA%BF%E5%AE%A2%E6%9C%8D&menu=yes");

                });
            }
        }
        public ICommand TaoBaoWeb_Command
        {
            get
            {
                return new Command<string>(msg =>
                {
                    OpenBrowser("https://shop.example/");
                });
            }
        }
        public ICommand GuanFangWeb_Command
        {
            get
            {
                return new Command<string>(msg =>
                {
                    OpenBrowser("http://www.company.example/");
                });
            }
        }
        /// <summary>
        /// The iOS check comes first, so no web view page is opened on that platform.
        /// </summary>
        public async void OpenBrowser(string uri)
        {
            if (Device.RuntimePlatform == "iOS")
                return;
            await Service_界面跳转.ShowWindows(typeof(Stock.MyWebViewPageViewModel), uri, false, "");
        }
    }
}
