/*
 * Code-behind for a page that shows two lists from PiaoOutTuiHuoViewModel, one in layout_草稿单 and
 * one in layout_审核单, and switches between them with two buttons. The isCaogao flag records which
 * list is visible. Each switch restyles the buttons, swaps visibility and runs that list's refresh
 * command with false. Reaching the last item of a list runs the same command with true, and
 * tapping an item passes it to EditPiao_Command. Every handler casts BindingContext to
 * PiaoOutTuiHuoViewModel, so that view model must be the context before any event fires.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Business;
using Frame;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutTuiHuoView : BaseContentPage
    {
        /// <summary>
        /// True while the layout_草稿单 list is shown; it starts true to match the button styles set
        /// in the constructor.
        /// </summary>
        bool isCaogao = true;
        public PiaoOutTuiHuoView()
        {
            InitializeComponent();
            HeightRequest = App.ScreenHeight - 60;
            // The initial state marks Btn_草稿单 as selected and Btn_审核单 as unselected, which must
            // agree with isCaogao starting true.
            Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
            //消息订阅

            MessagingCenter.Unsubscribe<PiaoOutTuiHuoViewModel>(this, "InitEvent");
            // Removing this page's earlier subscriptions before adding new ones keeps each message
            // handler from being registered twice for the same page.
            MessagingCenter.Unsubscribe<PiaoOutTuiHuoViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<PiaoOutTuiHuoViewModel>(this, "OldScrollTop");

            // dp_审核日期 is wired to DatePicker_DateSelected only when the view model sends
            // InitEvent, so date changes made before that message do not refresh the list.
            MessagingCenter.Subscribe<PiaoOutTuiHuoViewModel>(this, "InitEvent", (sender) =>
            {
                // The message can arrive off the UI thread, and controls may only be changed on
                // the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    dp_审核日期.DateSelected += DatePicker_DateSelected;
                });
            });
            MessagingCenter.Subscribe<PiaoOutTuiHuoViewModel>(this, "NewScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PiaoOutTuiHuoViewModel viewModel = (PiaoOutTuiHuoViewModel)BindingContext;
                    if (viewModel.Piaoinfo_News != null)
                    {
                        if (viewModel.Piaoinfo_News.Count != 0)
                        {
                        }
                    }
                });
            });
            MessagingCenter.Subscribe<PiaoOutTuiHuoViewModel>(this, "OldScrollTop", (sender) =>
            {

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PiaoOutTuiHuoViewModel viewModel = (PiaoOutTuiHuoViewModel)BindingContext;
                    if (viewModel.Piaoinfo_Olds != null)
                    {
                        if (viewModel.Piaoinfo_Olds.Count != 0)
                        {
                        }
                    }
                });
            });
        }

        //从某个页面跳入该页面，要执行的动作
        protected override void OnAppearing()
        {
            ((PiaoOutTuiHuoViewModel)BindingContext).TitleView = TopTitleBtnView;
        }
        /// <summary>
        /// Reloads the layout_审核单 list by running RefreshPiaoOld_Command with false, the same
        /// argument used when switching to that list, not the true used when scrolling to its end.
        /// </summary>
        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            PiaoOutTuiHuoViewModel vm = (PiaoOutTuiHuoViewModel)BindingContext;
            vm.RefreshPiaoOld_Command.Execute(false);
            if (vm.Piaoinfo_Olds != null)
            {
                if (vm.Piaoinfo_Olds.Count != 0)
                {
                }
            }


        }

        public void OnClick_草稿单(Object sender, EventArgs args)
        {
            // Acts only when the other list is showing, so tapping the already selected button
            // does not reload anything.
            if (isCaogao == false)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;
                isCaogao = true;

                PiaoOutTuiHuoViewModel ViewModel = (PiaoOutTuiHuoViewModel)BindingContext;
                if (ViewModel.Piaoinfo_News != null)
                {
                    if (ViewModel.Piaoinfo_News.Count != 0)
                    {
                    }
                }
                // The draft list is refreshed with false each time it becomes visible again.
                ViewModel.RefreshPiaoNew_Command.Execute(false);

            }

        }
        public void OnClick_审核单(Object sender, EventArgs args)
        {
            // Mirror of OnClick_草稿单: acts only when the draft list is showing.
            if (isCaogao == true)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                layout_草稿单.IsVisible = false;
                layout_审核单.IsVisible = true;
                isCaogao = false;

                PiaoOutTuiHuoViewModel ViewModel = (PiaoOutTuiHuoViewModel)BindingContext;
                if (ViewModel.Piaoinfo_Olds != null)
                {
                    if (ViewModel.Piaoinfo_Olds.Count != 0)
                    {
                    }
                }
                ViewModel.RefreshPiaoOld_Command.Execute(false);
            }
        }


        /// <summary>
        /// When the item coming into view is the last one in Piaoinfo_News (compared by reference),
        /// RefreshPiaoNew_Command runs with true; other items do nothing.
        /// </summary>
        void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            PiaoOutTuiHuoViewModel ViewModel = (PiaoOutTuiHuoViewModel)BindingContext;
            if (ViewModel.Piaoinfo_News != null)
            {
                if (ViewModel.Piaoinfo_News.Last() == e.Item)
                {
                    ViewModel.RefreshPiaoNew_Command.Execute(true);
                }
            }
        }

        /// <summary>
        /// Same end-of-list check for Piaoinfo_Olds, running RefreshPiaoOld_Command with true.
        /// </summary>
        void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            PiaoOutTuiHuoViewModel ViewModel = (PiaoOutTuiHuoViewModel)BindingContext;
            if (ViewModel.Piaoinfo_Olds != null)
            {
                if (ViewModel.Piaoinfo_Olds.Last() == e.Item)
                {
                    ViewModel.RefreshPiaoOld_Command.Execute(true);
                }
            }
        }

        void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this early return
            // ignores that second call.
            if (e.SelectedItem == null)
            {
                return;
            }

            PiaoOutTuiHuoViewModel ViewModel = (PiaoOutTuiHuoViewModel)BindingContext;
            ViewModel.EditPiao_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same item be tapped again to reopen it.
            listViewOld.SelectedItem = null;
        }

        void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            PiaoOutTuiHuoViewModel ViewModel = (PiaoOutTuiHuoViewModel)BindingContext;
            ViewModel.EditPiao_Command.Execute(e.SelectedItem);
            // Reset for the same reason as in listViewOld_ItemSelected.
            listViewNew.SelectedItem = null;
        }
    }
}
