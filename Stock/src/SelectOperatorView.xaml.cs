/*
 * Lists operators. A selection passes the chosen Operator to SelectedOperator_Command on the bound
 * SelectOperatorViewModel, then clears the selection.
 */
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectOperatorView : ContentView
    {
        public SelectOperatorView()
        {
            InitializeComponent();
        }

        private void lv_Operators_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below fires this handler again with null. This return ends
            // that second pass.
            if (e.SelectedItem == null)
            {
                return;
            }
            Operator item = (Operator)lv_Operators.SelectedItem;
            (this.BindingContext as SelectOperatorViewModel).SelectedOperator_Command.Execute(item);
            // Clearing the selection lets the same operator be picked again.
            this.lv_Operators.SelectedItem = null;
        }
    }
}
