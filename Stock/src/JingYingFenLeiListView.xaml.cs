/*
 * Page that shows a list, sends each tapped item to its view model's selection command, and gives
 * the view model its title button view when it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JingYingFenLeiListView : BaseContentPage
    {
        public JingYingFenLeiListView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight;
        }


        protected override void OnAppearing()
        {

            (this.BindingContext as JingYingFenLeiListViewModel).TitleView = this.TopTitleBtnView;
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            (this.BindingContext as JingYingFenLeiListViewModel).SelectJYFL_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same item be tapped again; the null selection event
            // this raises stops at the check above.
            this.list_jyfl.SelectedItem = null;
        }
    }
}
