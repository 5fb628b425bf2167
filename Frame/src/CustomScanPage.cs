/*
 * Shows a full-screen barcode scanner with the default overlay and a cancel button, scanning only
 * while the page is visible. A decoded result turns analysis off, closes the window through
 * Service_界面跳转.CloseWindows, and only then raises MyOnScanResult with the text. The back button
 * and the cancel button close through that same service.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 自定义扫描页面
    /// </summary>
    public class CustomScanPage : ContentPage,INavigationModal
    {
        public ZXing.Net.Mobile.Forms.ZXingScannerView zxing;
        ZXing.Net.Mobile.Forms.ZXingDefaultOverlay overlay;
        Xamarin.Forms.Button btn_Close;
        /// <summary>
        /// 当扫描完毕
        /// </summary>
        /// <param name="code"></param>
        public delegate void OnScanResult(string code);
        /// <summary>
        /// 当扫描完毕
        /// </summary>
        public event OnScanResult MyOnScanResult;
        public CustomScanPage()
        {
            if(Device.RuntimePlatform == "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            zxing = new ZXing.Net.Mobile.Forms.ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
            };
            // The scanner's callback is sent to the main thread because it changes the view and
            // navigates. If CloseWindows throws, MyOnScanResult is not raised and a toast shows
            // the error message instead.
            zxing.OnScanResult += (result) => Device.BeginInvokeOnMainThread(async () =>
            {
                //扫描到结果后自动关闭页面
                zxing.IsAnalyzing = false;
                try
                {
                    await Service_界面跳转.CloseWindows();
                    // With no subscriber, the result is dropped after the page closes.
                    if(MyOnScanResult != null)
                    {
                        MyOnScanResult(result.Text);
                    }
                }
                catch(Exception error)
                {
                    Service_对话框.Toast("扫码异常:" + error.Message);
                }
            });
            overlay = new ZXing.Net.Mobile.Forms.ZXingDefaultOverlay()
            {
                TopText = "请将您的手机对准条形码",
                BottomText = "扫描将自动进行",
                ShowFlashButton = zxing.HasTorch,
                AutomationId = "zxingDefaultOverlay",
            };
            overlay.FlashButtonClicked += (sender, e) =>
            {
                zxing.IsTorchOn = !zxing.IsTorchOn;
            };
            btn_Close = new Button() {Text = "取消", HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.End };
            btn_Close.Clicked += btn_Close_Clicked;
            // The grid has no rows or columns, so all three children share one cell and are drawn
            // over each other in the order they are added. The cancel button ends up on top,
            // pinned to the bottom by End.
            Grid layout = new Grid { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, };
            layout.Children.Add(zxing);
            layout.Children.Add(overlay);
            layout.Children.Add(btn_Close);
            Content = layout;
        }
        protected override bool OnBackButtonPressed()
        {
            //拦截返回按钮,改为调用本页面的关闭函数
            Service_界面跳转.CloseWindows();
            // Returning true consumes the back press, so the default pop does not run alongside
            // CloseWindows.
            return true;
        }
        /// <summary>
        /// 当点击关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btn_Close_Clicked(object sender, EventArgs e)
        {
            await Service_界面跳转.CloseWindows();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Camera scanning restarts each time the page appears and stops in OnDisappearing, so
            // it runs only while the page is shown.
            zxing.IsScanning = true;
        }
        protected override void OnDisappearing()
        {
            zxing.IsScanning = false;
            base.OnDisappearing();
        }
        /// <summary>
        /// These INavigationModal members pass calls straight to this page's Navigation.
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
    }
}
