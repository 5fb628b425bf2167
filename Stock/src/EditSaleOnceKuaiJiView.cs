/*
 * Code-behind whose three entry handlers turn an empty or "-" entry into "0" and then pass the
 * change to the bound EditSaleOnceKuaiJiViewModel. One command, DecChanged_Command, serves all
 * three entries, so each handler first sets CommandName to say which field changed. The order
 * matters: CommandName must be set before the command runs. The view keeps no state of its own;
 * everything goes through the binding context.
 */
using System;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditSaleOnceKuaiJiView : ContentView
    {

        #region 构造函数 
        public EditSaleOnceKuaiJiView()
        {
            InitializeComponent();
        }

        void chk_赠品_CheckedChanged(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Quantity entry: it reports under the name "InUpdate_Customer".
        /// </summary>
        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (this.BindingContext == null || this == null)
                return;

            if (Entry_Number.Text.Length < 1 || Entry_Number.Text.Equals("") || Entry_Number.Text == null || Entry_Number.Text.Equals("-"))
            {
                // Assigning Text raises TextChanged again, so the handler runs once more with "0",
                // which passes this check and reaches the view model.
                Entry_Number.Text = "0";
            }

            
            ((EditSaleOnceKuaiJiViewModel)this.BindingContext).CommandName = "InUpdate_Customer";
            ((EditSaleOnceKuaiJiViewModel)this.BindingContext).DecChanged_Command(null);
        }

        /// <summary>
        /// Payment amount entry: it uses the same normalising as the quantity entry and reports
        /// under "PayAmount_Customer".
        /// </summary>
        void Handle_TextChanged1(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (this.BindingContext == null || this == null)
                return;

            if (pay_Amount_TextBox.Text.Length < 1 || pay_Amount_TextBox.Text.Equals("") || pay_Amount_TextBox.Text == null || pay_Amount_TextBox.Text.Equals("-"))
            {
                pay_Amount_TextBox.Text = "0";
            }

            ((EditSaleOnceKuaiJiViewModel)this.BindingContext).CommandName = "PayAmount_Customer";
            ((EditSaleOnceKuaiJiViewModel)this.BindingContext).DecChanged_Command(null);
        }

        /// <summary>
        /// Rate entry: for example, "12.5" is rewritten to "10", while "9.5" passes through
        /// unchanged.
        /// </summary>
        void Handle_TextChanged2(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (this.BindingContext == null || this == null)
                return;

            if (FavourableRate_TextBox.Text.Length < 1 || FavourableRate_TextBox.Text.Equals("") || FavourableRate_TextBox.Text == null || FavourableRate_TextBox.Text.Equals("-"))
            {
                FavourableRate_TextBox.Text = "0";
            }

            // Values of 10 or more are capped at "10"; a non-numeric entry other than "-" is
            // left as typed.
            if (decimal.TryParse(FavourableRate_TextBox.Text, out decimal rate) && rate >= 10)
            {
                // Rewriting the text fires this handler again; "10" then passes both checks
                // unchanged before the command runs.
                FavourableRate_TextBox.Text = "10";
            }

            ((EditSaleOnceKuaiJiViewModel)this.BindingContext).CommandName = "FavourableRate_Customer";
            ((EditSaleOnceKuaiJiViewModel)this.BindingContext).DecChanged_Command(null);
        }

        #endregion

    }
}
