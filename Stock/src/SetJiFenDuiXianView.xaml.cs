/*
 * Code-behind for a page whose list rows, when tapped, run the view model's detail-query command.
 * When the page appears, it gives its header button view to the view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using System.Linq.Expressions;
using Frame;


namespace Stock
{
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SetJiFenDuiXianView : BaseContentPage
    {
        public SetJiFenDuiXianView()
        {
            InitializeComponent();
            //设置屏幕高度
            this.HeightRequest = App.ScreenHeight - 60;
        }
        /// <summary>
        /// Runs on every appearance, so the view model always holds this page's header view.
        /// </summary>
        protected override void OnAppearing()
        {
            //头部按钮菜单
            (BindingContext as SetJiFenDuiXianViewModel).TitleView = TopTitleBtnView;
        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            (BindingContext as SetJiFenDuiXianViewModel).QueryJiFenDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection removes the highlight so tapping the same row again raises
            // ItemSelected anew.
            ListView_SetJiFen.SelectedItem = null;
        }
    }
}
