/*
 * Constructs the page by loading its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Frame;
using Xamarin.Forms.PlatformConfiguration;
using Plugin.Media;
using Plugin.Media.Abstractions;


using Xamarin.Essentials;

using Business;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditPiaoInTuiHuoView : BaseContentPage
	{

		public EditPiaoInTuiHuoView()
		{
			// Named XAML elements stay unset until this call, so any code using them must run
			// afterwards.
			InitializeComponent();
		}
	}
}
