/*
 * Passes the tapped warehouse row to the bound ChoosePanDianLibViewModel's QueryLibDetail_Command,
 * which reports the choice and closes the dialog.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePanDianLibView : ContentView
    {
        #region 属性

        #endregion
        public ChoosePanDianLibView()
        {           
            InitializeComponent();
        }
       //盘点单要盘点那个仓库选择
        private void ListView_Libs_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ChoosePanDianLibViewModel model = BindingContext as ChoosePanDianLibViewModel;
            // The tapped Lib is passed on, and a cleared selection arrives as null, which the
            // command ignores.
            model.QueryLibDetail_Command.Execute(e.SelectedItem);
        }
    }
}
