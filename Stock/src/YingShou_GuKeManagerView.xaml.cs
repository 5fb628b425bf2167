/*
 * Code-behind for a list page whose actions go to a view model taken from BindingContext. A search
 * panel is moved between grid rows 0 and 1, and the isShow flag records which row it is in. The
 * view model can toggle that panel through the "SearchCond" message and can trigger the
 * "InitEvent" message, which hooks the list's item-appearing handler. When the last list item
 * appears, the handler asks the view model to load more.
 */
using Business;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingShou_GuKeManagerView : Frame.BaseContentPage
    {
        private bool isShow = false;

        public YingShou_GuKeManagerView()
        {
            InitializeComponent();
            HeightRequest = App.ScreenHeight - 60;

            // Removing any earlier "InitEvent" subscription from this page first means only the
            // handler below stays registered for it.
            MessagingCenter.Unsubscribe<YingShou_GuKeManagerViewModel>(this, "InitEvent");

            MessagingCenter.Subscribe<YingShou_GuKeManagerViewModel>(this, "SearchCond", async (sender) =>
            {
                OpenOrCloseSearch_Click(null, null);
            });

            MessagingCenter.Subscribe<YingShou_GuKeManagerViewModel>(this, "InitEvent", (sender) =>
            {
                // Handlers are attached on the UI thread, since the message may arrive from
                // another thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.myListView.ItemAppearing += ListView_ItemAppearing;

                });


            });
        }

        protected override void OnAppearing()
        {
            ((YingShou_GuKeManagerViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
        }

        private void myListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, so that call is
            // ignored here.
            if (e.SelectedItem == null)
            {
                return;
            }

            ((YingShou_GuKeManagerViewModel)this.BindingContext).SelectCustomer_Command.Execute(e.SelectedItem);
            // Deselecting lets the same row be tapped again later.
            myListView.SelectedItem = null;
        }

        void CloseSearchLayout(System.Object sender, System.EventArgs e)
        {
            Grid.SetRow(SearchLayout, 1);
            isShow = false;
        }

        private void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            // True means the panel sits in row 0; tapping again moves it back to row 1.
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 1);

                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 0);

                isShow = true;
            }
        }

        private void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {

        }

        void Image_运算符_Tapped(object sender, EventArgs e)
        {
            this.Picker_运算符.Focus();
        }

        //加载更多
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = (YingShou_GuKeManagerViewModel)this.BindingContext;

            // The item is compared by reference with the last customer, so only the final row
            // triggers the load with true; the search button passes false instead.
            if (vm.customers != null && vm.customers.Last() == e.Item)
            {
                vm.RefreshCustomer_Command.Execute(true);
            }
        }

        void btn_查询_Clicked(System.Object sender, System.EventArgs e)
        {
            var vm = (YingShou_GuKeManagerViewModel)this.BindingContext;

            vm.RefreshCustomer_Command.Execute(false);

            CloseSearchLayout(null, null);
        }
    }
}
