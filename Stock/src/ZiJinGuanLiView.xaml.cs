/*
 * Code-behind for a page that switches between a funds panel and a flow-list panel and forwards
 * user actions to commands on the bound ZiJinGuanLiViewModel. IsShow资金 records which panel is
 * shown. The two tab handlers swap the button styles and panel visibility, then tell the view
 * model which mode is active. Other handlers pass menu-button titles, taps, date and checkbox
 * changes, a context-menu id and list selections to view-model commands. The handlers cast
 * BindingContext to ZiJinGuanLiViewModel before use.
 */
using Business;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Business.JingYingFenLeiType;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZiJinGuanLiView : Frame.BaseContentPage
    {
        /// <summary>
        /// True means the funds panel is visible; it starts true to match the styles set in the
        /// constructor.
        /// </summary>
        bool IsShow资金 = true;

        public ZiJinGuanLiView()
        {
            InitializeComponent();
            // Rows of the flow list are created in code by CreateFundFlowCell.
            ListView_资金流水.ItemTemplate = new DataTemplate(CreateFundFlowCell);
            // The page height is set to the screen height less 60.
            this.ThisLayout.HeightRequest = App.ScreenHeight - 60;
            // A tab looks selected or unselected depending on which page style replaces its
            // "ZLSelectBtnStyle" resource.
            btn_资金.Resources["ZLSelectBtnStyle"] = Resources["ZJLSSelectBtnStyle"];
            btn_流水.Resources["ZLSelectBtnStyle"] = Resources["ZJLSUnSelectBtnStyle"];
        }

        /// <summary>
        /// Hands the top title view to the view model each time the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            (this.BindingContext as ZiJinGuanLiViewModel).TitleView = TopTitleBtnView;
        }

        void Btn_资金_Clicked(object sender, System.EventArgs e)
        {
            // Tapping the tab that is already active returns here, so the switch command does not
            // run again.
            if (IsShow资金)
                return;
            IsShow资金 = true;

            btn_资金.Resources["ZLSelectBtnStyle"] = Resources["ZJLSSelectBtnStyle"];
            btn_流水.Resources["ZLSelectBtnStyle"] = Resources["ZJLSUnSelectBtnStyle"];

            layout_资金.IsVisible = true;
            layout_流水.IsVisible = false;
            (this.BindingContext as ZiJinGuanLiViewModel).SwitchZiJinLiuShui_Command.Execute(true);
        }

        void Btn_流水_Clicked(object sender, System.EventArgs e)
        {
            if (!IsShow资金)
                return;
            IsShow资金 = false;

            btn_资金.Resources["ZLSelectBtnStyle"] = Resources["ZJLSUnSelectBtnStyle"];
            btn_流水.Resources["ZLSelectBtnStyle"] = Resources["ZJLSSelectBtnStyle"];

            layout_资金.IsVisible = false;
            layout_流水.IsVisible = true;
            (this.BindingContext as ZiJinGuanLiViewModel).SwitchZiJinLiuShui_Command.Execute(false);
        }

        /// <summary>
        /// Dispatches on the tapped menu button's Title; titles not listed do nothing.
        /// </summary>
        async void Btn_click(object msg)
        {
            var model = this.BindingContext as ZiJinGuanLiViewModel;
            switch ((msg as Frame.Menubutton).Title)
            {
                case "记收入":
                    model.JiShouRuZhiChu_Command.Execute(JingYingFenLeiType.收入);
                    break;
                case "记支出":
                    model.JiShouRuZhiChu_Command.Execute(JingYingFenLeiType.支出);
                    break;
                case "记流转":
                    model.JiLiuZhuan_Command.Execute(null);
                    break;
            }
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            (this.BindingContext as ZiJinGuanLiViewModel).RefreshZiJinMingXi_Command.Execute(true);    //刷新
        }

        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            (this.BindingContext as ZiJinGuanLiViewModel).RefreshZiJinLiuShui_Command.Execute(false);
        }

        void MenuItem_作废_Clicked(object sender, System.EventArgs e)
        {
            // CommandParameter must hold a boxed int, or this cast throws.
            var id = (int)(sender as MenuItem).CommandParameter;
            (this.BindingContext as ZiJinGuanLiViewModel).LiuShuiZuoFei_Command.Execute(id);
        }

        void ListView_资金流水_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            
            (this.BindingContext as ZiJinGuanLiViewModel).ShowLiuShuiDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again; the null selection this
            // raises stops at the guard above.
            ListView_资金流水.SelectedItem = null;
        }

        void CheckBox_CheckedChanged(object sender, bool e)
        {
            (this.BindingContext as ZiJinGuanLiViewModel).RefreshZiJinLiuShui_Command.Execute(false);
        }
    }
}
