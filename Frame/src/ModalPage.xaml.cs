/*
 * Hosts one content view inside a Xamarin.Forms page and can overlay a small dialog view on top of
 * it. The constructor places the given view in MyWindowsContainer. ShowSmallDialog makes
 * grid_Dialog visible, adds a view to MyWindowsContainer_sub and lays out a three-by-three grid
 * that centers it. CloseSmallDialog hides that grid and detaches the first dialog child. The
 * navigation methods pass straight through to the page's own Navigation. The hardware back button
 * is routed to the view model's dialog-closing or window-closing command.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalPage : ContentPage, INavigationModal, INavigationSmallDialog
    {
        public ModalPage(ContentView contentView)
        {
            InitializeComponent();

            //2.1隐藏导航栏 iOS需要用这个方式实现RootPage的Modal显示状态栏，其他平台用标题栏代替
            if (Device.RuntimePlatform == "iOS")
            {
                // Only iOS hides the bar; other platforms keep the navigation bar as the title
                // bar.
                NavigationPage.SetHasNavigationBar(this, false);
            }


            //2.2放入窗口容器

            if (MyWindowsContainer.Children.Count > 0)
            {
                // Clearing first leaves the passed view as the container's only child, whatever
                // the container already held.
                MyWindowsContainer.Children.Clear();
            }
            MyWindowsContainer.Children.Add(contentView);
        }

        private void ContentPage_Appearing(object sender, System.EventArgs e)
        {
            if (this.BindingContext != null)
            {
                // The as-cast yields null for any binding context that is not a ViewModelBase, so
                // such pages skip OnAppearing instead of throwing.
                ViewModelBase viewModel = this.BindingContext as ViewModelBase;
                if (viewModel != null)
                {
                    viewModel.OnAppearing();
                }
            }
        }

        #region 实现跳转

        public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            // Each navigation method awaits the matching call on this page's Navigation, and the
            // flag only chooses whether it animates.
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

        #endregion

        #region 弹出Windows

        /// <summary>
        /// 弹出小窗口。
        /// </summary>  
        /// <param name="contentView">视图.</param>
        public void ShowSmallDialog(ContentView contentView)
        {
            //1、显示容器
            grid_Dialog.IsVisible = true;

            //2、加入输入内容
            MyWindowsContainer_sub.Children.Add(contentView);

            //3、填满容器
            if (contentView.HeightRequest > 0)
            {
                // With a fixed height, the equal star rows above and below split the leftover
                // space. For example, an 800-high page with HeightRequest 300 gives rows of 250,
                // 300 and 250.
                grid_Dialog.RowDefinitions.Clear();
                grid_Dialog.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid_Dialog.RowDefinitions.Add(new RowDefinition { Height = new GridLength(contentView.HeightRequest) });
                grid_Dialog.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                // With no height request, rows run 1:3:1, so the dialog gets three fifths of the
                // height: 160, 480 and 160 on an 800-high page.
                grid_Dialog.RowDefinitions.Clear();
                grid_Dialog.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid_Dialog.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
                grid_Dialog.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }


            if (contentView.WidthRequest > 0)
            {
                // The columns use the same centering as the rows, with a fixed middle width
                // between two equal star columns.
                grid_Dialog.ColumnDefinitions.Clear();
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(contentView.WidthRequest) });
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                // The 1:10:1 split gives the dialog ten twelfths of the width: 30, 300 and 30 on a
                // 360-wide page.
                grid_Dialog.ColumnDefinitions.Clear();
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                grid_Dialog.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
        }
        public void CloseSmallDialog()
        {
            grid_Dialog.IsVisible = false;
            if (MyWindowsContainer_sub.Children.Count > 0)
            {
                //5.1错误处理，如果因为异常导致不先关闭输入窗口，直接切换了窗口delet处理会报错。
                try
                {
                    // Only the first child is removed, and its BindingContext is cleared before
                    // removal so the view drops its binding to the view model.
                    var view = MyWindowsContainer_sub.Children[0];
                    view.BindingContext = null;
                    MyWindowsContainer_sub.Children.Remove(view);
                }
                catch (System.Exception ex)
                {
                    // Any failure while detaching is shown to the user as a red toast lasting 3000
                    // ms.
                    Service_对话框.Toast("关闭弹框出错:" + ex.Message,3000,Color.Red);
                    Task.Delay(3000);
                }
            }
        }
        public bool IsVisibleDialog()
        {
            // This reflects the overlay grid's visibility, not whether MyWindowsContainer_sub
            // still holds a child.
            return grid_Dialog.IsVisible;
        }

        #endregion

        #region 物理按键重写

        protected override bool OnBackButtonPressed()
        {
            //当小窗口弹出时，关闭小窗口。没有弹出窗口关闭当前窗口。
            if(Service_导航.is_已弹出小窗口())
            {
                ((ViewModelBase)this.BindingContext).ClosingDialog_Command.Execute(null);
            }
            else
            {
                ((ViewModelBase)this.BindingContext).ClosingWindows_Command.Execute(null);
            }
            

            // Returning true marks the back press as handled, so the platform does not pop the
            // page itself. Closing is left to the commands above.
            return true;
        }

        #endregion
    }
}
