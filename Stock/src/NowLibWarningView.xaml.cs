/*
 * A Xamarin.Forms page that lists warnings from its NowLibWarningViewModel binding context,
 * requests further items as the list is scrolled, and toggles a search panel by moving it between
 * grid rows. The constructor subscribes to three view-model messages: "NowLibWarningSearch"
 * toggles the panel, and "InitEvent" attaches the list's item-appearing handler on the main
 * thread. OnAppearing hands the title view to the view model. isShow records which row the panel
 * currently occupies.
 */
using Business;
using Frame;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NowLibWarningView : BaseContentPage
    {
        /// <summary>
        /// True while SearchLayout sits in grid row 0, false while it sits in row 1; both toggle
        /// paths and the close handler keep it in step with the row.
        /// </summary>
        public bool isShow = false;
        public NowLibWarningView()
        {
            InitializeComponent();

            this.HeightRequest = App.ScreenHeight - 60;

            MessagingCenter.Unsubscribe<NowLibWarningViewModel>(this, "NowLibWarningSearch");
            MessagingCenter.Unsubscribe<NowLibWarningViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<NowLibWarningViewModel>(this, "ScrollTop");

            MessagingCenter.Subscribe<NowLibWarningViewModel>(this, "NowLibWarningSearch", async sender =>
            {
                OpenOrCloseSearchLayout();
            });

            MessagingCenter.Subscribe<NowLibWarningViewModel>(this, "InitEvent", sender =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.ListView_库存预警列表.ItemAppearing += ListView_库存预警列表_ItemAppearing;
                });
            });

            MessagingCenter.Subscribe<NowLibWarningViewModel>(this, "ScrollTop", sender =>
            {
            });
        }
        protected override void OnAppearing()
        {
            var viewModel = (this.BindingContext as NowLibWarningViewModel);
            // Runs on every appearance, so the view model always holds this page's title view.
            viewModel.TitleView = this.TopTitleBtnView;
        }
        private void ListView_库存预警列表_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (this.BindingContext as NowLibWarningViewModel);

            if (viewModel.NowLibWarnings != null)
            {
                // More items are requested only when the last item appears and at least 页长 items
                // are loaded; with 页长 = 20 and 15 items, nothing is requested.
                if (viewModel.NowLibWarnings.Last() == e.Item && viewModel.NowLibWarnings.Count() >= global_Set.Instance.页长)
                {
                    // The argument is true here, while the search button passes false.
                    viewModel.RefreshWarnings_Command.Execute(true);
                }
            }
        }
        void CloseSearchLayout_Click(System.Object sender, System.EventArgs e)
        {
            Grid.SetRow(this.SearchLayout, 1);
            this.isShow = false;
        }

        private void OpenOrCloseSearchLayout()
        {
            if (this.isShow)
            {
                Grid.SetRow(this.SearchLayout, 1);
                this.isShow = false;
            }
            else
            {
                Grid.SetRow(this.SearchLayout, 0);
                this.isShow = true;
            }
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {

        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            var viewModel = (this.BindingContext as NowLibWarningViewModel);
            viewModel.RefreshWarnings_Command.Execute(false);
            // After the search runs, the panel returns to row 1 and isShow becomes false.
            CloseSearchLayout_Click(null, null);
        }
    }
}
