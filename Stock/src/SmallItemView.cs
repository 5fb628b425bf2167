/*
 * Code-behind for a list page that passes its title button view to the SmallItemViewModel on
 * appearing, runs the view model's detail command for a tapped row, and finds a row by key before
 * running its delete command.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Business;


namespace Stock
{
    public partial class SmallItemView : Frame.BaseContentPage
    {
        public SmallItemView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
        }

        protected override void OnAppearing()
        {
            ((SmallItemViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((SmallItemViewModel)BindingContext).QuerySmallItemDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again; the null event this raises
            // is ignored by the check above.
            smallList.SelectedItem = null;
        }

        void MenuItem_删除本行_Clicked(object sender, EventArgs e)
        {
            var keyID = ((MenuItem)sender).CommandParameter.ToString();
            var vm = (SmallItemViewModel)BindingContext;
            // Returns null when no item matches the key, and then nothing is deleted.
            var smallItem = Biz_所有业务.doc_小资料.get_By_GUID(new List<SmallItems>(vm.ItemData), keyID);
            if (smallItem != null)
            {
                vm.DeleteSmallItem_Command.Execute(smallItem);
            }
            return;
        }
    }
}
