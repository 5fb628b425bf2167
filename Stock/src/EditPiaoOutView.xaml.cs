/*
 * Code-behind that forwards list taps, row deletions and image taps to the bound
 * EditPiaoOutViewModel or to pickers, and gives the view model the title view when shown.
 */
using Frame;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditPiaoOutView : BaseContentPage
	{
		public EditPiaoOutView()
		{
			InitializeComponent();
			// Page height is the screen height minus 60.
			this.HeightRequest = App.ScreenHeight - 60d;
		}

		private void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var vm = this.BindingContext as EditPiaoOutViewModel;
			vm.EditGoods_Command.Execute(e.SelectedItem);
			// Clearing the selection lets the same row be tapped again.
			this.listview_Zhang.SelectedItem = null;
		}

		private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
		{
			String dGUID = ((sender as MenuItem).CommandParameter).ToString();

			var vm = this.BindingContext as EditPiaoOutViewModel;

			// Finds the row whose GUID matches the menu item's CommandParameter; when none
			// matches, nothing is deleted.
			ZhangOutQuery iRow = Business.Biz_所有业务.libOut_查询.get_By_GUID(new List<ZhangOutQuery>(vm.OutZhangInfos), dGUID);

			if (iRow != null)
			{
				vm.DeleteGoods_Command.Execute(iRow);
			}
		}

		private void Onclick_BuyerImage(Object sender, EventArgs e)
		{
			// Focusing the picker opens its choices.
			this.BuyerPicker.Focus();
		}
		private void Onclick_LibImage(Object sender, EventArgs e)
		{
			this.LibPicker.Focus();
		}
        protected override void OnAppearing()
        {
			(BindingContext as EditPiaoOutViewModel).TitleView = TopTitleBtnView;
        }
    }
}
