/*
 * Code-behind for a XAML view whose number entry replaces empty or lone "-" text with "0" on each
 * change, then runs the bound view model's quantity-changed command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangInTuiHuoView : ContentView
    {
        public EditZhangInTuiHuoView()
        {
            InitializeComponent();
        }

        private void Entry_Number_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Without a binding context there is no view model to notify.
            if (BindingContext == null || this == null)
            {
                return;
            }
            if (Entry_Number.Text == null || Entry_Number.Text.Length < 1 || Entry_Number.Text.Equals("") || Entry_Number.Text.Equals("-"))
            {
                // Assigning "0" raises TextChanged again, so the nested call runs the command with
                // "0" before this call does.
                Entry_Number.Text = "0";
            }
            (this.BindingContext as EditZhangInTuiHuoViewModel).Dec数量Changed_Command.Execute(null);
        }
    }
}
