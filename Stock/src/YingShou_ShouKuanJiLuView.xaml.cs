/*
 * Code-behind for a page which, each time it appears, hands the TopTitleBtnView element from its
 * XAML to its view model.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_ShouKuanJiLuView : BaseContentPage
    {
        public YingShou_ShouKuanJiLuView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must already hold a YingShou_ShouKuanJiLuViewModel when the page appears,
        /// because the cast result is used without a null check.
        /// </summary>
        protected override void OnAppearing()
        {
            (BindingContext as YingShou_ShouKuanJiLuViewModel).TitleView = TopTitleBtnView;
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
