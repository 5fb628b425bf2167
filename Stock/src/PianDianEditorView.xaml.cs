/*
 * Code-behind for a page that sizes itself to the screen height, passes each tapped list row to
 * the view model's EditGoods_Command and hands the view model its title view when shown; the
 * BindingContext must be a PianDianEditorViewModel.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PianDianEditorView : Frame.BaseContentPage
    {
        public PianDianEditorView()
        {
            InitializeComponent();

            this.HeightRequest = App.ScreenHeight;
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (this.PandianListView.SelectedItem is null)
            {
                return;
            }

            ((PianDianEditorViewModel)this.BindingContext).EditGoods_Command.Execute(e.SelectedItem);
            // Clearing lets the same row be tapped again; it raises ItemSelected once more with
            // null, which the early return ignores.
            this.PandianListView.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            ((PianDianEditorViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
        }

        private void PandianListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
        }
    }
}
