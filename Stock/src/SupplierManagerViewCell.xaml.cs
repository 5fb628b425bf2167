/*
 * A list cell with no logic beyond loading its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class SupplierManagerViewCell : ViewCell
    {
        public SupplierManagerViewCell ()
		{
            
            // Creates the child views the XAML declares.
            InitializeComponent ();
        }
    }
}
