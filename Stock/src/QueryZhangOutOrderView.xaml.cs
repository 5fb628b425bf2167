/*
 * Code-behind for a page that queries outbound orders. On its first appearance it fills in a
 * default date range and wires up its handlers. Those handlers call the view model's
 * RefreshPiao_Command when the last list row appears, when the search button is pressed or when
 * either date changes. A collapsible search panel opens by moving SearchLayout between grid rows,
 * with isShow tracking its state. The panel can also be toggled by the
 * "OpenOrCloseLayoutZhangOutOrder" message from the view model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangOutOrderView : BaseContentPage
    {
        /// <summary>
        /// Tracks whether the search panel is expanded; OpenOrCloseSearch_Click and
        /// CloseSearchLayout keep it in step with SearchLayout's grid row and span.
        /// </summary>
        bool isShow = false;
        public QueryZhangOutOrderView()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // A start date of 1900-01-01 marks a page that has not been set up yet; once it is
            // replaced below, later appearances skip all of this, so each handler is attached only
            // once.
            if (((QueryZhangOutOrderViewModel)BindingContext).开始日期 == new DateTime(1900, 1, 1))
            {
                ((QueryZhangOutOrderViewModel)BindingContext).TitleView = TopTitleBtnView;

                ((QueryZhangOutOrderViewModel)BindingContext).开始日期 = DateTime.Now.Date.AddDays(-1);
                ((QueryZhangOutOrderViewModel)BindingContext).结束日期 = DateTime.Now.Date;

                ((QueryZhangOutOrderViewModel)BindingContext).TitleView = TopTitleBtnView;

                ZhangOutListView.ItemAppearing += ListView_ItemAppearing;



                dp_开始日期.DateSelected += DatePicker_DateSelected;
                dp_结束日期.DateSelected += DatePicker_DateSelected;

                MessagingCenter.Subscribe<QueryZhangOutOrderViewModel>(this, "OpenOrCloseLayoutZhangOutOrder", (sender) =>
                    {
                        OpenOrCloseSearch_Click(null, null);
                    });

                // The time-unit handler is attached only after a 500 ms pause on a separate task,
                // so index changes made before then do not run Switch时间单位_Command.
                var task = new Task(() =>
                {
                    System.Threading.Thread.Sleep(500);
                    Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
                });
                task.Start();
            }
        }
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var page = (QueryZhangOutOrderViewModel)BindingContext;
            if (page.zhangOutQueries != null)
            {
                // Compares by reference with the last element of zhangOutQueries; reaching the
                // final row runs RefreshPiao_Command with true, while the search button and date
                // pickers pass false.
                if (page.zhangOutQueries.Last() == e.Item)
                {
                    page.RefreshPiao_Command.Execute(true);
                }
            }
        }
        void CloseSearchLayout(object sender,EventArgs e)
        {
            // Row 2 with span 1 is the collapsed position; OpenOrCloseSearch_Click uses row 1 with
            // span 2 to expand.
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;
        }
        void listViewTest_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)  //避免刷新数据，重新选中
                return;
            ((QueryZhangOutOrderViewModel)BindingContext).QueryDetial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be chosen again; the null SelectedItem this
            // raises is caught by the check above.
            ZhangOutListView.SelectedItem = null;
        }

        void OpenOrCloseSearch_Click(System.Object sender, EventArgs e)
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 2);
                Grid.SetRowSpan(SearchLayout, 1);
                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 1);
                Grid.SetRowSpan(SearchLayout, 2);
                isShow = true;
            }

        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
        }

        void Button_Clicked(System.Object sender, EventArgs e)
        {
            var page = (QueryZhangOutOrderViewModel)BindingContext;
            page.RefreshPiao_Command.Execute(false);
            // After a search the panel always collapses, whatever its previous state.
            CloseSearchLayout(null, null);
        }
        void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            Picker_仓库选择.Focus();
        }
        void Picker_票状态选择Tapped(object sender, EventArgs e)
        {
            Picker_票状态选择.Focus();
        }
        void Picker_时间单位选择(object sender, EventArgs e)
        {
            Picker_时间单位.Focus();
        }
        void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((QueryZhangOutOrderViewModel)BindingContext).Switch时间单位_Command.Execute(false);
        }
        /// <summary>
        /// Both date pickers share this handler, so changing either end of the range reruns the
        /// query immediately.
        /// </summary>
        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var page = (QueryZhangOutOrderViewModel)BindingContext;
            page.RefreshPiao_Command.Execute(false);
        }
    }
}
