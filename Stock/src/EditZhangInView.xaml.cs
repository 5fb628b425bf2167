/*
 * Xamarin.Forms view with number and money entry fields; tapping either one extends its selection
 * over its whole text.
 */
using System;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditZhangInView : ContentView
	{
        public EditZhangInView ()
		{
			InitializeComponent ();
		}

        private void EntryNumber_Tapped(object sender, EventArgs e)
        {
            // Selection length equals the text's character count, so typing can replace the
            // current value.
            Entry_Number.SelectionLength = Entry_Number.Text.Length;
        }

        private void EntryMoney_Tapped(object sender, EventArgs e)
        {
            Entry_Money.SelectionLength = Entry_Money.Text.Length;
        }
	}
}
