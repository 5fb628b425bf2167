/*
 * Code-behind for a compiled XAML page that, each time it appears, passes its TopTitleBtnView
 * element to the bound view model's TitleView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KuCunQueryDetailView : BaseContentPage
	{
		public KuCunQueryDetailView ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// BindingContext must already be a KuCunQueryDetailViewModel when the page appears.
		/// </summary>
		protected override void OnAppearing()
        {
			(BindingContext as KuCunQueryDetailViewModel).TitleView = TopTitleBtnView;
        }
    }
}
