/*
 * Xamarin.Forms application class: it loads its XAML on construction, and on start logs the launch
 * and then navigates to the page for RegisterViewModel.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
    public partial class App : Application
    {
        public static double ScreenWidth;
        public static double ScreenHeight;

        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because this is async void, the platform's start call returns before the navigation
        /// finishes.
        /// </summary>
        protected override async void OnStart()
        {
            // 记录启动日志
            AppLog.Write("App启动: OnStart()", true);
            base.OnStart();

            // 跳转登录页面
            await Service_界面跳转.ShowWindows(typeof(RegisterViewModel));
        }

        protected override void OnSleep()
        {
            base.OnSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

    }
}
