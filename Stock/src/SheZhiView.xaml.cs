/*
 * Shows the settings menu page. Each time it appears, it hides the operator-management,
 * system-settings and change-password buttons when the current operator lacks the matching right.
 * A click handler takes a label string, maps it to a view model and opens that view through the
 * navigation service, passing the customer-service constant only to its own view.
 */
using Frame.Contrls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheZhiView : ContentPage
    {
        public const string Url_联系客服 = "https://tb.53kf.com/code/app/YOUR_53KF_APP_ID/1";

        public SheZhiView()
        {
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            // Rights are checked on every appearance rather than once in the constructor.
            base.OnAppearing();
            //是否显示“操作员管理”菜单
            if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_操作员维护())
            {
                btn_操作员管理.IsVisible = false;
            }
            //是否显示“系统设置”菜单
            if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_系统设置())
            {
                btn_系统设置.IsVisible = false;
            }
            //是否显示“修改密码”菜单
            if (!Business.Biz_所有业务.sys_操作员.isHaveRight_菜单_修改密码())
            {
                btn_修改操作员密码.IsVisible = false;
            }
        }

        private async void MyImageButton_click(string msg)
        {
            // The label becomes the global title before the switch, so it is set even when no view
            // matches.
            Frame.global_Set.Instance.PageTitle = msg;//页面标题 vs后退键一致性
            switch (msg)
            {
                case "操作员管理":
                    await Frame.Service_界面跳转.ShowWindows(typeof(OperatorViewModel), null, false, "操作员管理");
                    break;
                case "系统设置":
                    await Frame.Service_界面跳转.ShowWindows(typeof(SystemSetupViewModel), null, false, "系统设置");
                    break;
                case "修改操作员密码":
                    // The title argument is the shorter 修改密码, while the global title keeps the
                    // full label.
                    await Frame.Service_界面跳转.ShowWindows(typeof(SetPassViewModel), null, false, "修改密码");
                    break;
                case "打印设置":
                    await Frame.Service_界面跳转.ShowWindows(typeof(PrintSetupViewModel), null, false, "打印设置");
                    break;
                case "购买软件":
                    await Frame.Service_界面跳转.ShowWindows(typeof(GouMaiRuanJianViewModel), null, false, "购买软件");
                    break;
                case "联系客服":
                    // Only this view gets a parameter, the customer-service address constant.
                    await Frame.Service_界面跳转.ShowWindows(typeof(LianXiKeFuViewModel), Url_联系客服, false, "联系客服");
                    break;
                case "关于":                    
                    await Frame.Service_界面跳转.ShowWindows(typeof(AboutViewModel), null, false, "关于");
                    break;
                default:
                    // Any label not listed above shows an alert instead of navigating.
                    await DisplayAlert("暂未实现该功能：" + msg, "提示", "确认");
                    break;
            }
        }
    }
}
