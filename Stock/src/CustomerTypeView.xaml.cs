/*
 * Code-behind for a customer-type page: it passes its title bar to the view model on appearing,
 * and a list tap runs the view model's detail command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerTypeView : BaseContentPage
    {
        public CustomerTypeView ()
        {
            InitializeComponent();
            // Example: a screen height of 800 gives a height request of 740.
            HeightRequest = App.ScreenHeight - 60;
        }

        protected override void OnAppearing()
        {
            (BindingContext as CustomerTypeViewModel).TitleView = TopTitleBtnView;
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            //顾客类型详情
            (BindingContext as CustomerTypeViewModel).QueryCustomerTypeDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again.
            ListView_CustomerType.SelectedItem = null;


        }
    }
}
