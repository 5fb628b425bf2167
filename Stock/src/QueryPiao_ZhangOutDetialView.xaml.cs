/*
 * Code-behind for a page that loads more rows when the list is scrolled to its end: once the view
 * model sends "InitEvent", each appearing item is checked, and reaching the last one runs the
 * refresh command.
 */
using Frame;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiao_ZhangOutDetialView : BaseContentPage
    {
        public QueryPiao_ZhangOutDetialView()
        {
            InitializeComponent();

            MessagingCenter.Unsubscribe<QueryPiao_ZhangOutDetialViewModel>(this, "InitEvent");
            MessagingCenter.Subscribe<QueryPiao_ZhangOutDetialViewModel>(this, "InitEvent", sender =>
            {
                // The handler is attached on the main thread, so the list view is only changed
                // from the UI thread.
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => {
                    ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
                });

               
            }
            );

        }
        /// <summary>
        /// The cast assumes the BindingContext is already this view model.
        /// </summary>
        protected override void OnAppearing()
        {
            ((QueryPiao_ZhangOutDetialViewModel)this.BindingContext).TitleView = TopTitleBtnView;
        }


        /// <summary>
        /// 滑到底部加载更多
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            QueryPiao_ZhangOutDetialViewModel VM = (QueryPiao_ZhangOutDetialViewModel)this.BindingContext;

            // The check compares against the current last item of the collection, so only reaching
            // the end starts a load.
            if (VM.zhangOutQuery_PiaoOuts != null && VM.zhangOutQuery_PiaoOuts.Last() == e.Item)
            {
                VM.RefreshPiao_Command.Execute(true);
            }
        }
    }
}
