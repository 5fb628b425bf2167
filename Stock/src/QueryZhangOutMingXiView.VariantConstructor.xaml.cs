/*
 * Constructs the page from its compiled XAML, then calls SetBind_QueryZhangOut.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Frame;
using Xamarin.Essentials;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QueryZhangOutMingXiView : BaseContentPage
	{
		public QueryZhangOutMingXiView ()
		{
			InitializeComponent ();

            // Runs after InitializeComponent, so XAML-defined elements already exist.
            SetBind_QueryZhangOut();
		}
	}
}
