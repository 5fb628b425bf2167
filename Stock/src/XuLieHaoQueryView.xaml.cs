/*
 * Xamarin.Forms page, built from compiled XAML, whose list view drops each selection as soon as it
 * is made.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Business;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class XuLieHaoQueryView : ContentPage
	{
		public XuLieHaoQueryView ()
		{
			InitializeComponent ();
		}

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting null clears the highlight so the same row can be tapped and selected again.
            listview.SelectedItem = null;
        }
    }
}
