using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 登录后的主页面：底部 60 高的标签栏（BaseContentPage 为它让出高度）。
    /// </summary>
    public class XamTabbedPage : TabbedPage
    {
    }
}
