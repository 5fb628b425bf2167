/*
 * Code-behind for a page that sizes itself to the screen height minus 60, gives its
 * TopTitleBtnView to the bound view model on appearing, and clears list selections.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JiFenGuanLiView : BaseContentPage
    {
        public JiFenGuanLiView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;


        }
        /// <summary>
        /// BindingContext must already be a JiFenGuanLiViewModel here, or the cast yields null and
        /// the assignment throws.
        /// </summary>
        protected override void OnAppearing()
        {
            (this.BindingContext as JiFenGuanLiViewModel).TitleView = TopTitleBtnView;

        }
        //取消 listview 的选中背景
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
