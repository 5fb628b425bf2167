/*
 * Shows two lists of InLibViewModel items, PiaoInfos_new in listViewNew and PiaoInfos_old in
 * listViewOld, and switches between them with two buttons, tracked by isCaogao. The page's
 * BindingContext must be an InLibViewModel, because every handler casts it and calls its commands.
 * Switching tabs and picking a date run a refresh command with false. Reaching the last row of a
 * list runs that list's refresh command with true. Tapping a row runs EditPiao_Command.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Frame;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InLibView : BaseContentPage
    {
        /// <summary>
        /// Starts true to match the button styles set in the constructor. The click handlers check
        /// it, so tapping the tab that is already active does nothing and triggers no refresh.
        /// </summary>
        bool isCaogao = true;
        public InLibView()
        {
            InitializeComponent();
            HeightRequest = App.ScreenHeight - 60;
            Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            MessagingCenter.Unsubscribe<InLibViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<InLibViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<InLibViewModel>(this, "OldScrollTop");
            // The ItemAppearing handlers are attached only when the view model sends "InitEvent",
            // so no paging refresh can fire before then.
            MessagingCenter.Subscribe<InLibViewModel>(this, "InitEvent", (sender) =>
            {
                // The message may arrive on any thread, so attaching to the list view events is
                // queued on the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    listViewNew.ItemAppearing += listViewTest_ItemAppearing;
                    listViewOld.ItemAppearing += listViewOld_ItemAppearing;
                });
            });
            MessagingCenter.Subscribe<InLibViewModel>(this, "NewScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var id = BindingContext as InLibViewModel;
                    if (id.PiaoInfos_new != null)
                    {
                        var t = id.PiaoInfos_new.Count;
                    }
                });
            });
            MessagingCenter.Subscribe<InLibViewModel>(this, "OldScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var id = BindingContext as InLibViewModel;
                    if (id.PiaoInfos_old != null)
                    {
                        var t = id.PiaoInfos_old.Count;
                    }
                });
            });
        }
        /// <summary>
        /// Each time the page appears, the view model gets the current TopTitleBtnView.
        /// </summary>
        protected override void OnAppearing()
        {
            var vm = BindingContext as InLibViewModel;
            vm.TitleView = TopTitleBtnView;
        }
        /// <summary>
        /// Only the old list is reloaded here, with false, whichever tab is showing.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var mm = BindingContext as InLibViewModel;
            mm.RefreshPiaoOld_Command.Execute(false);
        }
        /// <summary>
        /// The style swap, layout visibility, flag and refresh run only when switching away from
        /// the other tab.
        /// </summary>
        public void OnClick_草稿单(object sender, EventArgs args)
        {
            if (!isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;
                isCaogao = true;
                var vm = BindingContext as InLibViewModel;
                vm.RefreshPiaoNew_Command.Execute(false);
            }
        }
        public void OnClick_审核单(object sender, EventArgs args)
        {
            if (isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                layout_草稿单.IsVisible = false;
                layout_审核单.IsVisible = true;
                isCaogao = false;
                var vm = BindingContext as InLibViewModel;
                vm.RefreshPiaoOld_Command.Execute(false);
            }
        }

        /// <summary>
        /// Runs the command only for the last row, compared by reference. For example, with 20
        /// items, only the 20th item appearing runs RefreshPiaoNew_Command with true.
        /// </summary>
        void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = BindingContext as InLibViewModel;
            if (vm.PiaoInfos_new != null && vm.PiaoInfos_new.Last() == e.Item)
            {
                vm.RefreshPiaoNew_Command.Execute(true);
            }
        }
        void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = BindingContext as InLibViewModel;
            if (vm.PiaoInfos_old != null && vm.PiaoInfos_old.Last() == e.Item)
            {
                vm.RefreshPiaoOld_Command.Execute(true);
            }
        }
        /// <summary>
        /// Setting SelectedItem to null raises this event again with a null item, which the first
        /// check ignores. Clearing the selection lets the same row be tapped again.
        /// </summary>
        void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) { return; }
            var vm = BindingContext as InLibViewModel;
            vm.EditPiao_Command.Execute(e.SelectedItem);
            ((ListView)sender).SelectedItem = null;
        }
        void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) { return; }
            var vm = BindingContext as InLibViewModel;
            vm.EditPiao_Command.Execute(e.SelectedItem);
            ((ListView)sender).SelectedItem = null;
        }
    }
}
