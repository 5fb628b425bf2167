/*
 * Code-behind for a page that lists NowLib_Query_HuiZong items from a QueryNowLibViewModel and has
 * a search panel that slides in and out. The view model sends MessagingCenter messages to toggle
 * the panel and to attach the list's ItemAppearing handler. That handler pages in more rows and
 * sets each row's image. Button, entry and tap events mostly forward to the view model's
 * RefreshNowLib_Command and QueryNowLibDetail_Command. isShow is the one piece of state shared
 * between the toggle and close paths.
 */
using Business;
using Frame;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryNowLibView : BaseContentPage
    {
        /// <summary>
        /// True while SearchLayout sits in grid row 0 (open), false while it sits in row 1
        /// (closed).
        /// </summary>
        public bool isShow;

        public QueryNowLibView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;

            //再次进入界面初始化搜索条件标志
            MessagingCenter.Unsubscribe<QueryNowLibViewModel>(this, "NowLibSearch");
            MessagingCenter.Unsubscribe<QueryNowLibViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<QueryNowLibViewModel>(this, "ScrollTop");

            MessagingCenter.Subscribe<QueryNowLibViewModel>(this, "NowLibSearch", async (sender) => OpenOrCloseSearchLayout());
            // The list only starts paging and loading images once InitEvent arrives, because
            // ItemAppearing is attached here on the main thread.
            MessagingCenter.Subscribe<QueryNowLibViewModel>(this, "InitEvent", (sender) => { MainThread.BeginInvokeOnMainThread(() => ListView_库存列表.ItemAppearing += ListView_库存列表_ItemAppearing); });
            MessagingCenter.Subscribe<QueryNowLibViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    var vm = (QueryNowLibViewModel)BindingContext;
                });
            });
        }

        protected override void OnAppearing()
        {
            ((QueryNowLibViewModel)BindingContext).TitleView = TopTitleBtnView;
        }

        private void ListView_库存列表_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = (QueryNowLibViewModel)BindingContext;
            // Fetch more only when the last row appears and the list holds at least a full page.
            // For example, with 页长 of 20, a list of 15 rows never requests more. Paging passes
            // true, while the search paths pass false.
            if (vm.Nowlibs != null && vm.Nowlibs.Last() == e.Item && vm.Nowlibs.Count >= global_Set.Instance.页长)
            {
                vm.RefreshNowLib_Command.Execute(true);
            }
            // The cast assumes every list item is a NowLib_Query_HuiZong; its image is loaded from
            // the path given by Biz_缓存资料.
            var nowLib = (NowLib_Query_HuiZong)e.Item;
            nowLib.图片 = ImageSource.FromFile(Biz_缓存资料.Get_商品图片保存路径(nowLib.商品ID, nowLib.图片ID, nowLib.图片长度, true));
        }

        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and that call returns
            // here.
            if (e.SelectedItem == null)
            {
                return;
            }
            
            ((QueryNowLibViewModel)BindingContext).QueryNowLibDetail_Command.Execute(e.SelectedItem);
            // Resetting the selection lets the same row be tapped again to reopen its detail.
            ListView_库存列表.SelectedItem = null;
        }

        private void CloseSearchLayout_Click(object sender, EventArgs e)
        {
            // Row 1 is the closed position; isShow must change with it so the next toggle opens
            // the panel.
            Grid.SetRow(SearchLayout, 1);
            isShow = false;
        }

        private void OpenOrCloseSearchLayout()
        {
            //当前是打开的
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 1);
                isShow = false;
            }
            //当前是关闭的
            else
            {
                Grid.SetRow(SearchLayout, 0);
                isShow = true;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {


        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            var vm = (QueryNowLibViewModel)BindingContext;
            vm.RefreshNowLib_Command.Execute(false);
            // Runs a new search, then hides the panel through the same path as the close button.
            CloseSearchLayout_Click(null, null);
        }

        private void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            // Tapping the surrounding area opens the picker by giving it focus.
            Picker_仓库选择.Focus();
        }

        private void Picker_运算符Tapped(object sender, EventArgs e)
        {
            Picker_运算符.Focus();
        }

        private void Search_Completed(object sender, EventArgs e)
        {
            var vm = (QueryNowLibViewModel)BindingContext;
            vm.RefreshNowLib_Command.Execute(false);
        }

        private void DeleteEntryText_Click(object sender, EventArgs e)
        {
            SearchEntry.Text = "";
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The clear button shows only while the entry holds at least one character.
            if(SearchEntry.Text != null)
            {
                if (SearchEntry.Text.Equals("") || SearchEntry.Text.Count() == 0)
                {
                    btn_dele.IsVisible = false;
                }
                else
                {
                    btn_dele.IsVisible = true;
                }
            }
            else
            {
                btn_dele.IsVisible = false;
            }
        }

        private void Btn_搜索_Tapped(object sender, EventArgs e)
        {
            var vm = (QueryNowLibViewModel)BindingContext;
            vm.RefreshNowLib_Command.Execute(false);
            if(vm.Nowlibs != null && vm.Nowlibs.Count != 0)
            {
                // After a search, jumping to the first item returns the list to its top.
                ListView_库存列表.ScrollTo(vm.Nowlibs.First(), ScrollToPosition.End, false);
            }
        }
    }
}
