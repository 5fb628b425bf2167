/*
 * Code-behind for a customer list page bound to a CustomerViewModel, which forwards list, search
 * and filter events to the view model's commands. The view model drives the page through
 * MessagingCenter: on "InitEvent" the page attaches its ItemAppearing handler, which asks for more
 * rows once the last loaded customer scrolls into view. Every handler casts BindingContext, so it
 * must be a CustomerViewModel before any event fires.
 */
using System;
using System.Linq;
using Business;
using Xamarin.Forms;
using Frame;
using Xamarin.Essentials;

/* 顾客资料界面 */
namespace Stock
{
    public partial class CustomerView : BaseContentPage
    {
        public bool isShow;
        public CustomerView()
        {   
            InitializeComponent();

            HeightRequest = App.ScreenHeight - 60;

            MessagingCenter.Unsubscribe<CustomerViewModel>(this, "CustomerSearch");
            MessagingCenter.Unsubscribe<CustomerViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<CustomerViewModel>(this, "ScrollTop");

            MessagingCenter.Subscribe<CustomerViewModel>(this, "InitEvent", sender =>
            {
               // The message may arrive off the UI thread, so the handler is attached on the main
               // thread, where the list view must be touched.
               MainThread.BeginInvokeOnMainThread(() =>
               {
                   Customer_listView.ItemAppearing += ListView_ItemAppearing;
              });
            });

            MessagingCenter.Subscribe<CustomerViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
               {
                   CustomerViewModel tmodel = (CustomerViewModel)BindingContext;
                   if (tmodel.CustomersQueries != null)
                   {
                       var count = tmodel.CustomersQueries.Count;
                   }
               });
            });
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            CustomerViewModel tmodel = (CustomerViewModel)BindingContext;
            if (tmodel.CustomersQueries != null)
            {
                // Compares by reference with the last loaded item, so only the final row triggers
                // loading; it passes true, whereas the button and search completion pass false. An
                // empty collection would make Last() throw.
                if (tmodel.CustomersQueries.Last() == e.Item)
                {
                    tmodel.RefreshCustomers_Command.Execute(true);
                }
            }
        }

        private void Customer_listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CustomerViewModel tmodel = (CustomerViewModel)BindingContext;
                tmodel.EditCustomer_Command.Execute(e.SelectedItem);
                // Clearing the selection lets the same row be tapped again; the event this raises
                // has a null item and is skipped by the check above.
                Customer_listView.SelectedItem = null;
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            CustomerViewModel tmodel = (CustomerViewModel)BindingContext;
            tmodel.RefreshCustomers_Command.Execute(false);
        }

        private void SearCh_Completed(object sender, EventArgs e)
        {
            ((CustomerViewModel)BindingContext).RefreshCustomers_Command.Execute(false);
        }

        private void Picker_顾客类型Tapped(object sender, EventArgs e)
        {
            picker_顾客类型.Focus();
        }

        private void Picker_所属区域Tapped(object sender, EventArgs e)
        {
            picker_所属区域.Focus();
        }

        private void DeleteEntryText_Click(object sender, EventArgs e)
        {
            SearchEntry.Text = "";
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SearchEntry.Text != null)
            {
                // The clear button shows only while the search box holds text; null and empty both
                // hide it.
                if (SearchEntry.Text.Equals("")|| SearchEntry.Text.Count() == 0)
                {
                    btn_dele.IsVisible = false;
                }
                else
                {
                    btn_dele.IsVisible = true;
                }
            }
            else
            {
                btn_dele.IsVisible = false;
            }
           
        }

        protected override void OnAppearing()
        {
            var tmodel = (CustomerViewModel)BindingContext;
            // Runs on every appearance, so the view model always holds this page's title view.
            tmodel.TitleView = TopTitleBtnView;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            TopTitleBtnView.ShowQueryLayout(SearchGrid);
            // Opening the query panel resets both filter pickers to their first entry.
            picker_所属区域.SelectedIndex = 0;
            picker_顾客类型.SelectedIndex = 0;
        }
    }
}
