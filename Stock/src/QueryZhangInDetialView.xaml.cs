/*
 * Code-behind for a XAML page that hands its view model the page's top title view each time the
 * page appears.
 */
using Acr.UserDialogs;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangInDetialView : BaseContentPage
    {
        bool isCaogao = true;
        public QueryZhangInDetialView()
        {
            InitializeComponent();
          
        }
        protected override void OnAppearing()
        {
            // Throws if BindingContext holds another type; a null context passes the cast and
            // fails on the next line instead.
            ViewModelBase vb = (QueryZhangInDetialViewModel)BindingContext;
            vb.TitleView = TopTitleBtnView;
        }
    }
}
