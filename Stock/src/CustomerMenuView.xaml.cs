/*
 * Code-behind for a customer menu page with four tabbed lists, switched by tap handlers that show
 * one list and mark its underline. On appearing, it hands the title view to the bound view model.
 * Tapping a list row flips that row's IsShowMain flag. Checking the box marks the view model as
 * savable and runs its save command.
 */
using System;
using Business;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerMenuView : BaseContentPage {

        public CustomerMenuView() {
            InitializeComponent();
        }

        /// <summary>
        /// The cast assumes BindingContext is already a CustomerMenuViewModel when the page
        /// appears; any other context throws here.
        /// </summary>
        protected override void OnAppearing() {
            ((CustomerMenuViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// Each tab handler shows exactly one of the four layouts with a red line and sets the
        /// other three to white, so adding a tab means editing all four handlers.
        /// </summary>
        private void Btn资料_Tapped(object sender, EventArgs e) {
            资料_Layout.IsVisible = true;
            Line_资料.Color = Color.Red;

            开单_Layout.IsVisible = false;
            Line_开单.Color = Color.White;

            查询_Layout.IsVisible = false;
            Line_查询.Color = Color.White;

            设置_Layout.IsVisible = false;
            Line_设置.Color = Color.White;

        }

        private void Btn开单_Tapped(object sender, EventArgs e) {
            资料_Layout.IsVisible = false;
            Line_资料.Color = Color.White;

            开单_Layout.IsVisible = true;
            Line_开单.Color = Color.Red;

            查询_Layout.IsVisible = false;
            Line_查询.Color = Color.White;

            设置_Layout.IsVisible = false;
            Line_设置.Color = Color.White;
        }

        private void Btn查询_Tapped(object sender, EventArgs e) {
            资料_Layout.IsVisible = false;
            Line_资料.Color = Color.White;

            开单_Layout.IsVisible = false;
            Line_开单.Color = Color.White;

            查询_Layout.IsVisible = true;
            Line_查询.Color = Color.Red;

            设置_Layout.IsVisible = false;
            Line_设置.Color = Color.White;
        }

        private void Btn设置_Tapped(object sender, EventArgs e) {
            资料_Layout.IsVisible = false;
            Line_资料.Color = Color.White;

            开单_Layout.IsVisible = false;
            Line_开单.Color = Color.White;

            查询_Layout.IsVisible = false;
            Line_查询.Color = Color.White;

            设置_Layout.IsVisible = true;
            Line_设置.Color = Color.Red;
        }


        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e) {

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            Service_界面跳转.CloseWindows();
        }

        private void BlueCheckBox_CheckedChanged(object sender, bool e) {
            // The exact type comparison means a subclass of CustomerMenuViewModel, or a null
            // context, is ignored.
            if (BindingContext != null && BindingContext.GetType() == typeof(CustomerMenuViewModel)) {
                CustomerMenuViewModel viewModel = (CustomerMenuViewModel)BindingContext;
                // The flag is set before Execute, so the command already sees it as true when it
                // runs.
                viewModel.is允许保存 = true;
                viewModel.SaveMenuBtn_Command.Execute(null);
            }

        }

        private void 查询_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            // Clearing SelectedItem below raises this event again with a null item, and this
            // return ends that second call.
            if (e.SelectedItem == null)
                return;
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            // Resetting the selection lets the same row be tapped again; the first tap sets
            // IsShowMain from false to true and a second tap sets it back.
            查询_Layout.SelectedItem = null;
        }

        private void 设置_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            if (e.SelectedItem == null)
                return;
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            设置_Layout.SelectedItem = null;
        }

        private void 开单_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            if (e.SelectedItem == null)
                return;
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            开单_Layout.SelectedItem = null;
        }

        private void 资料_Layout_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            if (e.SelectedItem == null)
                return;
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            资料_Layout.SelectedItem = null;
        }
    }
}
