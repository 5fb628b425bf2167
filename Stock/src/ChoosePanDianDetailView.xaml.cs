/*
 * Forwards each list selection from this view to its view model's selection command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePanDianDetailView : ContentView
    {
        public ChoosePanDianDetailView()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<ChoosePanDianDetailViewModel>(this, "testselectgoods", async (sender) =>
            {

                return;
            });
        }

      

        /// <summary>
        /// Throws if the binding context is not a ChoosePanDianDetailViewModel; a cleared selection
        /// passes a null item to the command.
        /// </summary>
        private void ListView_PanDianDetail_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ChoosePanDianDetailViewModel)this.BindingContext).SelectedLibDetail_Command.Execute(e.SelectedItem);
        }
    }
}
