/*
 * Code-behind for a goods-picking page: it builds category tree views from a view-model message
 * and turns category taps into goods reloads. It also pages the goods list as its last row
 * appears, recomputes totals on quantity edits and deletes entered rows by Guid. All page work is
 * driven by MessagingCenter subscriptions made in the constructor and by XAML event handlers, and
 * every handler expects BindingContext to be a LossOverFlowSelectGoodsViewModel. An add-to-cart
 * animation plays when either the loss or the spillover edit view model sends AddGoodsToCar.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Frame;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LossOverFlowSelectGoodsView : BaseContentPage
    {
        public LossOverFlowSelectGoodsView()
        {
            // InitializeComponent must run first so named elements such as thislayout exist; the
            // height then leaves room for 60 units plus the navigation bar, e.g. screen 800 and
            // bar 44 give 696.
            InitializeComponent();

            //二次修改页面尺寸
            this.thislayout.HeightRequest = App.ScreenHeight - 60 - global_Set.Instance.kNavigationHeight;

            // Clears this page's InitEvent and ScrollTop subscriptions before they are registered
            // again below.
            MessagingCenter.Unsubscribe<LossOverFlowSelectGoodsViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<LossOverFlowSelectGoodsViewModel>(this, "ScrollTop");

            //绑定商品类型数据
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", async (sender, arg) =>
            {
                // Each message appends an "all categories" view with an empty category code, then
                // one view per group, to whatever children GoodsTypeLayout already holds.
                NewTreeView ItemsView = new NewTreeView();
                ItemsView.ItemSource = new GoodsType上级(new GoodsTypeQuery("全部分类", ""), new List<GoodsTypeQuery>());
                ItemsView.ClassId = "全部分类ID";
                ItemsView.click += new NewTreeView.ClickEventHandler(Btn_click);
                ItemsView.itemClick += new NewTreeView.ItemSelectEventHandler(SelectItem_click);
                this.GoodsTypeLayout.Children.Add(ItemsView);

                // ClassId is the group index as text ("0", "1", …); Btn_click and SelectItem_click
                // compare ClassId to tell the tapped view from the others.
                for (int i = 0; i < arg.Count; i++)
                {
                    NewTreeView GoodsTypeView = new NewTreeView();
                    GoodsTypeView.ItemSource = arg[i];
                    GoodsTypeView.ClassId = i.ToString();
                    GoodsTypeView.click += new NewTreeView.ClickEventHandler(Btn_click);
                    GoodsTypeView.itemClick += new NewTreeView.ItemSelectEventHandler(SelectItem_click);
                    this.GoodsTypeLayout.Children.Add(GoodsTypeView);
                }
            });
            //商品动画
            MessagingCenter.Subscribe<EditZhangLossViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                // Both edit view models send the same message name, so each sender type needs its
                // own subscription to reach AddGoodsAnimation.
                AddGoodsAnimation(arg);
            });
            //商品动画
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });
            //初始化事件
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel>(this, "InitEvent", (sender) =>
            {
                // Each InitEvent message adds Lv_Goods_ItemAppearing once more, on the main thread
                // because lv_Goods is a UI element.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
                });
            });
            //滚动到顶部事件
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    LossOverFlowSelectGoodsViewModel vm = (LossOverFlowSelectGoodsViewModel)this.BindingContext;
                    if (vm.Goods != null)
                    {
                        _ = vm.Goods.Count;
                    }
                });
            });
        }

        /// <summary>
        /// BindingContext must already be the view model here, since the as-cast result is used
        /// without a check.
        /// </summary>
        protected override void OnAppearing()
        {
            LossOverFlowSelectGoodsViewModel vm = (this.BindingContext as LossOverFlowSelectGoodsViewModel);
            //添加TitleView 
            vm.TitleView = this.TopTitleBtnView;
        }

        #region ScrollView中考虑使用TreeView
        /// <summary>
        /// Goods reload only when the header was not already checked, so tapping a checked header
        /// again does nothing but reset selection state; afterwards only the tapped view stays
        /// checked and every view's item selection is cleared.
        /// </summary>
        private async void Btn_click(object Sender)
        {
            NewTreeView view = (NewTreeView)Sender;
            if (view.IsChecked == false)
            {
                (BindingContext as LossOverFlowSelectGoodsViewModel).RefreshGoods_FromClass_Command.Execute(view.ItemSource.父级分类.分类编号);
            }

            foreach (var item in this.GoodsTypeLayout.Children)
            {
                if (item.ClassId.Equals(view.ClassId))
                {
                    ((NewTreeView)item).IsChecked = true;
                    ((NewTreeView)item).ItemChecked = false;
                }
                else
                {
                    ((NewTreeView)item).IsChecked = false;
                    ((NewTreeView)item).ItemChecked = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Resetting SelectedItem below raises this event again with null, and the early return
        /// keeps that second call from re-running the command.
        /// </summary>
        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            GoodsChoose data = (this.lv_Goods.SelectedItem as GoodsChoose);
            //项目选择
            (this.BindingContext as LossOverFlowSelectGoodsViewModel).SelectedGoods_Command.Execute(data);
            this.lv_Goods.SelectedItem = null;
        }

        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            // The menu item's CommandParameter carries the row Guid, looked up in a copy of
            // ZhangIns; an unmatched Guid deletes nothing.
            String Guid = (sender as MenuItem).CommandParameter.ToString();

            LossOverFlowSelectGoodsViewModel vm = (this.BindingContext as LossOverFlowSelectGoodsViewModel);
            Query_ZhangIn 单身 = Biz_所有业务.libIn_查询.getByGuid(new List<Query_ZhangIn>(vm.ZhangIns), Guid);
            if (单身 != null)
            {
                vm.DeleteZhangIn_Command.Execute(单身);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The list and the overlay follow the goods layout's new visibility, so all three
            // always toggle together.
            this.goodslayout.IsVisible = !this.goodslayout.IsVisible;
            this.goodslist.IsVisible = this.goodslayout.IsVisible;
            this.transLayout.IsVisible = this.goodslayout.IsVisible;
        }

        /// <summary>
        /// Goods reload only when the tapped sub-category's IsCheck is true; then every header is
        /// unchecked, and item selection is cleared in all views except the tapped one.
        /// </summary>
        private void SelectItem_click(object Sender, SelectedItemChangedEventArgs e)
        {
            NewTreeView view = (NewTreeView)Sender;
            if (((GoodsTypeQuery)e.SelectedItem).IsCheck)
            {
                (BindingContext as LossOverFlowSelectGoodsViewModel).RefreshGoods_FromClass_Command.Execute(((GoodsTypeQuery)e.SelectedItem).分类编号);
            }

            foreach (var item in GoodsTypeLayout.Children)
            {
                (item as NewTreeView).IsChecked = false;
                if (!item.ClassId.Equals(view.ClassId))
                {
                    (item as NewTreeView).ItemChecked = false;
                }
            }
        }

        //监听数量输入框改变
        void Entry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Text changes can fire before a binding context exists, e.g. while the page
            // initializes.
            if (this.BindingContext == null)
            {
                return;
            }
            (this.BindingContext as LossOverFlowSelectGoodsViewModel).ZhangIn_HeJi_Command.Execute(null);
        }

        private void SearchView_TextChanged(object Sender, TextChangedEventArgs e)
        {
            if (this.BindingContext == null)
            {
                return;
            }
            // Empty or null search text leaves the category state as it is; any other text clears
            // the category code, hides the category panel and unchecks every view.
            if (serchView.TextValue == null || serchView.TextValue.Equals("")) 
            {
                return;
            }
            (this.BindingContext as LossOverFlowSelectGoodsViewModel).str分类编号 = "";
            this.goodstypeScroll.IsVisible = false;
            foreach (var item in GoodsTypeLayout.Children)
            {
                (item as NewTreeView).IsChecked = false;
                (item as NewTreeView).ItemChecked = false;
            }
        }

        /// <summary>
        /// The view model is read without a null check here.
        /// </summary>
        void Lv_Goods_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            LossOverFlowSelectGoodsViewModel vm = (this.BindingContext as LossOverFlowSelectGoodsViewModel);
            // Paging: when the row that appears is the last item in Goods (reference equality),
            // more goods are requested with true.
            if (vm.Goods != null && vm.Goods.Last() ==e.Item)
            {
                vm.RefreshGoods_Command.Execute(true);
            }
            GoodsChoose goods = e.Item as GoodsChoose;
            // Each row's image path is resolved only as that row appears.
            goods.图片 = ImageSource.FromFile(Biz_缓存资料.Get_商品图片保存路径(goods.商品ID, goods.图片ID, goods.图片长度,true));
        }

        /// <summary>
        /// Same lookup-and-delete path as the context-menu handler, reached from the list's own
        /// delete button.
        /// </summary>
        void ListViewDeleteBtn_click(object Sender, String Guid)
        {
            LossOverFlowSelectGoodsViewModel vm = (this.BindingContext as LossOverFlowSelectGoodsViewModel);
            Query_ZhangIn 单身 = Biz_所有业务.libIn_查询.getByGuid(new List<Query_ZhangIn>(vm.ZhangIns), Guid);
            if (单身 != null)
            {
                vm.DeleteZhangIn_Command.Execute(单身);
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            goodstypeScroll.IsVisible = !goodstypeScroll.IsVisible;
        }

        //屏蔽背部
        private void TransLayout_Click(object sender, EventArgs e)
        {
            // Tapping the overlay hides it and the goods layout; goodslist keeps its current
            // visibility.
            transLayout.IsVisible = false;
            this.goodslayout.IsVisible = false;
        }

        //商品动画
        async void AddGoodsAnimation(ImageSource 图片) 
        {
            // A 40×40 image starts centred (parent width × 0.5 − 20) and moves by −(screen width /
            // 2) + 40 across and (screen height − 60) / 2 − 40 down over 600 ms while fading over
            // 900 ms; for 400×800 that is −160, 330.
            Image image = new Image();
            // A null source, or one whose text equals that fixed file source, shows bluegoods.png
            // instead.
            image.Source = 图片 == null || 图片.ToString() == "File: zanwutupian.png" ? "bluegoods.png" : 图片;
            image.HeightRequest = 40;
            image.WidthRequest = 40;
            backlayout.Children.Add(image, 
                                    Constraint.RelativeToParent((parent) => { return parent.Width * 0.5 - 20; }), 
                                    Constraint.RelativeToParent((parent) => { return parent.Height * 0.5 - 20; }),
                                    Constraint.RelativeToParent((parent) => { return 40; }),
                                    Constraint.RelativeToParent((parent) => { return 40; }));
            await Task.WhenAll(
                image.TranslateTo(App.ScreenWidth / 2 *-1 + 40, (App.ScreenHeight - 60) / 2 - 40,600),
               image.FadeTo(0, 900)
            );
            // The image is removed only after both animations finish.
            backlayout.Children.Remove(image);
        }
    }
}
