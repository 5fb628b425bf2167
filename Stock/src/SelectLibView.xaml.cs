/*
 * Page code-behind that wires the list to its view model: on appearing it hands the title button
 * view over, and each row pick runs the view model's command with that Lib.
 */
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLibView : Frame.BaseContentPage
    {
        public SelectLibView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            var vm = (SelectLibViewModel)this.BindingContext;
            vm.TitleView = this.TopTitleBtnView;
        }

        void lv_Supplier_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, and this
            // return stops that call from running the command.
            if (e.SelectedItem == null)
            {
                return;
            }

            Lib lib = (Lib)lv_lib.SelectedItem;
            ((SelectLibViewModel)this.BindingContext).SelectedLib_Command.Execute(lib);

            // Clearing the selection lets the same row be picked again.
            lv_lib.SelectedItem = null;
        }

    }


}
