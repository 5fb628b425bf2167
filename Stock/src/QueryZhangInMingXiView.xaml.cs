/*
 * Code-behind for a Xamarin.Forms page whose BindingContext is a QueryZhangInMingXiViewModel; it
 * hands user actions to that model's commands. A search panel is shown or hidden by moving it
 * between rows of its Grid, either from a click or when the view model sends a message. On the
 * first appearance the page sets yesterday and today as the dates and only then attaches the
 * date-picker handlers. After that, each date change runs RefreshPiao_Command with false, and
 * scrolling to the last item runs it with true.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using System.Threading.Tasks;
using System.Linq;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangInMingXiView : Frame.BaseContentPage
    {
        /// <summary>
        /// True while the search panel is expanded (row 1, span 2) and false while it is collapsed
        /// (row 2, span 1); OpenOrCloseSearch_Click reads it to choose which layout to apply.
        /// </summary>
        public bool isShow = false;
        public QueryZhangInMingXiView()
        {
            InitializeComponent();
        }

        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            // Clearing the selection raises this event again with a null item, which the guard
            // above returns on.
            ZhangInListView.SelectedItem = null;

        }
        protected override void OnAppearing()
        {
            // The view model sends this message to toggle the search panel; it is unsubscribed in
            // OnDisappearing, so each appearance subscribes again.
            MessagingCenter.Subscribe<QueryZhangInMingXiViewModel>(this, "OpenOrCloseLayoutZhangIn", sender => { OpenOrCloseSearch_Click(null,null); });
            // The rest runs only while 开始日期 still holds 1900-01-01, and the dates assigned below
            // replace it, so later appearances skip it.
            if (((QueryZhangInMingXiViewModel)this.BindingContext).开始日期 != new DateTime(1900, 1, 1)) return;            
            var model = (QueryZhangInMingXiViewModel)this.BindingContext;
            model.TitleView = this.TopTitleBtnView;
            // 在订阅事件之前，先赋值好开始日期和结束日期，避免开始日期数据错误
            model.开始日期 = DateTime.Now.Date.AddDays(-1);
            model.结束日期 = DateTime.Now.Date;
            // These handlers are attached after the defaults are assigned, so setting the defaults
            // does not run the refresh command.
            dp_开始日期.DateSelected += DatePicker_DateSelected;
            dp_结束日期.DateSelected += DatePicker_DateSelected;
            // The time-unit handler is attached on a background task after 500 ms, so index
            // changes made within that window do not run Switch时间单位_Command.
            new Task(() =>
            {
                System.Threading.Thread.Sleep(500);
                Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
            }).Start();

        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<QueryZhangInMingXiViewModel>(this, "OpenOrCloseLayoutZhangIn");
            base.OnDisappearing();
        }
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var model = (QueryZhangInMingXiViewModel)this.BindingContext;
            if (model.ZhangInQueries == null) return;
            // Only the final item in ZhangInQueries triggers the command, and it passes true; the
            // other refresh paths on this page pass false.
            bool b = model.ZhangInQueries.Last() == e.Item;
            if (b == true)
            {
                model.RefreshPiao_Command.Execute(true);
            }
        }

        private void CloseSearchLayout(object sender, EventArgs e)
        {
            // This is the same collapsed layout as the isShow branch of OpenOrCloseSearch_Click.
            Grid.SetRow(this.SearchLayout, 2);
            Grid.SetRowSpan(this.SearchLayout, 1);
            this.isShow = false;
        }

        
        void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if(isShow==true)
            {
                Grid.SetRow(this.SearchLayout, 2);
                Grid.SetRowSpan(this.SearchLayout, 1);
                this.isShow = false;
            }
            else
            {
                Grid.SetRow(this.SearchLayout, 1);
                Grid.SetRowSpan(this.SearchLayout, 2);
                this.isShow = true;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        /*刷新表格按钮*/
        void Button_Clicked(object sender, EventArgs e)
        {
            var model = (QueryZhangInMingXiViewModel)this.BindingContext;
            // Refreshes with the current criteria and then collapses the search panel.
            model.RefreshPiao_Command.Execute(false);
            this.CloseSearchLayout(null, null);
        }

        /*时间控件调整后，刷新表格信息*/
        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var model = (QueryZhangInMingXiViewModel)this.BindingContext;
            model.RefreshPiao_Command.Execute(false);
        }

        private void Picker_时间单位选择(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list, so another control can open it.
            Picker_时间单位.Focus();
        }

        void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            var model = (QueryZhangInMingXiViewModel)this.BindingContext;
            model.Switch时间单位_Command.Execute(false);
        }
    }

}
