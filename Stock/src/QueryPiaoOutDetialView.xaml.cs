/*
 * Code-behind for a page bound to QueryPiaoOutDetialViewModel: when it appears, it hands the view
 * model its title button view, and as list rows scroll into view, it runs the view model's refresh
 * command once the last row shows.
 */
using Business;
using Frame;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutDetialView : BaseContentPage
    {
        private bool isCaogao = true;
        public QueryPiaoOutDetialView()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<QueryPiaoOutDetialViewModel>(
                this,
                "ScrollTop",
                (sender) =>
                {
                    MainThread.BeginInvokeOnMainThread(()=> {
                        var viewModel = (QueryPiaoOutDetialViewModel)this.BindingContext;
                    });
                });
        }

        protected override void OnAppearing()
        {
            var viewModel = (QueryPiaoOutDetialViewModel)this.BindingContext;
            // The binding context must already be a QueryPiaoOutDetialViewModel here, or the cast
            // throws.
            viewModel.TitleView = TopTitleBtnView;
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (QueryPiaoOutDetialViewModel)this.BindingContext;
            if (viewModel.zhangInQueryByPiaoIDs != null)
            {
                // The appearing row is matched to the collection's final element by reference, so
                // only the last loaded row triggers the refresh with true.
                if (viewModel.zhangInQueryByPiaoIDs.Last() == e.Item)
                {
                    viewModel.RefreshPiao_Command.Execute(true); 
                }
            }
        }
    }
}
