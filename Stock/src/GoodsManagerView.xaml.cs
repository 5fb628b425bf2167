/*
 * Code-behind for a goods list page that loads item images lazily, opens and closes a search
 * panel, and forwards user actions to a GoodsManagerViewModel taken from BindingContext. The view
 * model drives the page through three messages: "search" toggles the search panel, "InitEvent"
 * attaches the list's ItemAppearing handler, and "ScrollTop" reads the item count on the main
 * thread. Once that handler is attached, a row that comes into view gets its image loaded on a
 * background task. When the last row appears, the view model is asked to refresh with true.
 * Search, selection and picture taps go to the view model's commands.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Business;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Xamarin.Essentials;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsManagerView : BaseContentPage
    {
        /// <summary>
        /// True while SearchLayout sits in grid row 0 (shown) and false while it sits in row 1, so
        /// toggling and closing both depend on this flag.
        /// </summary>
        public bool isShow = false;
        public GoodsManagerView()
        {
            InitializeComponent();
            Goods_listView.ItemTemplate = new DataTemplate(CreateGoodsItemCell);
            HeightRequest = App.ScreenHeight - 60;

            // Clears any earlier registration of this page for the three messages before one
            // handler is added per message.
            MessagingCenter.Unsubscribe<GoodsManagerViewModel>(this, "search");
            MessagingCenter.Unsubscribe<GoodsManagerViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<GoodsManagerViewModel>(this, "ScrollTop");

            //搜索栏下来框,listview滚动事件
            MessagingCenter.Subscribe<GoodsManagerViewModel>(
            this, "search", async (sender) =>
            {
                OpenOrCloseSearchLayout();
            });
            MessagingCenter.Subscribe<GoodsManagerViewModel>(
            this, "InitEvent", (sender) =>
            {
                // Rows that appear before the view model sends "InitEvent" run no handler, so they
                // get no image and trigger no refresh.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Goods_listView.ItemAppearing += ListView_ItemAppearing;

                });

            });
            //搜索栏下来框,listview滚动事件
            MessagingCenter.Subscribe<GoodsManagerViewModel>(
                this, "ScrollTop", (sender) =>
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        GoodsManagerViewModel vm = (GoodsManagerViewModel)this.BindingContext;
                        int m;
                        if (vm.GoodsQueries is not null)
                        {
                            m = vm.GoodsQueries.Count;
                        }
                    });
                });
        }
        protected override void OnAppearing()
        {
            // Hands the page's title button view to the view model; the cast throws if
            // BindingContext is not a GoodsManagerViewModel.
            GoodsManagerViewModel goodsManagerViewModel = (GoodsManagerViewModel)this.BindingContext;
            goodsManagerViewModel.TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// Skips rows whose 是否加载过 flag is already set. When the row that appears is the last entry
        /// of GoodsQueries (for example the 20th of 20), RefreshGoods_Command runs with true;
        /// search actions pass false.
        /// </summary>
        private async void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            GoodsQuery goods = (GoodsQuery)e.Item;
            if (goods.是否加载过)
            {
                return;
            }
            GoodsManagerViewModel vm = (GoodsManagerViewModel)this.BindingContext;
            if (vm.GoodsQueries is not null)
            {
                if (vm.GoodsQueries.Last() == (GoodsQuery)e.Item)
                {
                    vm.RefreshGoods_Command.Execute(true);
                }
            }
            // The image path is resolved off the UI thread. 是否加载过 is set only after 图片 is
            // assigned, so the row is skipped the next time it scrolls into view.
            Task task = new(() =>
            {
                goods.图片 = ImageSource.FromFile(Biz_缓存资料.Get_商品图片保存路径(goods.商品ID, goods.图片ID, goods.图片长度, true));
                goods.是否加载过 = true;
            });
            task.Start();
        }
        /// <summary>
        /// 关闭搜索界面
        /// </summary>
        private void CloseSearchLayout_Click(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 1);
            isShow = false;
        }

        /// <summary>
        /// Moves SearchLayout between grid rows 0 and 1 and keeps isShow matching the row it now
        /// sits in.
        /// </summary>
        private void OpenOrCloseSearchLayout()
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 1);
                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 0);
                isShow = true;
            }
        }


        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void Goods_listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end of this handler raises the event again with
            // a null item, and this guard ignores that second call.
            if (e.SelectedItem is null)
            {
                return;
            }
            GoodsManagerViewModel goodsManagerViewModel = (GoodsManagerViewModel)this.BindingContext;
            goodsManagerViewModel.EditGoods_Command.Execute(e.SelectedItem);
            Goods_listView.SelectedItem = null;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            GoodsManagerViewModel goodsManagerViewModel = (GoodsManagerViewModel)this.BindingContext;
            goodsManagerViewModel.RefreshGoods_Command.Execute(false);
            // Passing nulls is fine because CloseSearchLayout_Click does not use its arguments.
            CloseSearchLayout_Click(null, null);
        }

        private void Picker_下架状态Tapped(object sender, EventArgs e)
        {
            Picker_下架状态.Focus();
        }

        private void Picker_品牌Tapped(object sender, EventArgs e)
        {
            Picker_品牌.Focus();
        }

        private void Search_Completed(object sender, EventArgs e)
        {
            GoodsManagerViewModel goodsManagerViewModel = (GoodsManagerViewModel)this.BindingContext;
            goodsManagerViewModel.RefreshGoods_Command.Execute(false);
        }

        private void DeleteEntryText_Click(object sender, EventArgs e)
        {
            SearchEntry.Text = "";
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SearchEntry.Text is not null)
            {
                // The delete button is shown only for non-empty text; null and "" both hide it.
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
            GoodsManagerViewModel goodsManagerViewModel = (GoodsManagerViewModel)this.BindingContext;
            goodsManagerViewModel.RefreshGoods_Command.Execute(false);
            if (goodsManagerViewModel.GoodsQueries is not null && goodsManagerViewModel.GoodsQueries.Count > 0)
            {
                // Jumps back to the first item of GoodsQueries, if it has any, after the refresh
                // command has been run.
                Goods_listView.ScrollTo(goodsManagerViewModel.GoodsQueries.First(), ScrollToPosition.End, false);
            }
        }

        private void Picture_Click(object sender, EventArgs e)
        {
            object o = ((Image)sender).BindingContext;
            GoodsQuery goods = null;
            if (o is not null)
            {
                // The exact type check means a BindingContext of any other type, including a
                // subclass, sends null to QueryPicture_Command.
                if (o.GetType() == typeof(GoodsQuery))
                {
                    goods = (GoodsQuery)o;
                }
            }
            GoodsManagerViewModel goodsManagerViewModel = (GoodsManagerViewModel)this.BindingContext;
            goodsManagerViewModel.QueryPicture_Command.Execute(goods);
        }
    }

}
