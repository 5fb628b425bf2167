/*
 * Code-behind for a goods-selection page bound to PiaoOutSelectGoodsViewModel. It turns view-model
 * messages into UI changes and UI events into view-model command calls. The constructor subscribes
 * to MessagingCenter messages that do three things: build NewTreeView category trees into
 * GoodsTypeLayout, attach lazy loading to lv_Goods, and play an add-to-cart animation. Tree
 * clicks, item picks and search text all reset the trees' IsChecked/ItemChecked flags, so only the
 * current choice stays highlighted, then pass the chosen category number to the view model. Most
 * handlers cast BindingContext to the view-model type, so that view model must be assigned before
 * they run.
 */
using Business;
using Frame;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutSelectGoodsView : BaseContentPage
    {
        public PiaoOutSelectGoodsView()
        {
            InitializeComponent();
            // Fills the screen minus 60 and the navigation bar height; for example, a screen
            // height of 800 with a bar of 44 gives 696.
            thislayout.HeightRequest = App.ScreenHeight - 60 - global_Set.Instance.kNavigationHeight;
            // Clears any existing subscription of this page to these two message names, so the
            // subscriptions below are the only ones.
            MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel>(this, "ScrollTop");
            // Appends one extra all-categories tree with ClassId "全部分类ID", then one tree per group
            // whose ClassId is its index. With 3 groups the layout gets 4 trees: 全部分类ID, 0, 1, 2.
            // Children are only added, never cleared, so a repeated message appends another set.
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel, System.Collections.ObjectModel.ObservableCollection<Business.GoodsType上级>>(this, "RefreshGoodsTypeList", async (sender, arg) =>
            {
                Business.NewTreeView newTree = new Business.NewTreeView();
                // This tree's category number is empty, so clicking it passes "" to
                // RefreshGoods_FromClass_Command.
                newTree.ItemSource = new Business.GoodsType上级(new Business.GoodsTypeQuery("全部分类", ""), new System.Collections.Generic.List<GoodsTypeQuery>());
                newTree.ClassId = "全部分类ID";
                newTree.click += Btn_click;
                newTree.itemClick += SelectItem_click;
                GoodsTypeLayout.Children.Add(newTree);
                for (int i = 0; i < arg.Count; i++)
                {
                    Business.NewTreeView newTree1 = new Business.NewTreeView();
                    newTree1.ItemSource = arg[i];
                    newTree1.ClassId = i + "";
                    newTree1.click += Btn_click;
                    newTree1.itemClick += SelectItem_click;
                    GoodsTypeLayout.Children.Add(newTree1);
                }
            }, null);
            // Both zhang-out edit view models send the same message with the goods image, and
            // either one triggers the fly-to-cart animation.
            MessagingCenter.Subscribe<EditZhangOutViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            }, null);
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ImageSource>(this, "AddGoodsToCar", (sender, arg) =>
            {
                AddGoodsAnimation(arg);
            }, null);
            // lv_Goods gets its paging and image-loading handler only after the view model sends
            // InitEvent. Each InitEvent attaches the handler once more.
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel>(this, "InitEvent", (sender) =>
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    lv_Goods.ItemAppearing += Lv_Goods_ItemAppearing;
                });
            }, null);

            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel>(this, "ScrollTop", (sender) =>
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
                    if (viewModel.Goods != null)
                    {
                        int num = viewModel.Goods.Count;
                    }
                });
            }, null);
        }
        /// <summary>
        /// Hands this page's title view to the view model every time the page shows.
        /// </summary>
        protected override void OnAppearing()
        {
            PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
            viewModel.TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so navigation is left to
        /// BackButton_Command.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
            viewModel.BackButton_Command.Execute(null);
            return true;
        }

        /// <summary>
        /// Handles a click on a tree header. Goods are reloaded for the group's category number
        /// only when that tree is not already checked, so clicking the current tree again does not
        /// refetch. Trees whose ClassId matches the clicked one become checked, the rest are
        /// unchecked, and item selections are cleared in all of them.
        /// </summary>
        async void Btn_click(object Sender)
        {
            Business.NewTreeView newTree = (Business.NewTreeView)Sender;
            if (!newTree.IsChecked)
            {
                PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
                viewModel.RefreshGoods_FromClass_Command.Execute(newTree.ItemSource.父级分类.分类编号);
            }
            foreach (var item in GoodsTypeLayout.Children)
            {
                Business.NewTreeView temNewTree = (Business.NewTreeView)item;
                if (temNewTree.ClassId.Equals(newTree.ClassId))
                {
                    temNewTree.IsChecked = true;
                    temNewTree.ItemChecked = false;
                }
                else
                {
                    temNewTree.IsChecked = false;
                    temNewTree.ItemChecked = false;
                }
            }
        }

        private void lv_Goods_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end raises this event again with a null item.
            // This return stops the command from running a second time.
            if (e.SelectedItem == null)
                return;

            GoodsChoose objParameter = (GoodsChoose)lv_Goods.SelectedItem;
            PiaoOutSelectGoodsViewModel vm = (PiaoOutSelectGoodsViewModel)BindingContext;
            vm.SelectedGoods_Command.Execute(objParameter);
            lv_Goods.SelectedItem = null;
        }
        /// <summary>
        /// The goods panel, its list and the overlay are toggled together and always end with the
        /// same visibility.
        /// </summary>
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            goodslayout.IsVisible = !goodslayout.IsVisible;
            goodslist.IsVisible = goodslayout.IsVisible;
            transLayout.IsVisible = goodslayout.IsVisible;
        }
        /// <summary>
        /// Handles a sub-category item picked inside a tree. Goods are refreshed only if the picked
        /// item's IsCheck is true. Every tree header is then unchecked, and item selections are
        /// cleared in all trees except the clicked one, so the picked item stays marked.
        /// </summary>
        private void SelectItem_click(Object Sender, SelectedItemChangedEventArgs e)
        {
            Business.NewTreeView newTree = (Business.NewTreeView)Sender;
            if (((Business.GoodsTypeQuery)e.SelectedItem).IsCheck)
            {
                PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
                viewModel.RefreshGoods_FromClass_Command.Execute(((Business.GoodsTypeQuery)e.SelectedItem).分类编号);
            }
            foreach (var item in GoodsTypeLayout.Children)
            {
                Business.NewTreeView temNewTree = (Business.NewTreeView)item;
                temNewTree.IsChecked = false;
                if (!temNewTree.ClassId.Equals(newTree.ClassId))
                {
                    temNewTree.ItemChecked = false;
                }
            }
        }

        /// <summary>
        /// Empty or null search text does nothing. Any other text clears the category filter, hides
        /// the category panel and unselects every tree.
        /// </summary>
        void SearchView_TextChanged(System.Object Sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (BindingContext == null)
            {
                return;
            }
            if (serchView.TextValue == null || serchView.TextValue.Equals(""))
            {
                return;
            }
            PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
            viewModel.str分类编号 = "";
            goodstypeScroll.IsVisible = false;
            foreach (var item in GoodsTypeLayout.Children)
            {
                Business.NewTreeView temNewTree = (Business.NewTreeView)item;
                temNewTree.IsChecked = false;
                temNewTree.ItemChecked = false;
            }
        }

        /// <summary>
        /// The context-menu parameter is a row id, which is looked up in a copy of ZhangOuts. When
        /// no row matches, nothing is deleted.
        /// </summary>
        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            string str行编号 = ((MenuItem)sender).CommandParameter.ToString();
            PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
            ZhangOutQuery 商品 = Biz_所有业务.libOut_查询.get_By_GUID(new System.Collections.Generic.List<ZhangOutQuery>(viewModel.ZhangOuts), str行编号);

            if (商品 != null)
            {
                viewModel.DeleteZhangIn_Command.Execute(商品);
            }
        }
        /// <summary>
        /// Paging is triggered when the last item of Goods (compared by reference) appears, which
        /// runs RefreshGoods_Command with true. Every item that appears also has its image source
        /// set from its cached file path.
        /// </summary>
        void Lv_Goods_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
            if (viewModel.Goods != null && viewModel.Goods.Last() == (GoodsChoose)e.Item)
            {
                viewModel.RefreshGoods_Command.Execute(true);
            }
            GoodsChoose goodsChoose = (GoodsChoose)e.Item;
            goodsChoose.图片 = ImageSource.FromFile(Biz_缓存资料.Get_商品图片保存路径(goodsChoose.商品ID, goodsChoose.图片ID, goodsChoose.图片长度, true));
        }

        /// <summary>
        /// Works the same way as the context-menu delete, except that the row GUID comes straight
        /// from the list's delete button.
        /// </summary>
        void ListViewDeleteBtn_click(object Sender, string Guid)
        {
            PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
            ZhangOutQuery 商品 = Biz_所有业务.libOut_查询.get_By_GUID(new System.Collections.Generic.List<ZhangOutQuery>(viewModel.ZhangOuts), Guid);
            if (商品 != null)
            {
                viewModel.DeleteZhangIn_Command.Execute(商品);
            }
        }
        /// <summary>
        /// Shows or hides the category panel.
        /// </summary>
        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            goodstypeScroll.IsVisible = !goodstypeScroll.IsVisible;
        }

        /// <summary>
        /// Any change in an entry reruns the total calculation through ZhangIn_HeJi_Command, and
        /// does nothing while no view model is set.
        /// </summary>
        void Entry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (BindingContext == null)
            {
                return;
            }
            PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
            viewModel.ZhangIn_HeJi_Command.Execute(null);
        }

        /// <summary>
        /// Tapping the overlay hides both the overlay and the goods panel.
        /// </summary>
        void TransLayout_Click(System.Object sender, System.EventArgs e)
        {
            transLayout.IsVisible = false;
            goodslayout.IsVisible = false;
        }
        /// <summary>
        /// Places a 40×40 image centred in backlayout, because half the parent size minus 20
        /// centres a 40-wide box. It then moves the image for 600 ms while fading it over 900 ms,
        /// and removes it after both finish. On a 400×800 screen the move is x = -200+40 = -160 and
        /// y = (740/2)-40 = 330.
        /// </summary>
        async void AddGoodsAnimation(ImageSource 图片)
        {
            Image image = new Image();
            // A null image, or one whose text equals the fixed file string, falls back to
            // bluegoods.png.
            image.Source = 图片 == null || 图片.ToString() == "File: zanwutupian.png" ? "bluegoods.png" : 图片;
            image.HeightRequest = 40;
            image.WidthRequest = 40;
            backlayout.Children.Add(image, Xamarin.Forms.Constraint.RelativeToParent((parent) => { return parent.Width * 0.5 - 20; }),
                                        Xamarin.Forms.Constraint.RelativeToParent((parent) => { return parent.Height * 0.5 - 20; }),
                                        Xamarin.Forms.Constraint.RelativeToParent((parent) => { return 40; }),
                                        Xamarin.Forms.Constraint.RelativeToParent((parent) => { return 40; }));
            await Task.WhenAll(
                 image.TranslateTo(App.ScreenWidth / 2 * -1 + 40, (App.ScreenHeight - 60) / 2 - 40, 600),
                 image.FadeTo(0, 900)
                );
            backlayout.Children.Remove(image);
        }
        /// <summary>
        /// Passes the goods only when the image's binding context is exactly GoodsChoose, since the
        /// GetType comparison excludes subclasses. Otherwise QueryPicture_Command runs with null.
        /// </summary>
        void Picture_Click(object sender, EventArgs e)
        {
            Image image = (Image)sender;
            object bindingContext = image.BindingContext;
            GoodsChoose 商品 = null;
            if (bindingContext != null && bindingContext.GetType() == typeof(GoodsChoose))
            {
                商品 = (GoodsChoose)bindingContext;
            }
            PiaoOutSelectGoodsViewModel viewModel = (PiaoOutSelectGoodsViewModel)BindingContext;
            viewModel.QueryPicture_Command.Execute(商品);
        }
    }
}
