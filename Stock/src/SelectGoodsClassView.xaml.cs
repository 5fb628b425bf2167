/*
 * Forwards item selections from the superior and child goods-class lists to commands on the
 * SelectGoodsClassViewModel, which must be the BindingContext.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsClassView : ContentView
    {
        public SelectGoodsClassView()
        {
            InitializeComponent();

            // The next assignment replaces this one, so a screen height of 800 leaves the layout
            // 700 tall.
            this.Thislayout.HeightRequest = App.ScreenHeight - 200;
            this.Thislayout.HeightRequest = App.ScreenHeight - 100;
        }

        private void ListView_上级分类_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing a selection raises this event with null; returning here skips the command.
            if (e.SelectedItem == null) return;
            var model = (GoodsType上级)this.ListView_上级分类.SelectedItem;
            ((SelectGoodsClassViewModel)this.BindingContext).SelectedSuperior_Command.Execute(model);
        }

        private void ListView_下级分类_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            var model = (GoodsTypeQuery)this.ListView_下级分类.SelectedItem;
            ((SelectGoodsClassViewModel)this.BindingContext).SelectedChildren_Command.Execute(model);
        }
    }
}
