/*
 * Code-behind that passes user actions to the EditSpilloverViewModel in BindingContext, which must
 * be that type or the casts throw. Tapped rows go to the edit command, context-menu deletes find
 * their row by guid, and audit clicks are throttled.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditSpilloverView : Frame.BaseContentPage
	{
		/// <summary>
		/// Time of the last audit run; MinValue means it has not run yet.
		/// </summary>
		private DateTime NextTime = DateTime.MinValue;
		public EditSpilloverView()
		{
			InitializeComponent();
			HeightRequest = App.ScreenHeight - 60;
		}
		void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null) { return; }
			EditSpilloverViewModel evm = (EditSpilloverViewModel)BindingContext;
			evm.EditZhangIn_Command.Execute(e.SelectedItem);
			// Clearing the selection lets the same row be tapped again; the resulting null
			// selection is ignored by the check above.
			listview_Zhang.SelectedItem = null;
		}
		protected override void OnAppearing()
		{
			EditSpilloverViewModel evm = (EditSpilloverViewModel)BindingContext;
			evm.TitleView = TopTitleBtnView;
		}
		private void Onclick_LibImage(object sender, EventArgs args)
		{
			var v = LibPicker as VisualElement;
			v.Focus();
		}

		#region 删除报溢单商品
		private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
		{
			string guid = ((MenuItem)sender).CommandParameter.ToString();
			EditSpilloverViewModel evm = (EditSpilloverViewModel)BindingContext;
			// Searches a copy of InZhangInfos; an unknown guid deletes nothing.
			var ZhangIn = Business.Biz_所有业务.libIn_查询.getByGuid(new System.Collections.Generic.List<Business.Query_ZhangIn>(evm.InZhangInfos), guid);
			if (ZhangIn != null)
			{
				evm.DeleteZhangIn_Command.Execute(ZhangIn);
			}
		}
		#endregion

		#region 审核
		void Btn_审核_Clicked(object sender, EventArgs e)
		{
			var outTime = (DateTime.Now - NextTime).TotalMilliseconds;
			// A click 400 ms after the last run is ignored; one after 1200 ms runs.
			if (NextTime == DateTime.MinValue || outTime > 1000)
			{
				EditSpilloverViewModel evm = (EditSpilloverViewModel)BindingContext;
				evm.AuditPiao_Command.Execute(null);
				NextTime = DateTime.Now;
			}
		}
		#endregion
	}
}
