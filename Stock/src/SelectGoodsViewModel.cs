/*
 * View model for the goods-picking page of a stock purchase or purchase-return form. When it opens
 * it builds a two-level category tree, then loads goods a page at a time by search code, scan
 * result or category. Tapping a goods row opens an edit dialog. That dialog sends the finished
 * line back through MessagingCenter, where it is added to the cart ZhangIns and the totals are
 * recomputed. Confirm, or Back when the user agrees, sends the whole cart out as "SaveZhangIn",
 * drops the subscriptions and closes the page. Totals, goods queries and goods selection all read
 * initparameter, so it must be set from navigationData in InitializeAsync first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Acr.UserDialogs;
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Stock
{
    //选择商品界面
    public class SelectGoodsViewModel:ViewModelBase
    {
        #region 类
        /// <summary>
        /// Navigation data for this page: the warehouse, the supplier passed on to the edit
        /// dialogs, and the mode (purchase or purchase return).
        /// </summary>
        public class InLibInitparameter
        {          
            public int 仓库ID
            {
                get;set;
            }
            public SupplierQuery 供应商
            {
                get;set;
            }
            public Choose_GoodsState 选择商品类型
            {
                get;set;
            }
            public InLibInitparameter()
            {                
                // Defaults to purchase mode, so a caller that only sets the warehouse and supplier
                // gets purchase behaviour.
                选择商品类型 = Choose_GoodsState.采购商品;
            }
        }
        #endregion

        #region UI绑定
        public ICommand QueryPicture_Command
        {
            get
            {
                // The parameter is the picture of the tapped goods. Null means the goods has no
                // picture, so a toast is shown instead of opening PictureViewModel.
                var com = new Command<object>( async (obj) =>
                   {
                       if (obj==null)
                       {
                           Toast("该商品暂时没有图片!");
                           return;
                       }
                       Service_界面跳转.ShowDialog(TitleView, typeof(PictureViewModel), obj, "", false);

                   });
                return com;
            }
        }
        public ICommand BackButton_Command
        {
            get
            {
                var com = new Command<object>(async (obj) =>
                 {
                     // The user is asked only when the cart has lines. Whatever the answer, the
                     // subscriptions are dropped and the page closes, so a declined cart is
                     // discarded.
                     if (ZhangIns.Count > 0)
                     {
                         if (await ShowConfirmAsync("是否添加购物车内的商品？","提示","添加","不添加") == true)
                         {
                             //发送添加商品
                             MessagingCenter.Send <SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn", ZhangIns);                      
                         }
                     }
                     do_注销消息();
                     await Frame.Service_界面跳转.CloseWindows();
                 });
                return com;
            }
        }
        public ICommand Scan_Command
        {
            get
            {
                var com = new Command<object>(async (obj) =>
                 {
                     OnEvent_执行扫描命令();
                 });
                return com;
            }
        }
        //搜索上级分类
        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                var com = new Command<object>(async (obj) =>
                 {
                     // Builds the tree from a single flat query by code length. A 3-character code
                     // is a parent, and a 6-character code goes under the parent equal to its
                     // first 3 characters, so "001002" lands under "001". Codes of other lengths,
                     // and 6-character codes with no matching parent, are left out. The list is
                     // cleared before the query, so on error or an empty result it stays empty.
                     // The finished tree is sent as "RefreshGoodsTypeList".
                     if (this.Items_上级分类 == null)
                     {
                         this.Items_上级分类 = new ObservableCollection<GoodsType上级>();
                     }
                     this.Items_上级分类.Clear();
                     var bizResult = Biz_所有业务.doc_商品.Query_商品分类("");
                     if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
                     {
                         Toast( bizResult.ErrorMessage);
                         return;
                     }
                     if (bizResult.Result_Data == null || bizResult.Result_Data.Count < 1)
                     {
                         Toast( "未能搜索到该商品分类。");
                         return;
                     }
                     var list = new ObservableCollection<GoodsTypeQuery>();
                     list.AddRange(bizResult.Result_Data);
                     foreach (var item in list)
                     {
                         if (item.分类编号.Length == 3)
                         {
                             var model = new GoodsType上级();
                             model.父级分类 = item;
                             model.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                             this.Items_上级分类.Add(model);
                         }
                     }

                     // The second pass runs after every parent exists, so children are attached
                     // whatever order the query returns them in.
                     foreach (var item in list)
                     {
                         if (item.分类编号.Length == 6)
                         {
                             foreach (var model in this.Items_上级分类)
                             {
                                 var str上级分类编号 = item.分类编号.Substring(0, 3);
                                 if (model.父级分类.分类编号.Equals(str上级分类编号))
                                 {
                                     model.子级分类.Add(item);
                                 }
                             }
                         }
                     }
                     MessagingCenter.Send<SelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", this.Items_上级分类);
                 });
                return com;
            }
        }
        //刷新商品
        public ICommand RefreshGoods_Command
        {
            get
            {
                var com = new Command<object>(async (info) => 
                {
                    // The parameter is passed through as the continue-paging flag: true loads the
                    // next page, while null or false restarts at page 1.
                    await RefreshGoodsAsync( info);
                });
                return com;
            }
        }

        //根据分类刷新商品列表
        public ICommand RefreshGoods_FromClass_Command
        {
            get
            {
                // The string parameter is a category code taken from the category tree.
                var com = new Command<string>(async (info) =>
                {
                    await RefreshGoodsFromClass(info);
                });
                return com;
            }
        }
        //选择商品
        public ICommand SelectedGoods_Command
        {
            get
            {
                var com = new Command<object>(async (info) =>
                {
                    await SelectedGoodsAsync(info);
                });
                return com;
            }
        }
        //合计信息
        public ICommand ZhangIn_HeJi_Command
        {
            get
            {
                var com = new Command<object>((info) =>
                {
                    合计信息();
                });
                return com;
            }
        }
        //确定按钮
        public ICommand Confirm_Command
        {
            get
            {
                var com = new Command<object>(async (info) =>
                 {
                     // Sends the cart even when it is empty, without asking.
                     MessagingCenter.Send<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn", ZhangIns);
                     do_注销消息();
                     await Frame.Service_界面跳转.CloseWindows();
                 });
                return com;
            }
        }
        //购物车--删除
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                var com = new Command<object>(async (obj) =>
                 {
                     // Parameters that are not a Query_ZhangIn are ignored.
                     Query_ZhangIn model = obj as Query_ZhangIn;
                     if (model != null)
                     {
                         // The position comes from getIndex on a copy of the cart. Nothing is
                         // removed when it returns a negative index, and totals are recomputed
                         // only after an actual removal.
                         var index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(ZhangIns), model);
                         if (index >= 0)
                         {
                             ZhangIns.RemoveAt(index);
                             合计信息();
                         }
                     }                     
                 });
                return com;
            }

        }
        #endregion

        #region 属性
        /// <summary>
        /// 商品分类
        /// </summary>
        private ObservableCollection<GoodsType上级> _Items_上级分类;
        /// <summary>
        /// Each setter raises PropertyChanged with a literal name, so renaming a property means
        /// changing its string too.
        /// </summary>
        public ObservableCollection<GoodsType上级 > Items_上级分类
        {
            get
            {
                return _Items_上级分类;
            }
            set
            {
                _Items_上级分类 = value;
                this.OnPropertyChanged("Items_上级分类");
            }
        }
        /// <summary>
        /// 商品列表
        /// </summary>
        private ObservableCollection<GoodsChoose> _goods;
        public ObservableCollection<GoodsChoose> Goods
        {
            get
            {
                return _goods;
            }
            set
            {
                _goods = value;
                this.OnPropertyChanged("Goods");
            }
        }

        /// <summary>
        /// 购物车清单
        /// </summary>
        private ObservableCollection<Query_ZhangIn> _ZhangIns;
        /// <summary>
        /// Cart lines sent back by the edit dialogs. It is replaced with a new empty collection
        /// each time the page initializes.
        /// </summary>
        public ObservableCollection<Query_ZhangIn> ZhangIns
        {
            get
            {
                return _ZhangIns;
            }
            set
            {
                _ZhangIns = value;
                this.OnPropertyChanged("ZhangIns");
            }
        }
        /// <summary>
        /// 拼音码
        /// </summary>
        string _pinYiMa;
        public string pinYiMa
        {
            get
            {
                return _pinYiMa;
            }
            set
            {
                _pinYiMa = value;
                this.OnPropertyChanged("pinYiMa");
            }
        }
        /// <summary>
        /// 分类编号
        /// </summary>
        private string _str分类编号;
        /// <summary>
        /// Category filter passed to the goods query. Only RefreshGoodsFromClass changes it, so a
        /// search or scan keeps the last chosen category.
        /// </summary>
        public string str分类编号
        {
            get
            {
                return _str分类编号;
            }
            set
            {
                _str分类编号 = value;
                this.OnPropertyChanged("str分类编号");
            }
        }

        InLibInitparameter _initparameter;
        public InLibInitparameter initparameter
        {
            get
            {
                return _initparameter;
            }
            set
            {
                _initparameter = value;
                this.OnPropertyChanged("initparameter");
            }
        }
        decimal _dec总数量;
        /// <summary>
        /// Sum of the signed line quantities, recomputed only by 合计信息.
        /// </summary>
        public decimal dec总数量
        {
            get
            {
                return _dec总数量;
            }
            set
            {
                _dec总数量 = value;
                this.OnPropertyChanged("dec总数量");
            }
        }
        decimal _dec总金额;
        public decimal dec总金额
        {
            get
            {
                return _dec总金额;
            }
            set
            {
                _dec总金额 = value;
                this.OnPropertyChanged("dec总金额");
            }
        }

        int _goodsCount;
        /// <summary>
        /// Number of cart lines, not the sum of their quantities.
        /// </summary>
        public int goodsCount
        {
            get
            {
                return _goodsCount;
            }
            set
            {
                _goodsCount = value;
                this.OnPropertyChanged("goodsCount");
            }
        }
        string _str购物车标题 = "购物车";
        public string str购物车标题
        {
            get
            {
                return _str购物车标题;
            }
            set
            {
                _str购物车标题 = value;
                this.OnPropertyChanged("str购物车标题");
            }
        }

        /// <summary>
        /// The next page to request, not the last one loaded: it starts at 1 and goes up only after
        /// a non-empty page is appended.
        /// </summary>
        int _页码;
        public int 页码
        {
            get
            {
                return _页码;
            }
            set
            {
                _页码 = value;
                this.OnPropertyChanged("页码");
            }
        }
        #endregion



        /// <summary>
        /// The order matters. Page state is reset and the message handlers are registered before
        /// anything can send a line back. The category command runs next; its body has no await, so
        /// the tree is complete when Execute returns.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {        
            MenubtnLists.Add(new Menubtn("scan.png", true, Scan_Command));
            IsShowScan = true;
            Goods = null;
            pinYiMa = "";
            initparameter = null;
            页码 = 1;
            ZhangIns = new ObservableCollection<Query_ZhangIn>();
            do_注册消息();
           
            RefreshGoodsClass_Command.Execute(null);

            // An exact type match, so any other navigation data leaves initparameter null.
            if (navigationData != null && navigationData.GetType() == typeof(InLibInitparameter))
            {
                initparameter = (InLibInitparameter)navigationData;
                if (initparameter.选择商品类型 == Choose_GoodsState.采购商品)
                {
                    // Purchase mode always queries goods with warehouse 0, whatever warehouse the
                    // caller passed.
                    initparameter.仓库ID = 0;
                }
            }

            // After 2 seconds a thread-pool task sends "InitEvent", so receivers get it off the UI
            // thread.
            Task task = new Task(() => 
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send<SelectGoodsViewModel>(this, "InitEvent");
            });
            task.Start();                      
        }

        //合计信息
        void 合计信息()
        {
            // Recomputes everything from the cart, and also rewrites each line's quantity sign to
            // match the current mode. Return mode makes every quantity negative and purchase mode
            // makes every one positive, so switching mode flips every existing line. Example in
            // return mode: quantity 3 at price 2.5 becomes -3, with amount -7.5. With two lines
            // the title becomes "购物车(2)".
            dec总数量 = decimal.Zero;
            dec总金额 = decimal.Zero;

            foreach (var item in ZhangIns)
            {
                    if (initparameter.选择商品类型 == Choose_GoodsState.采购退货)
                    {
                        if (item.数量 > decimal.Zero)
                        {
                            item.数量 = -item.数量;
                        }
                    }
                    if (initparameter.选择商品类型 == Choose_GoodsState.采购商品)
                    {
                        if (item.数量 < decimal.Zero)
                        {
                            item.数量 = -item.数量;
                        }
                    }
                // The line amount is recomputed from price times the already sign-adjusted
                // quantity, so amounts carry the same sign as quantities.
                item.金额 = item.进价 * item.数量;
                this.dec总金额 += item.金额;
                this.dec总数量 += item.数量;
            }
            this.goodsCount = ZhangIns.Count;
            str购物车标题 = goodsCount == 0 ? "购物车" : "购物车(" + goodsCount.ToString() + ")";

        }
        void do_注销消息()
        {
            // Called from Back, Confirm and page close, so the handlers stop adding lines to a
            // cart that has already been sent out.
            MessagingCenter.Unsubscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
            MessagingCenter.Unsubscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");

        }

        /// <summary>
        /// Both senders use the same message name. The sender type decides which handler runs, and
        /// so which mode the page switches to.
        /// </summary>
        void do_注册消息()
        {
            //退货
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods",async (sender, arg) => 
            {

                if (arg == null)
                {
                    Toast("传入采购明细错误");
                    return;
                }
                if (this.ZhangIns == null)
                {
                    this.ZhangIns = new ObservableCollection<Query_ZhangIn >();
                }
                this.ZhangIns.Add(arg);
                // Switching the mode here also changes later goods queries and selections, and the
                // call that follows re-signs every cart line.
                initparameter.选择商品类型 = Choose_GoodsState.采购退货;//切换到退货模式
                合计信息();
            });
            //采购
            MessagingCenter.Subscribe<EditZhangInViewModel,Query_ZhangIn>(this, "SaveZhangInToChooseGoods",async (sender, arg)=> 
            {
                  
                    if (arg == null)
                    {
                        Toast("传入采购明细错误");
                        return;
                    }
                    if (this.ZhangIns == null)
                    {
                        this.ZhangIns = new ObservableCollection<Query_ZhangIn>();
                    }
                    this.ZhangIns.Add(arg);
                    // A purchase line arriving after return lines turns the earlier lines positive
                    // as well.
                    initparameter.选择商品类型 = Choose_GoodsState.采购商品;//切换到采购模式
                    合计信息();
            
            });
        }

        /// <summary>
        /// 弹出菜单
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            // The only menu entry opens a new scan page each time and attaches
            // ScanPage_MyOnScanResult to it.
            var arr1 = new ActionSheetOption("扫码", async () =>
            {
                scanPage = new CustomScanPage();
                scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
                await Service_界面跳转.ShowWindows(scanPage);
            });
            var arr = new ActionSheetOption[] { arr1 };
            Service_对话框.ActionSheet(this.GetType(), "", arr);

        }
        //扫码
        Frame.CustomScanPage scanPage;

        /// <summary>
        /// 扫码后
        /// </summary>
        /// <param name="code"></param>
        public override async void ScanPage_MyOnScanResult(string code)
        {

            // The scanned code becomes the search code. Calling RefreshGoodsAsync with no argument
            // restarts at page 1 under the current category filter.
            Service_对话框.Toast("扫码返回值:" + code);
            //解析商品识别码将触发下面条件
            pinYiMa = code;
            await RefreshGoodsAsync();
        }

        
        /// <summary>
        /// Unsubscribes before the base close handling runs.
        /// </summary>
        public override bool OnEvent_关闭页()
        {                        
            do_注销消息();
            return base.OnEvent_关闭页();
        }
        //根据分类搜索商品
        private async Task RefreshGoodsFromClass(string 分类编号)
        {
            // Clears the search code and the goods list, then loads the first page of the category
            // on a background task behind a loading dialog. The dialog is disposed when that load
            // finishes, but this method returns before it does.
            this.Goods = new ObservableCollection<GoodsChoose>();
            str分类编号 = 分类编号;
            pinYiMa = "";
            var userDialogs = UserDialogs.Instance;
            var loading = userDialogs.Loading("加载中···");
            Task task = new Task(async () => 
            {
                using(loading)
                {
                   await RefreshGoodsAsync(false);
                }
            });
            task.Start();
            await Task.FromResult(true);
        }

        //刷新商品
        private async Task RefreshGoodsAsync(object obj = null)
        {
            // A non-null argument is cast to bool. Without continuation the page resets to 1, the
            // list scrolls to the top and Goods is replaced.
            bool 是否继续查询 = false;
            if (obj != null)
            {
                是否继续查询 = (bool)obj;
            }
            if (是否继续查询 == false)
            {
                页码 = 1;
                MessagingCenter.Send<SelectGoodsViewModel>(this, "ScrollTop");
                this.Goods = new ObservableCollection<GoodsChoose>();
            }

            int int页码 = 页码;

            // Stops paging when the first page came back shorter than a full page. Example: with
            // 页长 20 and 12 goods on page 1, 页码 is 2 and 12 < 20, so nothing more is requested.
            // This check is made only when 页码 is 2.
            if (页码 == 2 && Goods != null && Goods.Count < global_Set.Instance.页长)
            {
                return;
            }

            // The query takes the search code, the warehouse, the mode, 0, the category code, the
            // page and the page length.
            var bizResult = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, initparameter.仓库ID, initparameter.选择商品类型, 0, str分类编号,
                int页码, global_Set.Instance.页长);

            if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
            {
                Toast(bizResult.ErrorMessage);
                return;
            }
            // An empty page leaves 页码 unchanged, so the next request asks for the same page again.
            if (bizResult.Result_Data == null || bizResult.Result_Data.Count == 0)
            {
                return;
            }
            if (Goods == null)
            {
                Goods = new ObservableCollection<GoodsChoose>();
            }
            var list = bizResult.Result_Data;
            Goods.AddRange(list);
            // The page counter advances only after rows are appended, keeping it one ahead of the
            // last loaded page.
            页码++;
            await Task.FromResult(true);
        }

        //选择建立购物车
        private async Task SelectedGoodsAsync(object obj)
        {
            // Turns the tapped goods into a cart line draft, then opens a different dialog per
            // mode. The dialog, not this method, sends the line back through
            // "SaveZhangInToChooseGoods".
            var info = (GoodsChoose)obj;
            var zhangIn = Biz_所有业务.doc_商品.convertZhangIn(info);
            //采购退货
            if (initparameter.选择商品类型 == Choose_GoodsState.采购退货)
            {
                // Returns need a stock record from the chosen warehouse. The list starts empty, so
                // a failed or empty lookup falls into the check below.
                IList<NowLib_Query> chooseNowLibs = new List<NowLib_Query>();
                var libId = initparameter.仓库ID;
                var bizResult = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(libId, info.商品ID);
                if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
                {
                    Toast(bizResult.ErrorMessage);
                    return;
                }
                if (bizResult.Result_Data != null && bizResult.Result_Data.Count > 0)
                {
                    chooseNowLibs = bizResult.Result_Data;
                }
                if (chooseNowLibs == null || chooseNowLibs.Count == 0)
                {
                    // With no stock record, a return can go ahead only when negative stock is
                    // allowed. It then uses one blank stock record, which makes the count 1 and
                    // opens the return editor directly.
                    if (Frame.global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存 ==true)
                    {
                        chooseNowLibs.Add(new NowLib_Query());
                    }
                    else
                    {
                        this.Toast("没有库存信息");
                        return;
                    }
                }
                //跳过选择库位窗口
                if (chooseNowLibs.Count == 1)
                {
                    // A single stock record needs no choice, so the return editor opens with it
                    // directly.
                    EditZhangInTuiHuoViewModel.AddZhangInInitParameter para = new EditZhangInTuiHuoViewModel.AddZhangInInitParameter();
                    para.zhangIn = zhangIn;
                    para.nowLib = chooseNowLibs[0];
                    para.supplier = initparameter.供应商;
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangInTuiHuoViewModel), para, "", true);
                }
                // Several stock records go to ChooseNowLibViewModel so the user picks one first;
                // it is given the draft line and the supplier.
                if (chooseNowLibs.Count > 1)
                {
                    ChooseNowLibViewModel.InitParameter init = new ChooseNowLibViewModel.InitParameter();
                    init.chooseNowLibs = chooseNowLibs;
                    init.zhangIn = zhangIn;
                    init.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.采购退货;
                    init.供应商 = initparameter.供应商;
                    Service_界面跳转.ShowDialog(TitleView, typeof(ChooseNowLibViewModel), init, "", false);
                }
            }
            else
            {
                //采购商品
                var goodsResult = Biz_所有业务.doc_商品.Query_商品资料(info.商品ID);
                // In purchase mode the full goods record is loaded fresh. A lookup error or a
                // missing goods record stops with a toast, and no dialog opens.
                if (!string.IsNullOrEmpty(goodsResult.ErrorMessage))
                {
                    Service_对话框.Toast(goodsResult.ErrorMessage);
                    return;
                }
                if (goodsResult.Result_Data == null || goodsResult.Result_Data.goods == null)
                {
                    Service_对话框.Toast("获取商品信息失败");
                    return;
                }
                EditZhangInViewModel.AddInitParameter init1 = new EditZhangInViewModel.AddInitParameter();
                init1.goods = goodsResult.Result_Data.goods;
                // The picture comes from the tapped row rather than from the loaded goods record.
                init1.图片 = ((GoodsChoose)obj).图片;
                init1.supplier = initparameter.供应商;
                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangInViewModel), init1, "采购商品编辑", false);
            }

        }



    }


}
