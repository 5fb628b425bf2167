/*
 * A page that shows two lists of Business.Query_PiaoIn rows, one inside layout_草稿单 and one inside
 * layout_审核单, and switches between them with two buttons. The isCaogao flag records which list is
 * showing, so pressing the button that is already active does nothing. Each list is refreshed
 * through a command on the bound InLibTuiHuoViewModel. The command gets false when the list is
 * switched to or the date changes, and true when the last bound item scrolls into view. The
 * end-of-list handlers are attached only after the view model sends "InitEvent". Every handler
 * casts BindingContext to InLibTuiHuoViewModel, so any other binding context throws
 * InvalidCastException.
 */
using Frame;
using System;
using System.Linq;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Xamarin.Essentials;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InLibTuiHuoView : BaseContentPage
    {
        /// <summary>
        /// Starts true to match the styles and layout chosen in the constructor.
        /// </summary>
        bool isCaogao = true;
        public InLibTuiHuoView()
        {
            InitializeComponent();
            HeightRequest = App.ScreenHeight - 60;

            // Each button's look is set by replacing the "SelectBtnStyle" key in its own resource
            // dictionary with one of the page's two styles. Btn_草稿单 therefore starts out selected.
            Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            MessagingCenter.Unsubscribe<InLibTuiHuoViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<InLibTuiHuoViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<InLibTuiHuoViewModel>(this, "OldScrollTop");

            // The handlers are hooked here rather than in the constructor body, so the
            // item-appearing refreshes run only after the view model reports it is ready. The work
            // is posted to the main thread because it changes UI controls, whichever thread sends
            // the message.
            MessagingCenter.Subscribe<InLibTuiHuoViewModel>(this, "InitEvent", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.listViewNew.ItemAppearing += listViewTest_ItemAppearing;
                    this.listViewOld.ItemAppearing += listViewOld_ItemAppearing;
                });
            });

            MessagingCenter.Subscribe<InLibTuiHuoViewModel>(this, "NewScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var bindingcontext = (InLibTuiHuoViewModel)this.BindingContext;
                    if (bindingcontext.PiaoInfos_new != null)
                    {
                        var cnt = bindingcontext.PiaoInfos_new.Count;
                    }
                });
            });
            MessagingCenter.Subscribe<InLibTuiHuoViewModel>(this, "OldScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var bindingcontext = (InLibTuiHuoViewModel)this.BindingContext;
                    if (bindingcontext.PiaoInfos_old != null)
                    {
                        var cnt = bindingcontext.PiaoInfos_old.Count;
                    }
                });
            });
        }

        protected override void OnAppearing()
        {
            ((InLibTuiHuoViewModel)this.BindingContext).TitleView = TopTitleBtnView;
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var bindingcontext = (InLibTuiHuoViewModel)this.BindingContext;

            // Picking a new date reloads the second list with false, the same argument used when
            // switching to that list.
            bindingcontext.RefreshPiaoOld_Command.Execute(false);
        }

        public void OnClick_草稿单(object sender, EventArgs args)
        {
            // Swaps styles and visibility only when the other list is showing, then reloads the
            // list that is now visible.
            if (!isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;
                isCaogao = true;

                var bindingcontext = (InLibTuiHuoViewModel)this.BindingContext;
                bindingcontext.RefreshPiaoNew_Command.Execute(false);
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

                var bindingcontext = (InLibTuiHuoViewModel)this.BindingContext;
                bindingcontext.RefreshPiaoOld_Command.Execute(false);
            }
        }

        private void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var bindingcontext = (InLibTuiHuoViewModel)this.BindingContext;
            if (bindingcontext.PiaoInfos_new != null)
            {
                // Only the row equal to the collection's final element triggers a refresh with
                // true, so earlier rows that appear do nothing. The cast throws if the row is not
                // a Query_PiaoIn.
                if (bindingcontext.PiaoInfos_new.Last() == (Business.Query_PiaoIn)e.Item)
                {
                    bindingcontext.RefreshPiaoNew_Command.Execute(true);
                }
            }
        }

        private void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var bindingcontext = (InLibTuiHuoViewModel)this.BindingContext;
            if (bindingcontext.PiaoInfos_old != null)
            {
                // Does the same end-of-list check for the second list and its refresh command.
                if (bindingcontext.PiaoInfos_old.Last() == (Business.Query_PiaoIn)e.Item)
                {
                    bindingcontext.RefreshPiaoOld_Command.Execute(true);
                }
            }
        }

        private void listViewOld_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with null, and this early
            // return stops that from running EditPiao_Command a second time.
            if (e.SelectedItem == null)
            {
                return;
            }
            ((InLibTuiHuoViewModel)this.BindingContext).EditPiao_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again to reopen it.
            this.listViewOld.SelectedItem = null;
        }

        private void listViewNew_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((InLibTuiHuoViewModel)this.BindingContext).EditPiao_Command.Execute(e.SelectedItem);
            this.listViewNew.SelectedItem = null;
        }
    }
}
