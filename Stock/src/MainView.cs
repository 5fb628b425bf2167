/*
 * Builds the five tabs when constructed. Tab order and titles come only from the order of these
 * Add calls, so reordering the calls reorders the tabs.
 */
using Frame;

namespace Stock
{
    /// <summary>
    /// 登录后的主界面（MainViewModel 的页面，Service_界面跳转.ShowWindows(typeof(MainViewModel), null, true) 设为主页面）：
    /// 首页、开单、资料、查询、设置五个标签页，首页继承 MainViewModel。
    /// </summary>
    public class MainView : XamTabbedPage
    {
        public MainView()
        {
            Children.Add(new ShouYeView { Title = "首页" });
            Children.Add(new KaiDanView { Title = "开单" });
            Children.Add(new ZiLiaoView { Title = "资料" });
            Children.Add(new ChaXunView { Title = "查询" });
            Children.Add(new SheZhiView { Title = "设置" });
        }
    }
}
