/*
 * Code-behind for a page that edits an operator, with a data panel and a rights panel switched by
 * two menu buttons. The constructor opens on the data panel, and OnAppearing hands the title bar
 * view to the EditOperatorViewModel bound as BindingContext. Switching panels swaps which style
 * each button's "SelectBtnStyle" resource points at and flips the visibility of the two layouts.
 * On the rights panel, category headers show or hide their lists, and tapping a row flips that
 * item's IsShowMain flag.
 */
using System;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditOperatorView : BaseContentPage
    {
        public EditOperatorView()
        {
            // Named elements are only usable after InitializeComponent, so it must come before any
            // line below that touches them.
            InitializeComponent();
            Init();
            // The layout is 60 units shorter than the screen, so a screen height of 800 gives 740.
            ThisLayout.HeightRequest = App.ScreenHeight - 60;
            // Starting state matches what Data_click sets, so the data panel is the one shown
            // first.
            MenuButton_Data.Resources["SelectBtnStyle"] = Resources["Selected_Style"];
            MenuButton_Right.Resources["SelectBtnStyle"] = Resources["UnSelected_Style"];
            Layout_data.IsVisible = true;
            Layout_right.IsVisible = false;
        }

        /// <summary>
        /// Runs on every appearance, so the view model always holds the current title bar view.
        /// </summary>
        protected override void OnAppearing()
        {
            ((EditOperatorViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        private void Picker_性别_Onclick(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list, so tapping the surrounding control
            // acts like tapping the picker.
            Picker_性别.Focus();
        }

        private void Data_click(object sender, EventArgs e)
        {
            MenuButton_Data.Resources["SelectBtnStyle"] = Resources["Selected_Style"];
            MenuButton_Right.Resources["SelectBtnStyle"] = Resources["UnSelected_Style"];
            Layout_data.IsVisible = true;
            Layout_right.IsVisible = false;
        }

        private void Right_click(object sender, EventArgs e)
        {
            // For a new operator, the view model's Switch_RightManager_Command runs instead, and
            // the method returns before any style or visibility changes. A null BindingContext
            // falls through to the normal switch.
            if (BindingContext != null)
            {
                var vm = (EditOperatorViewModel)BindingContext;
                if (vm.IsCreateNew)
                {
                    vm.Switch_RightManager_Command.Execute(null);
                    return;
                }
            }
            
            MenuButton_Data.Resources["SelectBtnStyle"] = Resources["UnSelected_Style"];
            MenuButton_Right.Resources["SelectBtnStyle"] = Resources["Selected_Style"];
            Layout_data.IsVisible = false;
            Layout_right.IsVisible = true;
        }

        #region Right Manager
        private void ListView_资料_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with a null item, and this guard
            // stops that second call from casting null.
            if (e.SelectedItem == null) 
            {
                return;
            }
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            // Resetting the selection lets the same row be tapped again to toggle it back.
            ListView_资料.SelectedItem = null;
        }
        /// <summary>
        /// Same toggle-and-clear pattern as the handler above, applied to its own list.
        /// </summary>
        private void ListView_采购_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_采购.SelectedItem = null;
        }
        private void ListView_销售_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_销售.SelectedItem = null;
        }
        private void ListView_财务_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_财务.SelectedItem = null;
        }
        private void ListView_库存_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_库存.SelectedItem = null;
        }
        private void ListView_其他_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_其他.SelectedItem = null;
        }
        private void ListView_业务_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((MenuButtonRight)e.SelectedItem).IsShowMain = !((MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_业务.SelectedItem = null;
        }
        /// <summary>
        /// Each call inverts the list's visibility, so a second tap on the header hides a list the
        /// first tap showed.
        /// </summary>
        private void Layout_资料(object sender, EventArgs e)
        {
            ListView_资料.IsVisible = !ListView_资料.IsVisible;
        }

        private void Layout_采购(object sender, EventArgs e)
        {
            ListView_采购.IsVisible = !ListView_采购.IsVisible;
        }

        private void Layout_销售(object sender, EventArgs e)
        {
            ListView_销售.IsVisible = !ListView_销售.IsVisible;
        }

        private void Layout_财务(object sender, EventArgs e)
        {
            ListView_财务.IsVisible = !ListView_财务.IsVisible;
        }

        private void Layout_库存(object sender, EventArgs e)
        {
            ListView_库存.IsVisible = !ListView_库存.IsVisible;
        }

        private void Layout_其他(object sender, EventArgs e)
        {
            ListView_其他.IsVisible = !ListView_其他.IsVisible;
        }
        #endregion
    }
}
