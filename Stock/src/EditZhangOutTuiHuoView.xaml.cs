/*
 * Quantity entry handler: it turns a null, empty or "-" entry into "0" and then runs the bound
 * view model's Dec数量Changed_Command. Here the null test comes first, so a null Text is replaced
 * before its Length is read.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangOutTuiHuoView : ContentView
    {

        #region 构造函数 
        public EditZhangOutTuiHuoView()
        {
            InitializeComponent();

        }

        void chk_赠品_CheckedChanged(object sender, bool e)
        {

        }

        void Entry_Number_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (this.BindingContext == null || this == null)
                return;

            if (Entry_Number.Text == null || Entry_Number.Text.Length < 1 || Entry_Number.Text.Equals("") || Entry_Number.Text.Equals("-"))
            {
                // Setting Text raises TextChanged again, and the command then also runs for the
                // "0" value.
                Entry_Number.Text = "0";
            }


            ((EditZhangOutTuiHuoViewModel)this.BindingContext).Dec数量Changed_Command.Execute(null);
        }
        #endregion
    }
}
