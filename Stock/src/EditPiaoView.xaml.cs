/*
 * Code-behind for an editing page that passes row taps and context-menu deletes to commands on the
 * EditPiaoViewModel set as BindingContext. When the page appears, it also gives that view model
 * the title-bar view.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	/// <summary>
	/// 买入 票界面
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditPiaoView : Frame.BaseContentPage
	{
		public EditPiaoView()
		{
			InitializeComponent();
			HeightRequest = App.ScreenHeight - 60;
		}


		private void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// The null case must be skipped because clearing SelectedItem below raises this event
			// again with a null item.
			if (e.SelectedItem == null)
			{
				return;
			}

			(this.BindingContext as EditPiaoViewModel).EditZhangIn_Command.Execute(e.SelectedItem);
			// 让它被选中之后，还能继续被选中
			listview_Zhang.SelectedItem = null;  
		}


		protected override void OnAppearing()
		{
			(this.BindingContext as EditPiaoViewModel).TitleView = TopTitleBtnView;
		}

		private void Onclick_BuyerImage(object sender, EventArgs args)
		{
			// Focusing the picker opens its choice list, so tapping the image works like tapping
			// the picker.
			BuyerPicker.Focus();
		}
		private void Onclick_LibImage(object sender, EventArgs args)
		{
			LibPicker.Focus();
		}
		// 删除数据
		private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
		{
			// 根据传来的槽的特别Key进行搜索
			var guid = (((MenuItem) sender).CommandParameter).ToString();
			var model = this.BindingContext as EditPiaoViewModel;
			// The row is found by the guid from CommandParameter in a copy of InZhangInfos; if no
			// row matches, nothing is deleted.
			var item  = Business.Biz_所有业务.libIn_查询.getByGuid(new List<Business.Query_ZhangIn>(model.InZhangInfos), guid);
			if (item != null)
			{
				// 删除该槽
				model.DeleteZhangIn_Command.Execute(item);
			}

		}
    }
}
