/*
 * Code-behind for a supplier list page that forwards user actions to its
 * YingFu_SupplierManagerViewModel binding context. The view model drives the page through
 * messages: "SupplierSearchCond" toggles the search panel, and "InitEvent" attaches the scroll
 * handler that requests more suppliers. The search panel is shown or hidden by moving SearchLayout
 * between grid rows 0 and 1, with isShow tracking which row it is in.
 */
using Frame;
using System;
using System.Linq;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YingFu_SupplierManagerView : BaseContentPage
    {
        public YingFu_SupplierManagerView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
            
            MessagingCenter.Unsubscribe<YingFu_SupplierManagerViewModel>(this, "InitEvent");

            MessagingCenter.Subscribe<YingFu_SupplierManagerViewModel>(this, "SupplierSearchCond", async sender =>
            {
                OpenOrCloseSearch_Click(null, null);
            });

            MessagingCenter.Subscribe<YingFu_SupplierManagerViewModel>(this, "InitEvent", sender =>
            {
                myListView.ItemAppearing += ListView_ItemAppearing;
            });
            
        }

        /// <summary>
        /// Runs on every appearance and casts BindingContext, so the view model must be bound
        /// before the page is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            ((YingFu_SupplierManagerViewModel)this.BindingContext).TitleView = TopTitleBtnView;
        }


        private void myListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((YingFu_SupplierManagerViewModel)this.BindingContext).SelectSupplier_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again; it raises ItemSelected
            // once more with null, which the check above ignores.
            myListView.SelectedItem = null;
        }

        bool isShow = false;
        private void CloseSearchLayout(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 1);
            isShow = false;
        }

        private void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            // isShow true means SearchLayout sits in row 0; toggling moves it to row 1 and back.
            if (isShow == true)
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

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            
        }

        private void Image_运算符_Tapped(object sender, EventArgs e)
        {
            Picker_运算符.Focus();
           
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            YingFu_SupplierManagerViewModel model = (YingFu_SupplierManagerViewModel)this.BindingContext;
            // Fires when the final loaded item scrolls into view, calling the refresh command with
            // true, whereas the query button passes false.
            if (model.suppliers != null &&
                 model.suppliers.Last() == e.Item
                )
            {
                model.RefreshSupplier_Command.Execute(true);
            }
        }

        private void btn_查询_Clicked(object sender, EventArgs e)
        {
            YingFu_SupplierManagerViewModel model = (YingFu_SupplierManagerViewModel)this.BindingContext;
            model.RefreshSupplier_Command.Execute(false);
            CloseSearchLayout(null, null);
        }
    }
}
