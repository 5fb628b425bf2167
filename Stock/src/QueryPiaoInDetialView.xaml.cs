/*
 * Code-behind for a Xamarin.Forms page that passes its title button view to its bound view model
 * each time the page appears.
 */
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoInDetialView : BaseContentPage
    {
        bool isCaogao = true;
        public QueryPiaoInDetialView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The direct cast requires BindingContext to be a QueryPiaoInDetialViewModel by this
        /// point; any other type throws, and null fails on the assignment.
        /// </summary>
        protected override void OnAppearing()
        {
            ((QueryPiaoInDetialViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
        }
    }
}
