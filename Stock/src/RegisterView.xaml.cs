/*
 * Code-behind for the login page; it only builds the XAML-compiled view, and RegisterViewModel
 * holds all the behaviour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 登录页（RegisterViewModel）：卡号与密码，通过卡号验证后选择操作员登录。
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterView : ContentPage
    {
        public RegisterView()
        {
            InitializeComponent();
        }
    }
}
