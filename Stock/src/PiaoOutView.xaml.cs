/*
 * Code-behind for a page with two list tabs, 草稿单 and 审核单, switched by two buttons. The field
 * isCaogao records which tab is shown; each tab click swaps the button styles and layout
 * visibility, then asks the view model to refresh that tab's list. When the view model sends
 * "InitEvent", the page attaches the load-more handlers for both lists and the date-picker handler
 * on the main thread. Tapping a row passes it to the edit command. Each handler casts
 * BindingContext directly, so it must be a PiaoOutViewModel before any event fires.
 */
using System;
using System.Linq;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutView : BaseContentPage
    {
        /// <summary>
        /// True while the 草稿单 tab is shown. It starts true to match the styles set in the
        /// constructor, and both click handlers test it so that tapping the active tab does
        /// nothing.
        /// </summary>
        bool isCaogao = true;
        public PiaoOutView()
        {
            InitializeComponent();

            HeightRequest = App.ScreenHeight - 60;

            // Overriding each button's local "SelectBtnStyle" resource restyles it, so the 草稿单
            // button starts out highlighted.
            Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];

            MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "OldScrollTop");
            //订阅业务
            MessagingCenter.Subscribe<PiaoOutViewModel>(this, "InitEvent", (sender) =>
            {
                // The handlers are attached only when the view model sends "InitEvent", so
                // scrolling and date changes have no effect before then. Attaching them inside the
                // main-thread callback keeps them on the UI thread whichever thread sent the
                // message.
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => {

                    //加载更多
                    listViewNew.ItemAppearing += listViewTest_ItemAppearing;
                    listViewOld.ItemAppearing += listViewOld_ItemAppearing;

                    dp_审核单日期.DateSelected += DatePicker_DateSelected;
                });

            });
            //业务员回到顶部
            MessagingCenter.Subscribe<PiaoOutViewModel>(this, "NewScrollTop", (sender) =>
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => {
                    var _bind = (PiaoOutViewModel)BindingContext;
                    if (_bind.Piaoinfo_News != null && _bind.Piaoinfo_News.Count > 0)
                    {
                    }
                });

            });
            //业务员回到顶部
            MessagingCenter.Subscribe<PiaoOutViewModel>(this, "OldScrollTop", (sender) =>
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    var _bind = (PiaoOutViewModel)BindingContext;
                    if (_bind.Piaoinfo_Olds != null && _bind.Piaoinfo_Olds.Count > 0)
                    {
                    }
                });

            });
        }
        /// <summary>
        /// Hands the title button view to the view model each time the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            ((PiaoOutViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// 日期选择回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var _bind = (PiaoOutViewModel)BindingContext;
            // Passes false, as the tab switches do, so that choosing a new date refreshes the 审核单
            // list rather than loading more rows.
            _bind.RefreshPiaoOld_Command.Execute(false);
            if (_bind.Piaoinfo_Olds != null && _bind.Piaoinfo_Olds.Count > 0)
            {
            }
        }
        /// <summary>
        /// 草稿单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnClick_草稿单(object sender, EventArgs args)
        {
            if (!isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;
                isCaogao = true;
                var _bind = (PiaoOutViewModel)BindingContext;
                if (_bind.Piaoinfo_News != null && _bind.Piaoinfo_News.Count > 0)
                {
                }
                // Refreshes with false only when the tab actually changes, because of the isCaogao
                // guard above.
                _bind.RefreshPiaoNew_Command.Execute(false);
            }
        }
        /// <summary>
        /// 审核单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnClick_审核单(object sender, EventArgs args)
        {
            if (isCaogao)
            {
                Btn_草稿单.Resources["SelectBtnStyle"] = Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = Resources["AlreadySelectBtnStyle"];
                layout_草稿单.IsVisible = false;
                layout_审核单.IsVisible = true;
                isCaogao = false;
                var _bind = (PiaoOutViewModel)BindingContext;
                if (_bind.Piaoinfo_Olds != null && _bind.Piaoinfo_Olds.Count > 0)
                {
                }
                // Reloads the 审核单 list on switching to it.
                _bind.RefreshPiaoOld_Command.Execute(false);
            }
        }
        private void listViewTest_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var _bind = (PiaoOutViewModel)BindingContext;
            // Compares the appearing row by reference with the last loaded item. For example, with
            // 20 rows loaded, only the appearance of row 20 calls the command with true, and rows
            // 1 to 19 do nothing.
            if (_bind.Piaoinfo_News != null && _bind.Piaoinfo_News.Last() == e.Item)
            {
                _bind.RefreshPiaoNew_Command.Execute(true);
            }
        }
        private void listViewOld_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var _bind = (PiaoOutViewModel)BindingContext;
            // The same load-more check as for the 草稿单 list, applied to the 审核单 list.
            if (_bind.Piaoinfo_Olds != null && _bind.Piaoinfo_Olds.Last() == e.Item)
            {
                _bind.RefreshPiaoOld_Command.Execute(true);
            }
        }
        void listViewOld_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises ItemSelected again with null, and this return
            // absorbs that second call.
            if (e.SelectedItem == null)
                return;
            var _bind = (PiaoOutViewModel)BindingContext;

            _bind.EditPiao_Command.Execute(e.SelectedItem);
            // Resetting the selection lets the same row be tapped again to reopen it.
            listViewOld.SelectedItem = null;
        }
        void listViewNew_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            var _bind = (PiaoOutViewModel)BindingContext;

            _bind.EditPiao_Command.Execute(e.SelectedItem);
            // Resets the selection as in the 审核单 handler, so the row can be tapped again.
            listViewNew.SelectedItem = null;
        }
    }
}
