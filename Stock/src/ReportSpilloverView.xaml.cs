/*
 * A page with two switchable lists, each bound to a collection on a ReportSpilloverViewModel,
 * which must be the BindingContext before any handler runs. The isCaogao flag records which layout
 * is visible. The two click handlers restyle the buttons, swap the layouts and run a refresh
 * command with false. The appearing handlers run the same commands with true once the last loaded
 * row comes into view. Selecting a row runs the edit command. The handler for the new list and the
 * date picker handler are attached only after the view model sends "InitEvent".
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Linq;
using Frame;

namespace Stock
{
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportSpilloverView : BaseContentPage
    {
        /// <summary>
        /// Starts true to match the button styles set in the constructor, so a click on the button
        /// that is already active changes nothing.
        /// </summary>
        bool isCaogao = true;

        public ReportSpilloverView()
        {

            InitializeComponent();

            // Sizes the page to the screen height less 60 units.
            HeightRequest = App.ScreenHeight - 60;

            // Replaces each button's own "SelectBtnStyle" resource with a page-level style, so the
            // 草稿单 button shows as selected at start.
            Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            // 工作流相关-------------------------开始
            MessagingCenter.Unsubscribe<ReportSpilloverViewModel>(this, "InitEvent");
            // Removing these subscriptions before adding them keeps one handler per message for
            // this page.
            MessagingCenter.Unsubscribe<ReportSpilloverViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<ReportSpilloverViewModel>(this, "OldScrollTop");

            //绑定成功后的处理
            MessagingCenter.Subscribe<ReportSpilloverViewModel>(this, "InitEvent", (sender) => {

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // These handlers attach UI events, so they are queued onto the main thread.
                    listViewNew.ItemAppearing += listViewTest_ItemAppearing;


                    dp_审核日期.DateSelected += DatePicker_DateSelected;
                });

            });

            MessagingCenter.Subscribe<ReportSpilloverViewModel>(this, "NewScrollTop", (sender) => {

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var viewModel = (ReportSpilloverViewModel)BindingContext;

                    if (viewModel.Piaoinfo_News != null)
                    {
                        if (viewModel.Piaoinfo_News.Count > 0) { }
                    }
                });
               
            });

            MessagingCenter.Subscribe<ReportSpilloverViewModel>(this, "OldScrollTop", (sender) => {

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var viewModel = (ReportSpilloverViewModel)BindingContext;

                    if (viewModel.Piaoinfo_Olds != null)
                    {
                        if (viewModel.Piaoinfo_Olds.Count > 0) { }
                    }
                });
               
            });

            // 工作流相关-------------------------结束
        }


        protected override void OnAppearing()
        {
            // Gives the view model the title view on every appearance; the cast throws if
            // BindingContext is another type.
            var viewModel = (ReportSpilloverViewModel)BindingContext; viewModel.TitleView = TopTitleBtnView;
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var viewModel = (ReportSpilloverViewModel)BindingContext;
            // A new date reloads the 审核单 list with false, whereas the appearing handler passes
            // true when the last row shows.
            viewModel.RefreshPiaoOld_Command.Execute(false);
        }

        public void OnClick_草稿单(object sender, EventArgs args)
        {
            // Runs only when switching away from the other layout, so the refresh fires once per
            // switch.
            if (!isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;
                isCaogao = true;

                var viewModel = (ReportSpilloverViewModel)BindingContext;
                if (viewModel.Piaoinfo_News != null)
                {
                    if (viewModel.Piaoinfo_News.Count > 0) { }
                }
              
                viewModel.RefreshPiaoNew_Command.Execute(false);
            }
        }

        public void OnClick_审核单(object sender, EventArgs args)
        {
            // Mirror of OnClick_草稿单: restyles the buttons, swaps visibility, flips the flag and
            // refreshes the other collection.
            if (isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];


                layout_草稿单.IsVisible = false;
                layout_审核单.IsVisible = true;

                isCaogao = false;

                var viewModel = (ReportSpilloverViewModel)BindingContext;
                viewModel.RefreshPiaoOld_Command.Execute(false);

            }
        }

        private void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (ReportSpilloverViewModel)BindingContext;

            // The appearing item is compared with the collection's last element. For example, with
            // 20 rows loaded, only row 20 appearing runs the command with true.
            if (viewModel.Piaoinfo_News != null && viewModel.Piaoinfo_News.Last() == e.Item)
            {
                viewModel.RefreshPiaoNew_Command.Execute(true);
            }
        }

        private void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (ReportSpilloverViewModel)BindingContext;

            if (viewModel.Piaoinfo_Olds != null && viewModel.Piaoinfo_Olds.Last() == e.Item)
            {
                viewModel.RefreshPiaoOld_Command.Execute(true);
            }
        }

        private void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and that second event
            // returns here.
            if (e.SelectedItem == null)
                return;

            var viewModel = (ReportSpilloverViewModel)BindingContext;
            viewModel.EditPiao_Command.Execute(e.SelectedItem);

            // Clearing the selection lets a tap on the same row raise ItemSelected again.
            listViewOld.SelectedItem = null;

        }

        private void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var viewModel = (ReportSpilloverViewModel)BindingContext;
            viewModel.EditPiao_Command.Execute(e.SelectedItem);

            // Same reset as the other list, so the same row can be chosen again.
            listViewNew.SelectedItem = null;

        }
    }
}
