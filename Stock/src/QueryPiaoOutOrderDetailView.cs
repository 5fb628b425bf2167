/*
 * Page code-behind that reads its view model from BindingContext: on appearing it hands the view
 * model its title-bar view, and when the last entry of zhangInQueryByPiaoIDs scrolls into view it
 * runs RefreshPiao_Command with true.
 */
using System.Linq;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutOrderDetailView : BaseContentPage
    {
        public QueryPiaoOutOrderDetailView()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<QueryPiaoOutOrderDetailViewModel>(this, "ScrollTop", sender =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var viewModel = (QueryPiaoOutOrderDetailViewModel)BindingContext;
                    if (viewModel.zhangInQueryByPiaoIDs != null)
                    {
                        _ = viewModel.zhangInQueryByPiaoIDs.Count;
                    }
                });
            });
        }

        /// <summary>
        /// Runs each time the page appears, so the view model always holds this page's
        /// TopTitleBtnView.
        /// </summary>
        protected override void OnAppearing()
        {
            ((QueryPiaoOutOrderDetailViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (QueryPiaoOutOrderDetailViewModel)BindingContext;
            // Object == compares references, so the command fires only when the appearing item is
            // that exact last instance.
            if (viewModel.zhangInQueryByPiaoIDs != null && viewModel.zhangInQueryByPiaoIDs.Last() == e.Item)
            {
                viewModel.RefreshPiao_Command.Execute(true);
            }
        }
    }
}
