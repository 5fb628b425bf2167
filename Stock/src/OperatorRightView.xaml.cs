/*
 * Code-behind for a view of grouped items, one ListView per group. Tapping a group's layout shows
 * or hides its list. Selecting a row flips that item's IsShowMain flag and then clears the
 * selection. The choose-operator button hands off to a command on the bound
 * OperatorRightViewModel.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorRightView : ContentView
    {
        public OperatorRightView()
        {
            // Loads the compiled XAML and assigns the named ListView fields, so it must run before
            // any handler below touches them.
            InitializeComponent();
        }

        /// <summary>
        /// Precondition: BindingContext must be an OperatorRightViewModel; otherwise the as-cast
        /// yields null and calling Execute throws a NullReferenceException.
        /// </summary>
        private void ChooseOperator_Clicked(object sender, EventArgs e)
        {
            (BindingContext as OperatorRightViewModel).ChooseOperator_Command.Execute(null);
        }
        private void ListView_资料_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end of this handler raises ItemSelected again
            // with a null item, and this check ends that second call.
            if (e.SelectedItem==null)
            {
                return;
            }
            ((Business.MenuButtonRight)e.SelectedItem).IsShowMain = !((Business.MenuButtonRight)e.SelectedItem).IsShowMain;
            // Clearing the selection lets the same row be selected again, so tapping one item
            // twice flips IsShowMain and then flips it back.
            ListView_资料.SelectedItem = null;
        }
        /// <summary>
        /// Same toggle-then-clear steps as the 资料 list, applied to the 采购 list.
        /// </summary>
        private void ListView_采购_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((Business.MenuButtonRight)e.SelectedItem).IsShowMain = !((Business.MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_采购.SelectedItem = null;
        }
        private void ListView_销售_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((Business.MenuButtonRight)e.SelectedItem).IsShowMain = !((Business.MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_销售.SelectedItem = null;
        }
        /// <summary>
        /// Same toggle-then-clear steps, applied to the 财务 list.
        /// </summary>
        private void ListView_财务_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((Business.MenuButtonRight)e.SelectedItem).IsShowMain = !((Business.MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_财务.SelectedItem = null;
        }
        private void ListView_库存_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((Business.MenuButtonRight)e.SelectedItem).IsShowMain = !((Business.MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_库存.SelectedItem = null;
        }
        private void ListView_其他_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((Business.MenuButtonRight)e.SelectedItem).IsShowMain = !((Business.MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_其他.SelectedItem = null;
        }
        /// <summary>
        /// Same toggle-then-clear steps, applied to the 业务 list.
        /// </summary>
        private void ListView_业务_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            ((Business.MenuButtonRight)e.SelectedItem).IsShowMain = !((Business.MenuButtonRight)e.SelectedItem).IsShowMain;
            ListView_业务.SelectedItem = null;
        }
        /// <summary>
        /// Each Layout handler inverts its list's current IsVisible, so repeated taps alternate
        /// hidden and shown from whatever state the XAML set.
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
            // Same inversion for the 其他 list, which collapses or expands it.
            ListView_其他.IsVisible = !ListView_其他.IsVisible;
        }
    }
}
