/*
 * Code-behind for a bank list page that sizes itself to the screen and passes title-view and
 * item-selection events to its BankManagerViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 银行列表
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankManagerView : Frame.BaseContentPage
    {
        public BankManagerView()
        {
            InitializeComponent();

            HeightRequest = App.ScreenHeight - 60;
        }
         
        /// <summary>
        /// The BindingContext must already be a BankManagerViewModel, or the cast gives null and
        /// this throws.
        /// </summary>
        protected override void OnAppearing()
        { 
            (BindingContext as BankManagerViewModel).TitleView = TopTitleBtnView;
        }
         
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        { 
            (BindingContext as BankManagerViewModel).QueryBankDetail_Command.Execute(e.SelectedItem);

            // Clearing the selection lets the same bank be tapped again.
            ListView_Bank.SelectedItem = null;
        }
    }
}
