/*
 * Backs an about screen: commands navigate to InterNetNoteViewModel, dial two support numbers and
 * open a vendor site in the browser, while four bindable strings are copied from the shared
 * Frame.global_Set.Instance when InitializeAsync runs. Each setter raises OnPropertyChanged with
 * its own property name so bound views refresh. The command properties are expression-bodied, so
 * every read creates a new Command.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Essentials;


namespace Stock
{
    public class AboutViewModel : Frame.ViewModelBase
    {
        #region ShowDebugLog_Command

        /// <summary>
        /// The string parameter is ignored; navigation passes null as navigation data.
        /// </summary>
        public ICommand ShowDebugLog_Command => new Command<string>(async msg =>
        {
            await Frame.Service_界面跳转.ShowWindows (typeof(InterNetNoteViewModel), null, false, "");
        });
        #endregion
        #region OpenPhone售后热线1_Command

        public ICommand OpenPhone售后热线1_Command => new Command<string>(async msg =>
        {
            Frame.Service_硬件访问.PlacePhoneCall ("000-0000-0001");
        });
        #endregion

        #region OpenPhone售后热线2_Command

        public ICommand OpenPhone售后热线2_Command => new Command<string>(async msg =>
        {
            Frame.Service_硬件访问.PlacePhoneCall ("000-0000-0002");
        });
        #endregion
        #region OpenWebView_Command

        /// <summary>
        /// OpenBrowser is async void, so this command returns before the browser has opened.
        /// </summary>
        public ICommand OpenWebView_Command => new Command<string>(msg =>
        {
            OpenBrowser(new Uri("http://m.vendor.example"));
        });
        #endregion
        #region 成员
        string _本机号;
        public string 本机号
        {
            get
            {
                return _本机号;
            }
            set
            {
                _本机号 = value;
                OnPropertyChanged("本机号");
            }
        }
        string _客户端编号;
        public string 客户端编号
        {
            get
            {
                return _客户端编号;
            }
            set
            {
                _客户端编号 = value;
                OnPropertyChanged("客户端编号");
            }
        }
        string _账套;
        public string 账套
        {
            get
            {
                return _账套;
            }
            set
            {
                _账套 = value;
                OnPropertyChanged("账套");
            }
        }
        string _软件版本号;
        public string 软件版本号
        {
            get
            {
                return _软件版本号;
            }
            set
            {
                _软件版本号 = value;
                OnPropertyChanged("软件版本号");
            }
        }
        #endregion
        /// <summary>
        /// The base initialization runs before the properties are filled, and each property change
        /// is raised separately.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
            本机号 = Frame.global_Set.Instance.benJiHao.ToString();
            账套 = Frame.global_Set.Instance.NowDatabaseName.ToString();
            客户端编号 = Frame.global_Set.Instance.HardwareNumber.ToString();
            // The version shown is a fixed literal, not read from the installed package.
            软件版本号 = "3.74";
        }
        /// <summary>
        /// SystemPreferred lets Xamarin.Essentials pick an in-app browser where the platform offers
        /// one.
        /// </summary>
        public async void OpenBrowser(Uri uri)
        {
            await Xamarin.Essentials.Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

    }
}
