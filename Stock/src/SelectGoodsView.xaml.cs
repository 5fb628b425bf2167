/*
 * Drives a goods-picking page: when the view model publishes the category list, it builds a column
 * of NewTreeView trees, and it forwards taps, selections, text edits and row deletions to commands
 * on the SelectGoodsViewModel in BindingContext. Tapping a tree or one of its child entries loads
 * goods for that category and updates the checked marks on all trees. Two other view models send
 * "AddGoodsToCar", which plays a fly-away image animation. Paging starts only after "InitEvent"
 * attaches the ItemAppearing handler, which asks for the next page when the last row appears. Most
 * handlers cast BindingContext straight to SelectGoodsViewModel, so it must hold that type before
 * they run.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using SkiaSharp;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectGoodsView : BaseContentPage
    {
        public SelectGoodsView()
        {
            InitializeComponent();
            // Each cell built from the template gets this page through root.
            lv_Goods.ItemTemplate = new DataTemplate(new GoodsCellTemplate { root = this }.LoadDataTemplate);

            // Example: with ScreenHeight 800 and kNavigationHeight 44, the panel height is 800 -
            // 60 - 44 = 696.
            this.thisselectgoodsview.HeightRequest = App.ScreenHeight - 60 - global_Set.Instance.kNavigationHeight;

            // Adds trees to GoodsTypeLayout without clearing it: first an "all" tree, then one
            // tree per entry in the published list.
            MessagingCenter.Subscribe<SelectGoodsViewModel, System.Collections.ObjectModel.ObservableCollection<Business.GoodsType上级>>(this, "RefreshGoodsTypeList", async (sender, arg) =>
            {
                #region 添加商品分类
                // The "all" tree wraps a GoodsTypeQuery built with an empty code and has no
                // children. Its ClassId cannot equal any index string given to the other trees.
                NewTreeView 商品分类项 = new NewTreeView()
                {
                    ItemSource = new GoodsType上级(new GoodsTypeQuery("全部分类", ""), new System.Collections.Generic.List<GoodsTypeQuery>()),
                    ClassId = "全部分类ID"
                };
                商品分类项.click += Btn_click;
                商品分类项.itemClick += SelectItem_click;
                this.GoodsTypeLayout.Children.Add(商品分类项);
                for (int i = 0; i < arg.Count; i++)
                {
                    Business.GoodsType上级 curItem = arg[i];


                    NewTreeView fidClassLayout = new NewTreeView();
                    fidClassLayout.ItemSource = curItem;         //---商品分类

                    // The index string is the key that Btn_click and SelectItem_click compare to
                    // find the tapped tree; for example, the third entry gets "2".
                    fidClassLayout.ClassId = i.ToString();
                    fidClassLayout.click += Btn_click;
                    fidClassLayout.itemClick += SelectItem_click;
                    this.GoodsTypeLayout.Children.Add(fidClassLayout);
                }
                #endregion

            });
            // Two publishers send the same message name, and each has its own subscription, so
            // both start the animation.
            MessagingCenter.Subscribe<EditZhangInViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });

            //添加到盘点
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            });

            // Clears any earlier registration of this page for these two messages before
            // subscribing again.
            MessagingCenter.Unsubscribe<SelectGoodsViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<SelectGoodsViewModel>(this, "ScrollTop");
            // Paging stays off until this message arrives; the handler is attached on the main
            // thread because it touches the list view.
            MessagingCenter.Subscribe<SelectGoodsViewModel>(this, "InitEvent", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
                });

            });
            MessagingCenter.Subscribe<SelectGoodsViewModel>(this, "ScrollTop", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    SelectGoodsViewModel viewModel = (SelectGoodsViewModel)this.BindingContext;

                    if (viewModel.Goods != null)
                    {
                        int _记录条数 = viewModel.Goods.Count;
                    }

                });
            });
        }


        /// <summary>
        /// Returning true tells the platform the back press is handled, so leaving the page is left
        /// to BackButton_Command.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((SelectGoodsViewModel)this.BindingContext).BackButton_Command.Execute(null);
            return true;
        }

        /// <summary>
        /// Hands the title control to the view model each time the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            ((SelectGoodsViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
        }


        /// <summary>
        /// 左侧菜单点击
        /// </summary>
        private async void Btn_click(object Sender)
        {
            // A reload happens only when the tapped tree is not already checked, so tapping the
            // current category again does not query again. The "all" tree passes its empty code.
            NewTreeView StackLayout = (NewTreeView)Sender;
            if (StackLayout.IsChecked == false)
            {
                ((SelectGoodsViewModel)this.BindingContext).RefreshGoods_FromClass_Command.Execute(StackLayout.ItemSource.父级分类.分类编号);
            }

            // Every child is cast to NewTreeView, so GoodsTypeLayout must hold only these trees.
            // The tapped tree ends up checked and all others unchecked, and every tree's child
            // selection is cleared.
            foreach (NewTreeView 商品分类子项 in this.GoodsTypeLayout.Children)
            {
                if (商品分类子项.ClassId.Equals(StackLayout.ClassId))
                {
                    商品分类子项.IsChecked = true;
                    商品分类子项.ItemChecked = false;
                }
                else
                {
                    商品分类子项.IsChecked = false;
                    商品分类子项.ItemChecked = false;
                }

            }
        }

        /// <summary>
        /// 指定货位下的商品被点客户选中
        /// </summary>
        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with a null item, which
            // returns here. Clearing the selection lets the same row be tapped again.
            if (e.SelectedItem == null)
            {
                return;
            }
            GoodsChoose _goods = (GoodsChoose)this.lv_Goods.SelectedItem;
            ((SelectGoodsViewModel)this.BindingContext).SelectedGoods_Command.Execute(_goods);
            this.lv_Goods.SelectedItem = null;
        }



        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            // CommandParameter holds the row's Guid. The lookup runs on a copy of ZhangIns, and a
            // null result deletes nothing.
            String _商品Guid = ((MenuItem)sender).CommandParameter.ToString();
            SelectGoodsViewModel viewModel = ((SelectGoodsViewModel)this.BindingContext);
            Query_ZhangIn _ZhangIn = Business.Biz_所有业务.libIn_查询.getByGuid(new System.Collections.Generic.List<Query_ZhangIn>(viewModel.ZhangIns), _商品Guid);
            if (_ZhangIn != null)
            {
                viewModel.DeleteZhangIn_Command.Execute(_ZhangIn);
            }
        }


        // ------------显示隐藏父级分类目录
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The list and the overlay follow goodslayout's new visibility, so all three show or
            // hide together.
            goodslayout.IsVisible = !goodslayout.IsVisible;
            goodslist.IsVisible = goodslayout.IsVisible;
            transLayout.IsVisible = goodslayout.IsVisible;

        }

        //显示下级分类
        private void SelectItem_click(object Sender, SelectedItemChangedEventArgs e)
        {
            NewTreeView StackLayout = (NewTreeView)Sender;
            GoodsTypeQuery goodsType = (GoodsTypeQuery)e.SelectedItem;
            // Goods are queried only when the tapped child entry is checked. The loop then clears
            // IsChecked on every tree but keeps the child selection inside the tapped tree.
            if (goodsType.IsCheck)
            {
                ((SelectGoodsViewModel)this.BindingContext).RefreshGoods_FromClass_Command.Execute(goodsType.分类编号);

            }
            foreach (NewTreeView 商品分类子项 in this.GoodsTypeLayout.Children)
            {
                商品分类子项.IsChecked = false;
                if (!商品分类子项.ClassId.Equals(StackLayout.ClassId))
                {
                    商品分类子项.ItemChecked = false;
                }

            }
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skips the total recalculation while BindingContext is not yet set.
            if (this.BindingContext == null)
                return;
            ((SelectGoodsViewModel)this.BindingContext).ZhangIn_HeJi_Command.Execute(null);
        }

        //搜索input文本发生变化时
        private void SearchView_TextChanged(object Sender, TextChangedEventArgs e)
        {
            if (this.BindingContext == null)
                return;
            // Null or empty text returns early, so clearing the search leaves the category marks
            // as they are. Any other text clears the category code, hides the category panel and
            // unchecks every tree.
            if (serchView.TextValue == null || serchView.TextValue.Equals(""))
            {
                return;
            }
            ((SelectGoodsViewModel)this.BindingContext).str分类编号 = "";
            this.goodstypeScroll.IsVisible = false;
            foreach (NewTreeView 商品分类子项 in this.GoodsTypeLayout.Children)
            {
                商品分类子项.IsChecked = false;
                商品分类子项.ItemChecked = false;
            }
        }

        //商品详情
        private void Lv_Goods_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            SelectGoodsViewModel viewModel = (SelectGoodsViewModel)this.BindingContext;
            // When the last loaded item appears, RefreshGoods_Command runs with true to fetch the
            // next page.
            if (viewModel.Goods != null && viewModel.Goods.Last() == ((Business.GoodsChoose)e.Item))
            {
                //开始查询下一页数据
                ((SelectGoodsViewModel)this.BindingContext).RefreshGoods_Command.Execute(true);
            }
            GoodsChoose goods = (Business.GoodsChoose)e.Item;

            // The image is set from the cached file path each time the row appears.
            goods.图片 = ImageSource.FromFile(Biz_缓存资料.Get_商品图片保存路径(goods.商品ID, goods.图片ID, goods.图片长度, true));


        }


        /// <summary>
        /// 单据中点击商品列表中的删除按钮
        /// </summary>
        private void ListViewDeleteBtn_click(object Sender, string Guid)
        {
            //删除当前行
            SelectGoodsViewModel viewModel = ((SelectGoodsViewModel)this.BindingContext);
            // Same lookup and delete as the context-menu handler, but the Guid comes in as an
            // argument.
            Query_ZhangIn _ZhangIn = Business.Biz_所有业务.libIn_查询.getByGuid(new System.Collections.Generic.List<Query_ZhangIn>(viewModel.ZhangIns), Guid);
            if (_ZhangIn != null)
            {
                viewModel.DeleteZhangIn_Command.Execute(_ZhangIn);
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            this.goodstypeScroll.IsVisible = !this.goodstypeScroll.IsVisible;
        }

        private void TransLayout_Click(object sender, EventArgs e)
        {
            // Hides the overlay and the category panel but leaves goodslist's visibility
            // unchanged.
            this.transLayout.IsVisible = false;
            this.goodslayout.IsVisible = false;
        }

        private async void AddGoodsAnimation(ImageSource 图片)
        {
            Image gray = new Image();
            // If there is no image, or the source is the placeholder file, bluegoods.png is
            // animated instead. The check compares the text of the image source.
            gray.Source = 图片 == null || 图片.ToString() == "File: zanwutupian.png" ? "bluegoods.png" : 图片;
            gray.HeightRequest = 40;
            gray.WidthRequest = 40;
            // Position (Width*0.5 - 20, Height*0.5 - 20) centres the 40x40 image in backlayout.
            this.backlayout.Children.Add(gray, Constraint.RelativeToParent(parent => parent.Width * 0.5 - 20),
            Constraint.RelativeToParent(parent => parent.Height * 0.5 - 20),
              Constraint.RelativeToParent(parent => 40),
               Constraint.RelativeToParent(parent => 40));
            // Example: with a screen of 400x800, the image moves by (-200 + 40, 740/2 - 40) =
            // (-160, 330) over 600 ms while fading over 900 ms. It is removed only after both
            // animations finish.
            await Task.WhenAll(
                gray.TranslateTo(App.ScreenWidth / 2 * -1 + 40, ((App.ScreenHeight - 60) / 2 - 40) * 1, 600),
                gray.FadeTo(0, 900));
            this.backlayout.Children.Remove(gray);
        }

        private void Picture_Click(object sender, EventArgs e)
        {
            // The tapped image's BindingContext is its row item. Any object that is not exactly a
            // GoodsChoose, including a subclass, sends null to QueryPicture_Command.
            object 点击控件 = ((Image)sender).BindingContext;
            Business.GoodsChoose 图片查询 = null;
            if (点击控件 != null && 点击控件.GetType() == typeof(Business.GoodsChoose))
            {
                图片查询 = (Business.GoodsChoose)点击控件;
            }
            ((SelectGoodsViewModel)this.BindingContext).QueryPicture_Command.Execute(图片查询);
        }
    }
}
