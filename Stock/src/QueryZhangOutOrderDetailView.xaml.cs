/*
 * Page code-behind that ties a list view to its view model. The constructor subscribes to
 * view-model messages. When "InitEvent" arrives, it attaches an item-appearing handler. That
 * handler runs RefreshPiao_Command with true once the final item of zhangOutQuery_PiaoOuts shows.
 * OnAppearing passes the title view to the view model, and list selection is cleared right away.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Business;
using Frame;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangOutOrderDetailView : BaseContentPage
    {
        public QueryZhangOutOrderDetailView()
        {
            InitializeComponent();
            MessagingCenter.Unsubscribe<QueryZhangOutOrderDetailViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<QueryZhangOutOrderDetailViewModel>(this, "ScrollTop");
            MessagingCenter.Subscribe<QueryZhangOutOrderDetailViewModel>(this, "InitEvent", (sender) =>
            {
                // The handler is attached via the main thread because the list view is a UI
                // element and the message may come from another thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    listview_zhangdetail.ItemAppearing += ListView_ItemAppearing;
                });
            });
            //订阅页面滚动到顶部消息
            MessagingCenter.Subscribe<QueryZhangOutOrderDetailViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var viewModel = (QueryZhangOutOrderDetailViewModel)BindingContext;
                    if (viewModel.zhangOutQuery_PiaoOuts != null)
                    {
                        var count = viewModel.zhangOutQuery_PiaoOuts.Count;
                    }
                });
            });
        }

        /// <summary>
        /// The cast requires BindingContext to already be a QueryZhangOutOrderDetailViewModel when
        /// the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            ((QueryZhangOutOrderDetailViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var viewModel = (QueryZhangOutOrderDetailViewModel)BindingContext;
            var data = viewModel.zhangOutQuery_PiaoOuts;
            // The `==` operator here compares object references, so the command runs only when the
            // last element itself becomes visible.
            if (data != null && data.Last() == e.Item)
            {
                viewModel.RefreshPiao_Command.Execute(true);
            }
        }

        /// <summary>
        /// 取消选中
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting null raises this event again with a null item, which just sets null once
            // more, so no row stays highlighted.
            listview_zhangdetail.SelectedItem = null;
        }
    }
}
