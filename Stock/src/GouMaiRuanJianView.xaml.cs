/*
 * Page code-behind that hands its TopTitleBtnView element to the bound view model whenever the
 * page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GouMaiRuanJianView : BaseContentPage
    {
        public GouMaiRuanJianView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must already be a GouMaiRuanJianViewModel, or the cast throws.
        /// </summary>
        protected override void OnAppearing()
        {
            ((GouMaiRuanJianViewModel)BindingContext).TitleView = TopTitleBtnView;
        }
    }
}
