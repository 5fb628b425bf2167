/*
 * Code-behind for the page that edits an outbound order: it forwards list taps, context-menu
 * deletes and the audit button to commands on the EditPiaoOutOrderViewModel, which must already be
 * set as the BindingContext. It also limits how quickly the audit command can be re-run.
 */
using Business;
using Frame;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPiaoOutOrderView : BaseContentPage
    {
        /// <summary>
        /// Time of the last audit run that went through; MinValue means none has run yet.
        /// </summary>
        private DateTime NextTime = DateTime.MinValue;

        public EditPiaoOutOrderView()
        {
            InitializeComponent();
            HeightRequest = App.ScreenHeight - 60;
        }
        protected override void OnAppearing()
        {
            ((EditPiaoOutOrderViewModel)this.BindingContext).TitleView = TopTitleBtnView;
        }
        void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((EditPiaoOutOrderViewModel)this.BindingContext).EditGoods_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again to reopen it.
            listview_Zhang.SelectedItem = null;
        }

        void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            string guid = ((MenuItem)sender).CommandParameter.ToString();
            EditPiaoOutOrderViewModel model = ((EditPiaoOutOrderViewModel)this.BindingContext);
            // A null result means no row has that GUID, so nothing is deleted.
            QueryZhangOutOrder zhang = Biz_所有业务.libOut_订单.get_By_GUID(new List<QueryZhangOutOrder>(model.OutZhangInfos), guid);

            if (zhang != null)
            {
                ((EditPiaoOutOrderViewModel)this.BindingContext).DeleteGoods_Command.Execute(zhang);

            }
        }

        void Onclick_BuyerImage(object sender, EventArgs e)
        {
            this.OrderBuyerPicker.Focus();
        }

        void Btn_审核_Clicked(object sender, EventArgs e)
        {
            var intervalTime = (DateTime.Now - NextTime).TotalMilliseconds;
            // Taps within one second of the last run are ignored: a run at 0 ms blocks a tap at
            // 600 ms, and a tap at 1200 ms runs. The window restarts only on a run.
            if (NextTime == DateTime.MinValue || intervalTime > 1000)
            {
                ((EditPiaoOutOrderViewModel)this.BindingContext).AuditPiao_Command.Execute(null);
                NextTime = DateTime.Now;
            }
        }
    }
}
