/*
 * Lets the user pick goods for an order and collect them in a cart. InitializeAsync resets state,
 * subscribes to the edit dialog's "SaveZhangOutToChooseGoods" reply, builds a two-level category
 * tree and keeps the navigation parameter that carries the warehouse and customer IDs. Goods are
 * loaded a page at a time, filtered by category code and by pinYiMa, which a scan can also set.
 * Choosing a goods item opens an edit dialog, and its reply is appended to ZhangOutOrders, after
 * which the totals are recomputed. Confirm, or back with consent, sends the cart as
 * "SaveZhangOutOrder" before closing, and closing the page removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public  class OrderSelectGoodsViewModel : ViewModelBase
    {
        private ObservableCollection<GoodsType上级> _Items_上级分类;
        private String _str分类编号;
        private ObservableCollection<GoodsChoose> _goods;
        private ObservableCollection<QueryZhangOutOrder> _ZhangOutOrders;
        private decimal _dec总数量;
        private decimal _dec总金额;
        private int _goodsCount;
        private string _pinYiMa;
        /// <summary>
        /// Cart title shown while the cart is empty; 合计信息 replaces it with one that carries the
        /// line count.
        /// </summary>
        private string _str购物车标题="购物车";
        private PiaoOutSelectGoodsViewModel.Initparameter _initparameter;
        /// <summary>
        /// Number of the next page to request; RefreshGoodsAsync resets it to 1 for a new search
        /// and advances it after each page that returns rows.
        /// </summary>
        private int _页码;

        #region 命令定义
        /// <summary>
        /// Each getter returns a new Command instance on every access, so no command keeps state
        /// between uses.
        /// </summary>
        public ICommand QueryPicture_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // A null parameter means the item has nothing to show, so the picture dialog
                    // is not opened.
                    if (obj==null)
                    {
                        Toast("该商品暂时没有图片!");
                        return;
                    }
                    Service_界面跳转.ShowDialog(TitleView, typeof(PictureViewModel), obj, "", false);
                    return;
                });
            }
        }
        public ICommand BackButton_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The prompt appears only when the cart has lines; with an empty cart the
                    // window closes without sending anything.
                    if (ZhangOutOrders.Count > 0)
                    {
                        if (await ShowConfirmAsync("是否添加购物车内的商品？", "提示", "添加", "不添加"))
                        { //进行通信
                            MessagingCenter.Send(this, "SaveZhangOutOrder", ZhangOutOrders);
                        }
                    }
                    
                    await Service_界面跳转.CloseWindows();
                    return;
                });
            }
        }
        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The same collection is kept and cleared rather than replaced, so only the
                    // first load raises a property change for it.
                    if(Items_上级分类==null)
                    {
                        Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    }
                    Items_上级分类.Clear();

                    BizResult<IList<GoodsTypeQuery>> bizResult = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!String.IsNullOrEmpty(bizResult.ErrorMessage))
                    {
                        Toast(bizResult.ErrorMessage);
                        return;
                    }
                    if (bizResult.Result_Data == null || bizResult.Result_Data.Count < 1)
                    {
                        Toast("未能搜索到该商品分类。");
                        return;
                    }

                    ObservableCollection<GoodsTypeQuery> obs = new ObservableCollection<GoodsTypeQuery>();
                    obs.AddRange(bizResult.Result_Data);

                    //设置一级分类
                    foreach (var item in obs)
                    {
                        // Codes of exactly three characters are treated as top-level categories;
                        // codes of any other length are not made parents.
                        if (item.分类编号.Length == 3)
                        {
                            GoodsType上级 item类型 = new GoodsType上级();
                            item类型.父级分类 = item;
                            item类型.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            Items_上级分类.Add(item类型);
                        }
                    }

                    //设置末级分类
                    foreach (var item in obs)
                    {
                        // Six-character codes are attached to the parent whose code equals their
                        // first three characters, e.g. "101002" goes under "101". A six-character
                        // code with no matching parent is dropped, and other lengths are ignored.
                        if (item.分类编号.Length == 6)
                        {
                            foreach (var item2 in Items_上级分类)
                            {
                                String parent = item.分类编号.Substring(0, 3);
                                if (item2.父级分类.分类编号.Equals(parent))
                                {
                                    item2.子级分类.Add(item);
                                }
                            }
                        }
                    }

                    // The view receives the finished tree by message rather than only through the
                    // property binding.
                    MessagingCenter.Send(this, "RefreshGoodsTypeList", Items_上级分类);
                    return;
                });
            }
        }
        public ICommand RefreshGoods_Command
        {
            get
            {
                return new Command(
                    async (info) =>
                    {
                        await RefreshGoodsAsync(info);
                        return;
                    }
                    );
            }
        }
        public ICommand Confirm_Command
        {
            get
            {
                return new Command(async (info) =>
                {
                    // Unlike the back button, this sends the cart even when it is empty, then
                    // closes.
                    MessagingCenter.Send(this, "SaveZhangOutOrder", ZhangOutOrders);
                    await Service_界面跳转.CloseWindows();
                    return;
                });
            }
        }
        public ICommand SelectedGoods_Command
        {
            get
            {
                return new Command(async (info) =>
                {
                    await SelectedGoodsAsync(info);

                    return;
                }
                   );
            }
        }
        public ICommand RefreshGoods_FromClass_Command
        {
            get
            {
                return new Command<string>(
                        async (info) =>
                        {
                            //查询这个分类的产品
                            await RefreshGoodsFromClass(info);
                            return;
                        }
                    );
            }
        }

        public ICommand ZhangIn_HeJi_Command
        {
            get
            {
                return new Command(
                        (info) =>
                        {
                            // Recomputes totals after the view has changed quantities or prices on
                            // cart lines.
                            合计信息();
                            return;
                        }
                    );
            }
        }
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command(
                    async (obj) =>
                    {

                        // Parameters that are not cart lines are ignored.
                        QueryZhangOutOrder queryZhangOutOrder = obj as QueryZhangOutOrder;
                        if (queryZhangOutOrder != null)
                        {
                            //从ZhangOut中删除
                            int index = Biz_所有业务.libOut_订单.getIndex(new List<QueryZhangOutOrder>(ZhangOutOrders), queryZhangOutOrder);
                            if (index >= 0)
                            {
                                ZhangOutOrders.RemoveAt(index);
                                合计信息();
                            }
                        }
                        return;
                    }
                );
            }
        }
        public ICommand Scan_Command
        {
            get
            {
                return new Command(
                   async (obj) =>
                   {
                       //发送消息给视图，启用手机自带的扫码枪功能
                       OnEvent_执行扫描命令();
                       return;
                   }
                   );
            }
        }
        #endregion
        #region 属性
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get
            {
                return _Items_上级分类;
            }
            set
            {
                _Items_上级分类 = value;
                OnPropertyChanged("Items_上级分类");
            }
        }
        public String str购物车标题
        {
            get
            {
                return _str购物车标题;
            }
            set
            {
                _str购物车标题 = value;
                OnPropertyChanged("str购物车标题");
            }
        }
        public String str分类编号
        {
            get
            {
                return _str分类编号;
            }
            set
            {
                _str分类编号 = value;
                OnPropertyChanged("str分类编号");
            }
        }

        public ObservableCollection<GoodsChoose> Goods
        {
            get
            {
                return _goods;
            }
            set
            {
                _goods = value;
                OnPropertyChanged("Goods");
            }
        }
        public ObservableCollection<QueryZhangOutOrder> ZhangOutOrders
        {
            get
            {
                return _ZhangOutOrders;
            }
            set
            {
                _ZhangOutOrders = value;
                OnPropertyChanged("ZhangOutOrders");
            }
        }
        public decimal dec总数量
        {
            get
            {
                return _dec总数量;
            }
            set
            {
                _dec总数量 = value;
                OnPropertyChanged("dec总数量");
            }
        }
        public decimal dec总金额
        {
            get
            {
                return _dec总金额;
            }
            set
            {
                _dec总金额 = value;
                OnPropertyChanged("dec总金额");
            }
        }
        public int goodsCount
        {
            get
            {
                return _goodsCount;
            }
            set
            {
                _goodsCount = value;
                OnPropertyChanged("goodsCount");
            }
        }

        public String pinYiMa
        {
            get
            {
                return _pinYiMa;
            }
            set
            {
                _pinYiMa = value;
                OnPropertyChanged("pinYiMa");
            }
        }
        /// <summary>
        /// Navigation parameter that supplies the warehouse ID used by goods queries and the
        /// customer ID passed to the edit dialog; queries read it, so it must be set before a goods
        /// refresh runs.
        /// </summary>
        public PiaoOutSelectGoodsViewModel.Initparameter initparameter
        {
            get
            {
                return _initparameter;
            }
            set
            {
                _initparameter = value;
                OnPropertyChanged("initparameter");
            }
        }
        public int 页码
        {
            get
            {
                return _页码;
            }
            set
            {
                _页码 = value;
                OnPropertyChanged("页码");
            }
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// Adds a toolbar button with the scan icon that runs Scan_Command.
        /// </summary>
        public OrderSelectGoodsViewModel()
        {
            //启用扫码
            this.MenubtnLists.Add(new Menubtn("scan.png", true, this.Scan_Command));
        }

        #endregion
        #region  功能函数

        
        /// <summary>
        /// Every call starts from an empty cart and no filter, so a reused instance does not carry
        /// lines from an earlier visit.
        /// </summary>
        public override async void InitializeAsync(Object navigationData)
        {
            pinYiMa = null;
            Goods = null;
            this.IsShowScan = true;
            initparameter = null;
          

            ZhangOutOrders = new ObservableCollection<QueryZhangOutOrder>();

            // Subscribing here and unsubscribing in OnEvent_关闭页 keeps one handler per opening as
            // long as both run in pairs.
            do_注册消息();
            RefreshGoodsClass_Command.Execute(null);

            if (navigationData != null)
            {
                // Only an exact type match is accepted; any other navigation data leaves
                // initparameter null.
                if (navigationData.GetType() == typeof(PiaoOutSelectGoodsViewModel.Initparameter))
                {
                    initparameter = (PiaoOutSelectGoodsViewModel.Initparameter)navigationData;
                } 
            }

            //整个页面全部刷新完成后，系统给 ViewModel 发送一个消息
            new System.Threading.Tasks.Task(() =>
            {
                // The two-second wait runs on a separate task, so initialization returns without
                // blocking the UI thread.
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();
        }

        /// <summary>
        /// The scanned code becomes the pinYiMa filter and the first page is reloaded; the current
        /// category code is kept, so the scan searches within the selected category.
        /// </summary>
        public override async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            pinYiMa = code;

            await RefreshGoodsAsync(false);
        }
       
        /// <summary>
        /// Switching category clears the pinYiMa filter and starts again from page 1, behind a
        /// loading dialog.
        /// </summary>
        private async System.Threading.Tasks.Task RefreshGoodsFromClass(String 分类编号)
        {
            Goods = new ObservableCollection<GoodsChoose>();
            this.str分类编号 = 分类编号;
            pinYiMa = "";


            Acr.UserDialogs.IProgressDialog progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");

            // The query runs on a started task that this method does not await, so it returns at
            // once. The using block disposes the loading dialog only when the query inside the
            // lambda finishes.
            System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(async () =>
            {
                using (progress)
                {
                    await RefreshGoodsAsync(false);
                }
                return;
            });
            task.Start();
           
            //需要返回至少1个任务，否则Task会报错
            await System.Threading.Tasks.Task.FromResult(true);
        }

        /// <summary>
        /// 刷新产品
        /// </summary>
        private async System.Threading.Tasks.Task RefreshGoodsAsync(object obj)
        {
            // A true argument means "load the next page and append"; null or false starts a new
            // search, scrolls the list to the top and empties Goods.
            bool bool追加 = false;
            if (obj != null) bool追加 = (bool)obj;
            if (!bool追加)
            {
                this.页码 = 1;
                MessagingCenter.Send(this, "ScrollTop");
                Goods = new ObservableCollection<GoodsChoose>();
            }
            // Only right after the first page is a short result taken as the end: with 页长 20, a
            // first page of 15 rows leaves 页码 at 2, and the append call sees 15 < 20 and stops
            // without a query.
            if (this.页码 == 2)
            {
                if (this.Goods != null)
                {
                    if (this.Goods.Count<global_Set.Instance.页长)
                    {
                        return;
                    } 
                }
            }
            
            int page = this.页码;
            // Every query passes 0 as the barcode custody state and asks only for goods in the
            // listed state.
            int 条码保管状态Int = 0;
            BizResult<IList<GoodsChoose>> bizResult = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa,initparameter.仓库ID, Choose_GoodsState.上架中321123, 条码保管状态Int, this.str分类编号, page, global_Set.Instance.页长);

            if (!String.IsNullOrEmpty(bizResult.ErrorMessage))
            {
                Toast(bizResult.ErrorMessage);
                return;
            }
            if (bizResult.Result_Data != null)
            {

                // An empty page adds nothing and leaves 页码 unchanged, so a later append asks for
                // the same page again.
                if (bizResult.Result_Data.Count < 1)
                {
                    return;
                }
                if (Goods == null) Goods = new ObservableCollection<GoodsChoose>();
                Goods.AddRange(bizResult.Result_Data);
                // Advanced only after rows arrive, so 页码 always names the page still to fetch.
                this.页码++;
            }

            await System.Threading.Tasks.Task.FromResult(true);
        }





        private async System.Threading.Tasks.Task SelectedGoodsAsync(Object obj)
        {
            // Without a navigation parameter there is no customer ID to pass on, so the selection
            // is ignored.
            if (this.initparameter == null) return;
            GoodsChoose goodsChoose = (GoodsChoose)obj;
            // The chosen goods item is turned into an order line; the edit dialog fills in
            // quantity and price and returns it through the "SaveZhangOutToChooseGoods" message
            // rather than to this method.
            QueryZhangOutOrder queryZhangOutOrder = Biz_所有业务.doc_商品.convertOrder(goodsChoose);
            //然后去数量总价窗口
            EditZhangOutOrderViewModel.AddInitParameter addInitParameter = new EditZhangOutOrderViewModel.AddInitParameter();
            addInitParameter.zhangOutOrder= queryZhangOutOrder;
            addInitParameter.顾客ID = initparameter.顾客ID;
            // The final true asks the navigation service for a different dialog mode from the
            // picture dialog, which passes false.
            Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangOutOrderViewModel),addInitParameter, "", true);

        }

        /// <summary>
        /// Removes the subscription before the base class closes the page, so a closed page no
        /// longer receives edit-dialog replies.
        /// </summary>
        public override Boolean OnEvent_关闭页()
        {
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        private void do_注销消息()
        {
            // Must match the sender type, argument type and message name used in do_注册消息, or the
            // handler stays subscribed.
            MessagingCenter.Unsubscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "SaveZhangOutToChooseGoods");
        }

        private void do_注册消息()
        {
            //注册调出单传回来的信息
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, QueryZhangOutOrder>(this, "SaveZhangOutToChooseGoods",async (sender, arg) => {
                
                // A null line from the edit dialog is reported and not added, so the cart never
                // holds null entries.
                if (arg == null)
                { 
                    Toast("传入采购明细错误");
                    return;
                }
                // Creates the cart if it is missing, because a reply may arrive before
                // InitializeAsync has set it.
                if(ZhangOutOrders==null) ZhangOutOrders = new ObservableCollection<QueryZhangOutOrder>();
                ZhangOutOrders.Add(arg);
                合计信息();
                return;
            });
        }
        private void 合计信息()
        {
            // Both totals are set to zero first, so with an empty cart they end at zero and the
            // title goes back to "购物车".
            dec总数量 = 0;
            dec总金额 = 0;
            foreach (QueryZhangOutOrder item in ZhangOutOrders)
            {
                item.订单金额 = item.售价 * item.数量;
                dec总金额 = dec总金额 + item.订单金额;
                dec总数量 = dec总数量 + item.数量;
            }
            goodsCount = ZhangOutOrders.Count;

            str购物车标题 = goodsCount == 0 ? "购物车" : "购物车(" + goodsCount + ")";
            return;
        }






        #endregion
    }
}
