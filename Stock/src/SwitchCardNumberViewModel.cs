/*
 * Lets a user enter a 卡号 and 密码 and checks them with the business layer's get_帐套缓存 lookup. On
 * success, the pair is broadcast through MessagingCenter under "SwitchCard" and the window closes.
 * InitializeAsync prefills both fields from an InitParameter and keeps it in init. OnEvent_关闭页
 * later re-runs init_安卓服务器 with init.卡号.
 */
using Frame;
using System.Windows.Input;
using Xamarin.Forms;
using System;
using Plugin.Media;
using Xamarin.Essentials;

namespace Stock
{
    public class SwitchCardNumberViewModel : ViewModelBase
    {
        private string _卡号;
        private string _密码;

        private InitParameter _init;

        public ICommand SwitchCard_Command
        {
            get
            {
                // A new Command is built on every read of this property.
                return new Command(async () =>
                {
                    // An empty or null field shows a toast and returns before any business call.
                    if (string.IsNullOrEmpty(this.卡号))
                    { this.Toast("请输入卡号"); return; }
                    if (string.IsNullOrEmpty(this.密码))
                    { this.Toast("请输入密码"); return; }
                    // Runs with the typed 卡号 before the lookup, even if the lookup then fails.
                    Business.Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, this.卡号, global_Set.Instance.HardwareNumber, "", "");
                    Business.BizResult<Business.AccountCache> result = Business.Biz_所有业务.sys_登录验证.get_帐套缓存(this.卡号, this.密码, "", "3.74", global_Set.Instance.HardwareNumber);
                    // Only a non-empty ErrorMessage counts as failure; the returned cache itself
                    // is not used.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        this.Toast(result.ErrorMessage);
                        return;
                    }
                    // A fresh InitParameter is sent, so the init received at navigation stays
                    // unchanged.
                    InitParameter I = new InitParameter();
                    I.卡号 = this.卡号;
                    I.密码 = this.密码;
                    MessagingCenter.Send<SwitchCardNumberViewModel, InitParameter>(this, "SwitchCard", I);
                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        public string 卡号
        {
            get { return _卡号; }
            set
            {
                _卡号 = value;
                this.OnPropertyChanged("卡号");
            }
        }


        public string 密码
        {
            get { return _密码; }
            set
            {
                _密码 = value;
                this.OnPropertyChanged("密码");
            }
        }

        public InitParameter init
        {
            get { return _init; }
            set
            {
                _init = value;
                this.OnPropertyChanged("init");
            }
        }
        public override void InitializeAsync(object navigationData)
        {
            // The exact-type check means a subclass or any other object leaves the fields
            // untouched.
            if (navigationData != null && navigationData.GetType() == typeof(InitParameter))
            {
                init = (InitParameter)navigationData;
                this.卡号 = init.卡号;
                this.密码 = init.密码;
            }
        }

        public override bool OnEvent_关闭页()
        {
            // When init is null, nothing is called; the method returns true either way.
            if (init != null)
            {
                Business.Biz_所有业务.sys_登录验证.init_安卓服务器(global_Set.Instance.ServiceUrl, init.卡号, global_Set.Instance.HardwareNumber);
            }

            return true;
        }

        public class InitParameter
        {
            public string 卡号;
            public string 密码;
        }
    }
}
