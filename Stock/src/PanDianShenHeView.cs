/*
 * Page that hands its TopTitleBtnView to its view model as TitleView each time it appears.
 */
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PanDianShenHeView : Frame.BaseContentPage
	{
		public PanDianShenHeView ()
		{
			InitializeComponent ();
		}
		/// <summary>
		/// BindingContext must already be a PanDianShenHeViewModel here, or the cast throws.
		/// </summary>
		protected override void OnAppearing()
		{
			((PanDianShenHeViewModel)BindingContext).TitleView = TopTitleBtnView;
		}
	}
}
