/*
 * Shows a list of categories with two toggle buttons, Btn_收入 and Btn_支出, and passes user actions
 * to JingYingFenLeiViewModel. Each toggle swaps the shared AlreadySelectBtnStyle and
 * UnSelectBtnStyle resources onto the buttons' SelectBtnStyle key. It then runs Refresh收入_Command
 * with ShouRu or ZhiCu. A "ShowZhiChu" message from the view model does the same as tapping
 * Btn_支出.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JingYingFenLeiView : Frame.BaseContentPage
	{
		public JingYingFenLeiView()
		{
            InitializeComponent();

            // Removing any earlier subscription by this page before subscribing keeps the handler
            // from being registered twice.
            MessagingCenter.Unsubscribe<JingYingFenLeiViewModel>(this, "ShowZhiChu");

			// The page opens with Btn_收入 styled as selected.
			Btn_收入.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];
            Btn_支出.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];

            MessagingCenter.Subscribe<JingYingFenLeiViewModel>(this, "ShowZhiChu", async (sender) =>
            {
				Btn_收入.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];
				Btn_支出.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];

				(this.BindingContext as JingYingFenLeiViewModel).Refresh收入_Command.Execute(Business.JingYingFenLeiType.ZhiCu);
            });

        }
        /// <summary>
        /// The view model receives this page's TopTitleBtnView each time the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            (this.BindingContext as JingYingFenLeiViewModel).TitleView = this.TopTitleBtnView;

        }

        private void Btn_收入_Clicked(object sender, EventArgs e)
        {
			Btn_收入.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];
			Btn_支出.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];

			(this.BindingContext as JingYingFenLeiViewModel).Refresh收入_Command.Execute(Business.JingYingFenLeiType.ShouRu);
        }

        private void Btn_支出_Clicked(object sender, EventArgs e)
        {
			Btn_收入.Resources["SelectBtnStyle"] = this.Resources["UnSelectBtnStyle"];
			Btn_支出.Resources["SelectBtnStyle"] = this.Resources["AlreadySelectBtnStyle"];

			(this.BindingContext as JingYingFenLeiViewModel).Refresh收入_Command.Execute(Business.JingYingFenLeiType.ZhiCu);
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises ItemSelected again, and this check stops that
            // second call from running the edit command.
            if (this.JYFLlistview.SelectedItem == null)
                return;

            (this.BindingContext as JingYingFenLeiViewModel).Edit经营分类_Command.Execute(e.SelectedItem);

            this.JYFLlistview.SelectedItem = null;

        }

    }
}
