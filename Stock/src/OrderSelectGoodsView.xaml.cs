/*
 * Code-behind for a page where goods are picked for an order: it renders category trees, forwards
 * list, menu and button events to the bound OrderSelectGoodsViewModel's commands, and runs a
 * fly-to-cart animation. The view model drives the page through MessagingCenter.
 * "RefreshGoodsTypeList" builds the category trees, "AddGoodsToCar" from
 * EditZhangOutOrderViewModel starts the animation, and "InitEvent" attaches the infinite-scroll
 * handler to lv_Goods. Category selection state lives only in the IsChecked and ItemChecked flags
 * of the NewTreeView children of GoodsTypeLayout, which Btn_click, SelectItem_click and
 * SearchView_TextChanged reset together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    public partial class OrderSelectGoodsView : BaseContentPage
    {
        /// <summary>
        /// 添加商品动画
        /// </summary>
        /// <param name="图片"></param>
        private async void AddGoodsAnimation(ImageSource 图片)
        {
            Image image = new Image();
            // A fallback image is shown when no source is given or when the source's string form
            // names the placeholder file.
            image.Source = 图片 == null || 图片.ToString() == "File: zanwutupian.png" ? "bluegoods.png" : 图片;
            image.HeightRequest = 40;
            image.WidthRequest = 40;
            // The four constraints place a 40 by 40 image centred on the parent: the left edge is
            // half the width minus half the image.
            backlayout.Children.Add(image,
                Constraint.RelativeToParent((parent) =>
                {
                    return parent.Width * 0.5 - 20;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    return parent.Height * 0.5 - 20;
                }),
            Constraint.RelativeToParent((parent) =>
            {
                return 40;
            }),
            Constraint.RelativeToParent((parent) =>
            {
                return 40;
            })
);
            // The image moves left by half the screen width minus 40 and down by (ScreenHeight -
            // 60) / 2 - 40, so 280 when the height is 700, over 600 ms. WhenAll waits for the 900
            // ms fade, so the image is removed only once it is invisible.
            await Task.WhenAll(//同时执行位移和透明度变化
                        image.TranslateTo(App.ScreenWidth / 2 * (-1) + 40, (App.ScreenHeight - 60) / 2 - 40, 600),
                        image.FadeTo(0, 900)
                        );
            backlayout.Children.Remove(image);
            // The cart button's text turns black for one second as feedback, then goes back to
            // white.
            btn_购物车.TextColor = Color.Black;
            await Task.Delay(1000);
            btn_购物车.TextColor = Color.White;
        }
        public OrderSelectGoodsView()
        {
            InitializeComponent();
            // The height is the screen height minus 60 and the navigation bar height, so 800 - 60
            // - 44 gives 696.
            thislayout.HeightRequest = App.ScreenHeight - 60 - global_Set.Instance.kNavigationHeight;
            // Any earlier subscription of this page to these two messages is dropped before they
            // are subscribed again below.
            MessagingCenter.Unsubscribe<OrderSelectGoodsViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<OrderSelectGoodsViewModel>(this, "ScrollTop");

            MessagingCenter.Subscribe<OrderSelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", async (sender, arg) =>
            {
                // The first tree is a synthetic all-categories entry with an empty category code.
                // Its ClassId differs from the numeric ClassIds of the trees that follow.
                NewTreeView newTreeView = new NewTreeView();
                newTreeView.ItemSource = new GoodsType上级(new GoodsTypeQuery("全部分类", ""), new List<GoodsTypeQuery>());

                newTreeView.ClassId = "全部分类ID";
                newTreeView.click += Btn_click;
                newTreeView.itemClick += SelectItem_click;
                GoodsTypeLayout.Children.Add(newTreeView);

                for (int i = 0; i < arg.Count; i++)
                {
                    NewTreeView newTreeView1 = new NewTreeView();
                    newTreeView1.ItemSource = arg[i];
                    // The list index becomes the ClassId, and Btn_click and SelectItem_click
                    // compare ClassIds to tell the clicked tree from the others.
                    newTreeView1.ClassId = i.ToString();
                    newTreeView1.click += Btn_click;
                    newTreeView1.itemClick += SelectItem_click;
                    GoodsTypeLayout.Children.Add(newTreeView1);
                }
            });

            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });

            //滚动条事件
            MessagingCenter.Subscribe<OrderSelectGoodsViewModel>(this, "InitEvent", (sender) =>
            {
                // ItemAppearing is attached only when the view model sends InitEvent, so paging
                // starts only after that message. The handler is attached on the main thread.
                MainThread.BeginInvokeOnMainThread(() => lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing);
            });

            MessagingCenter.Subscribe<OrderSelectGoodsViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    OrderSelectGoodsViewModel vM= (OrderSelectGoodsViewModel)BindingContext;
                    if(vM.Goods!=null)
                    {
                        int count = vM.Goods.Count;
                    }
                });
                
            });
        }
        protected override void OnAppearing()
        {
            OrderSelectGoodsViewModel vM = (OrderSelectGoodsViewModel)BindingContext;
            // The title view is handed to the view model each time the page appears.
            vM.TitleView = TopTitleBtnView;
        }
        private async void Btn_click(object Sender)
        {
            NewTreeView newTreeView = (NewTreeView)Sender;
            // Goods are reloaded only when the tree was not already checked, so clicking the
            // selected category again does not query twice. The all-categories tree passes an
            // empty code.
            if (!newTreeView.IsChecked)
            {
                ((OrderSelectGoodsViewModel)BindingContext).RefreshGoods_FromClass_Command.Execute(newTreeView.ItemSource.父级分类.分类编号);
            }
            // Exactly one tree ends up checked, and the item-level checks are cleared on every
            // tree.
            foreach (NewTreeView child in GoodsTypeLayout.Children)
            {
                if (child.ClassId.Equals(newTreeView.ClassId))
                {
                    child.IsChecked = true;
                    child.ItemChecked = false;
                }
                else
                {
                    child.IsChecked = false;
                    child.ItemChecked = false;
                }
            }
        }
        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with a null item, and
            // this return ignores that second event.
            if (e.SelectedItem == null) return;
            GoodsChoose goodsChoose = (GoodsChoose)lv_Goods.SelectedItem;
            ((OrderSelectGoodsViewModel)BindingContext).SelectedGoods_Command.Execute(goodsChoose);
            //清除选择
            lv_Goods.SelectedItem = null;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // goodslist and transLayout always take the same visibility as goodslayout after the
            // toggle.
            goodslayout.IsVisible = !goodslayout.IsVisible;
            goodslist.IsVisible = goodslayout.IsVisible;

            transLayout.IsVisible = goodslayout.IsVisible;
        }
        protected override bool OnBackButtonPressed()
        {
            ((OrderSelectGoodsViewModel)BindingContext).BackButton_Command.Execute(null);
            // Returning true cancels the default back navigation and leaves it to
            // BackButton_Command.
            return true;
        }
        /// <summary>
        /// 选择商品类别
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        private void SelectItem_click(object Sender, SelectedItemChangedEventArgs e)
        {
            NewTreeView newTreeView = (NewTreeView)Sender;
            GoodsTypeQuery currenttype = (GoodsTypeQuery)e.SelectedItem;
            // Goods are reloaded only when the tapped subcategory is now checked, so unchecking it
            // does not trigger a reload.
            if (currenttype.IsCheck)
            {
                ((OrderSelectGoodsViewModel)BindingContext).RefreshGoods_FromClass_Command.Execute(currenttype.分类编号);
            }

            // Every tree loses its parent-level check. Item checks are kept only on the tree that
            // raised the event, so one subcategory stays highlighted.
            foreach (NewTreeView child in GoodsTypeLayout.Children)
            {
                child.IsChecked = false;
                if (!child.ClassId.Equals(newTreeView.ClassId))
                {
                    child.ItemChecked = false;
                }
            }
        }
        private void SearchView_TextChanged(object Sender, TextChangedEventArgs e)
        {
            if(BindingContext == null)
            {
                return;
            }
            // Empty or null search text changes nothing. Any other text clears the category code,
            // hides the category panel and unchecks every tree, so the search is not limited to a
            // category.
            if (serchView.TextValue == null || serchView.TextValue.Equals("")) return;
            ((OrderSelectGoodsViewModel)BindingContext).str分类编号 = "";
            goodstypeScroll.IsVisible = false;
            foreach (NewTreeView child in GoodsTypeLayout.Children)
            {
                child.IsChecked = false;
                child.ItemChecked = false;
            }
        }
        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            string guid = ((MenuItem)sender).CommandParameter.ToString();
            OrderSelectGoodsViewModel vM = (OrderSelectGoodsViewModel)BindingContext;
            // The lookup runs on a new List copied from ZhangOutOrders. Nothing is deleted when no
            // order line has that GUID.
            QueryZhangOutOrder zhangoutorderin=Biz_所有业务.libOut_订单.get_By_GUID(new List<QueryZhangOutOrder>(vM.ZhangOutOrders), guid);
            if (zhangoutorderin != null)
            {
                vM.DeleteZhangIn_Command.Execute(zhangoutorderin);
            }
        }

        private void Lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            OrderSelectGoodsViewModel vM = (OrderSelectGoodsViewModel)BindingContext;
            if (vM.Goods != null)
            {
                // Reaching the last loaded item triggers the next page through
                // RefreshGoods_Command with true.
                if (vM.Goods.Last() == e.Item)
                {
                    //加载更多
                    vM.RefreshGoods_Command.Execute(true);
                }
            }
            GoodsChoose goodsChoose = (GoodsChoose)e.Item;
            // Each item's image is set from its cached file path as the row appears, so images
            // load only for rows that are shown.
            goodsChoose.图片 = ImageSource.FromFile(Biz_缓存资料.Get_商品图片保存路径(goodsChoose.商品ID, goodsChoose.图片ID, goodsChoose.图片长度,true));
        }
        /// <summary>
        /// 购物车界面删除按钮
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="Guid"></param>
        private void ListViewDeleteBtn_click(object Sender, string Guid)
        {
            OrderSelectGoodsViewModel vM = (OrderSelectGoodsViewModel)BindingContext;
            // This does the same lookup and delete as the context menu handler, but the GUID
            // arrives as a parameter.
            QueryZhangOutOrder zhangoutorder= Biz_所有业务.libOut_订单.get_By_GUID(new List<QueryZhangOutOrder>(vM.ZhangOutOrders), Guid);
            if (zhangoutorder != null)
            {
                vM.DeleteZhangIn_Command.Execute(zhangoutorder);
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            goodstypeScroll.IsVisible = !goodstypeScroll.IsVisible;
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(BindingContext == null)
            {
                return;
            }
            ((OrderSelectGoodsViewModel)BindingContext).ZhangIn_HeJi_Command.Execute(null);
        }

        private void TransLayout_Click(object sender, EventArgs e)
        {
            // Tapping the overlay hides both the overlay and the goods panel it covers.
            transLayout.IsVisible = false;
            goodslayout.IsVisible = false;
        }
        /// <summary>
        /// 商品图片点击放大
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Picture_Click(object sender, EventArgs e)
        {
            Image image = (Image)sender;
            object obj = image.BindingContext;
            GoodsChoose goodschoose = null;
            // The exact type is compared, so a subclass or any other binding context sends null to
            // QueryPicture_Command.
            if(obj != null && obj.GetType() == typeof(GoodsChoose))
            {
                goodschoose = (GoodsChoose)obj;
            }
            ((OrderSelectGoodsViewModel)BindingContext).QueryPicture_Command.Execute(goodschoose);
        }
    }
}
