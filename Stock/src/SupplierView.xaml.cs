/*
 * Code-behind for a supplier list page that passes list and search events to the SupplierViewModel
 * set as its BindingContext. Reaching the last list item runs RefreshSupplier_Command with true,
 * and finishing a search runs it with false. Tapping a supplier runs EditSupplier_Command. The
 * load-on-scroll handler is attached only when the view model sends "InitEvent" through
 * MessagingCenter. The clear button beside the search entry is shown only while the entry has
 * text.
 */
namespace Stock
{
    using Acr.UserDialogs;
    using Business;
    using SkiaSharp;
    using System;
    using System.Linq;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Color = Xamarin.Forms.Color;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierView : global::Frame.BaseContentPage
    {
        bool isShow = false;
        
        public SupplierView()
        {
            InitializeComponent();
            // The page is 60 units shorter than the screen height stored on App.
            HeightRequest = App.ScreenHeight - 60;
            MessagingCenter.Unsubscribe<SupplierViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<SupplierViewModel>(this, "ScrollTop");
            // The handler is attached on the main thread because it changes a UI control.
            MessagingCenter.Subscribe<SupplierViewModel>(this, "InitEvent", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ListView_Supplier.ItemAppearing += ListView_Supplier_ItemAppearing;
                });
            });

            MessagingCenter.Subscribe<SupplierViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    SupplierViewModel Data = (SupplierViewModel)this.BindingContext;
                    int numb = 0;
                    if (Data.Suppliers != null)
                    {
                        numb = Data.Suppliers.Count;
                    }
                });
            });
        }

        /// <summary>
        /// BindingContext must already be a SupplierViewModel by now, or the cast throws.
        /// </summary>
        protected override void OnAppearing()
        {
            ((SupplierViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        //供应商视图 加载更多数据
        private void ListView_Supplier_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            SupplierViewModel Data = (SupplierViewModel)this.BindingContext;
            //加载新数据 
            if ((Data.Suppliers != null) && Data.Suppliers.Last() == e.Item)
            {
                // This passes true, while finishing a search passes false.
                Data.RefreshSupplier_Command.Execute(true);
            }
        }

        private void ListView_Supplier_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with null, and this check
            // ignores that call.
            if (e.SelectedItem == null)
                return;
            SupplierViewModel Data = (SupplierViewModel)this.BindingContext;
            Data.EditSupplier_Command.Execute(e.SelectedItem);
            // ItemSelected fires only when the selection changes, so clearing it lets the same
            // supplier be tapped again.
            ListView_Supplier.SelectedItem = null;
        }

        private void SearCh_Completed(object sender, EventArgs e)
        {
            SupplierViewModel Data = (SupplierViewModel)this.BindingContext;
            Data.RefreshSupplier_Command.Execute(false);
        }

        private void DeleteEntryText_Click(object sender, EventArgs e)
        {
            // Setting empty text raises TextChanged, which then hides the clear button.
            SearchEntry.Text = "";
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SearchEntry.Text != null)
            {
                if (!SearchEntry.Text.Equals("") && SearchEntry.Text.Count() != 0)
                {
                    btn_dele.IsVisible = true;
                }
                else
                {
                    btn_dele.IsVisible = false;
                }
            }
            else
            {
                btn_dele.IsVisible = false;
            }
        }
    }
}
