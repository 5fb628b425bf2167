/*
 * Builds a page whose whole content is a top title view that fills the page, with the body area
 * exposed through Content1. The constructor calls InitMainContent, which creates the title view,
 * binds its title and menu items to the page, and adds triggers on its dialog and query flags.
 * Setting Title makes the page the title view's BindingContext so those bindings resolve. When the
 * dialog flag turns true, AddClose attaches a tap handler that clears the flag and hides the body.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace Frame
{
    /// <summary>
    /// 抽象一个基础的ContentPage类出来
    /// 主要功能是控制顶部标题，Content部分还是与原来ContentPage相同
    /// </summary>
    public class BaseContentPage : ContentPage
    {
        /// <summary>
        /// 整体页面
        /// </summary>
        RelativeLayout PageLayout;
        /// <summary>
        /// 用来放置正文部分
        /// </summary>
        public RelativeLayout Content1;
        /// <summary>
        /// 用来嵌入顶部标题控件
        /// </summary>
        public TopTitleButtonView TopTitleBtnView;
        /// <summary>
        /// Hides ContentPage.Title and passes the value on to it, which raises the change the title
        /// view's "Title" binding reads. The title view's "Title" and "MenubtnLists" bindings resolve
        /// only once this setter makes the page their BindingContext.
        /// </summary>
        public string Title { get => title; set { title = value; base.Title = value; this.TopTitleBtnView.BindingContext = this; } }
        /// <summary>
        /// Writing this field directly skips both base.Title and the BindingContext assignment, so
        /// the title view does not update.
        /// </summary>
        public string title;
        public BaseContentPage()
        {
            // Must run before the next line: TopTitleBtnView only exists once InitMainContent has
            // run, so an override that leaves it null makes the next line throw.
            Content = this.InitMainContent();
            Content1 = TopTitleBtnView.Content1;
        }
        public virtual View InitMainContent()
        {
            TopTitleBtnView = new TopTitleButtonView();
            // The path "Title" is looked up on the title view's BindingContext, which the Title
            // setter sets to this page.
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty,"Title");
            PageLayout = new RelativeLayout()
            {
                Children={
                    { TopTitleBtnView, Constraint.Constant(0) },
                },
            };
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");
            Grid BackLayout = new Grid
            {
                RowDefinitions = {
                    new RowDefinition{ Height = 60 },
                    new RowDefinition{ Height = new GridLength(1,GridUnitType.Star)},
                    new RowDefinition{ Height = new GridLength(0,GridUnitType.Absolute)},
                },
                Children = {
                    PageLayout,
                }
            };
            Grid.SetRow(PageLayout, 0);
            RelativeLayout.SetYConstraint(BackLayout,Constraint.RelativeToParent(p=>p.Height-(Application.Current.MainPage is XamTabbedPage?60:0)+0.01));
            RelativeLayout.SetHeightConstraint(BackLayout,Constraint.RelativeToParent(p=>p.Height-(Application.Current.MainPage is XamTabbedPage ? 60 : 0)+0.02));
            TopTitleBtnView.SetValue(Grid.RowProperty,0);
            RelativeLayout.SetXConstraint(TopTitleBtnView, Constraint.Constant(0));
            // Width and height both follow the parent, so the title view spans the whole page and
            // not only a top strip.
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(t => t.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(t => t.Height));
            //当返回值是True时，菜单栏弹出          
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty,false);
            // While IsShowDialog is "True", the height constraint becomes the parent height plus
            // 0.01 (800 gives 800.01), and AddClose is handed to SetWhen.
            TopTitleBtnView.Triggers.Add(TopTitleButtonView.IsShowDialogProperty.CreateTrigger<TopTitleButtonView>()
                 .AddSetter(RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent(p => p.Height + 0.01))
                .SetWhen<TopTitleButtonView>(TopTitleButtonView.IsShowDialogProperty, "True",AddClose));
            TopTitleBtnView.Triggers.Add(TopTitleButtonView.IsShowQueryProperty.CreateTrigger<TopTitleButtonView>()
                 .AddSetter(RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent(p => p.Height + 0.02))
                .SetWhen<TopTitleButtonView>(TopTitleButtonView.IsShowQueryProperty, "True"));
            return PageLayout ;

        }        
        /// <summary>
        /// Each call adds one more tap recognizer to p.Content1.
        /// </summary>
        private void AddClose(TopTitleButtonView p)
        {
            // A tap sets the flag back to false, so its next change to true matches the trigger
            // again, and hides Content1.
            p.Content1.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(t => {
                    TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);//下次弹出菜单栏
                    p.Content1.IsVisible = false;
                })
            });
        }
    }
}
