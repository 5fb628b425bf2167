/*
 * A Xamarin.Forms view model for picking goods into a list of Query_ZhangIn rows for a 报损商品 or
 * 报溢商品 document, scoped to the warehouse passed in at navigation. It loads the goods categories
 * into a two-level tree and pages goods by search text, category and warehouse. Selecting a goods
 * looks up its stock records and opens an edit dialog or a stock-record chooser. Those dialogs
 * send the finished row back through MessagingCenter. Each row is added to ZhangIns and the totals
 * are recomputed, and confirming publishes the whole list before closing the page. Subscriptions
 * are registered in InitializeAsync and removed when the page closes.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;
using System.Linq;
using Acr.UserDialogs;

namespace Stock
{
    public class LossOverFlowSelectGoodsViewModel : ViewModelBase
    {
        /// <summary>
        /// Navigation parameter for this page: the warehouse the goods and stock queries use, and
        /// whether goods are picked for 报损商品 or 报溢商品.
        /// </summary>
        public class LossOverFlowparameter
    {
            public int 仓库ID { get; set; }
            public Choose_GoodsState 选择商品类型 { get; set; }
            public LossOverFlowparameter()
            {

                // Defaults to 报溢商品, so a caller that only sets 仓库ID gets the 报溢商品 branches of
                // SelectedGoodsAsync.
                this.选择商品类型 = Choose_GoodsState.报溢商品;
            }

        }
        /// <summary>
        /// Removes the tapped row from the list and refreshes the totals; a parameter that is not a
        /// Query_ZhangIn, or a row getIndex cannot find (negative index), leaves the list
        /// unchanged.
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    Query_ZhangIn chooseZhangIn = obj as Query_ZhangIn;
                    if (chooseZhangIn != null)
                    {
                        // getIndex searches a List copy of ZhangIns, so the index is then applied
                        // to the observable collection itself.
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Business.Query_ZhangIn>(this.ZhangIns), chooseZhangIn);
                        if (index >= 0)
                        {
                            this.ZhangIns.RemoveAt(index);
                            this.合计信息();
                        }

                    }
                });
            }
        }
        private ObservableCollection<Business.Query_ZhangIn> _ZhangIns;
        public ObservableCollection<Business.Query_ZhangIn> ZhangIns
        {
            get
            {
                return _ZhangIns;
            }
            set
            {
                _ZhangIns = value;
                OnPropertyChanged("ZhangIns");
            }
        }
        #region 购物车
        private string _str购物车标题 = "购物车";
        public string str购物车标题
        {
            get { return _str购物车标题; }
            set
            {
                _str购物车标题 = value;
                OnPropertyChanged("str购物车标题");
            }
        }


        #endregion
        #region 商品分类

        /// <summary>
        /// Rebuilds Items_上级分类 as a tree: categories whose code has 3 characters become parents,
        /// and 6-character codes become children of the parent matching their first 3 characters.
        /// </summary>
        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                return new Command<object>(async info =>
                {
                    if (this.Items_上级分类 == null)
                    {
                        this.Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    }
                    // Clearing before the query means an error or empty result leaves the tree
                    // empty rather than stale.
                    this.Items_上级分类.Clear();
                    //获取商品分类
                    BizResult<IList<GoodsTypeQuery>> result = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {

                        this.Toast(result.ErrorMessage);
                        return;
                    }
                    if (result.Result_Data == null || result.Result_Data.Count < 1)
                    {

                        this.Toast("未能搜索到该商品分类。");
                        return;
                    }
                    ObservableCollection<GoodsTypeQuery> list = new ObservableCollection<GoodsTypeQuery>();
                    list.AddRange(result.Result_Data);
                    // The first pass creates all parents before any child is placed, so child
                    // order in the result list does not matter.
                    foreach (GoodsTypeQuery item in list)
                    {
                        if (item.分类编号.Length == 3)
                        {
                            GoodsType上级 上级 = new GoodsType上级();
                            上级.父级分类 = item;
                            上级.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            this.Items_上级分类.Add(上级);
                        }
                    }
                    // Example: "001002" takes prefix "001" and is added under parent "001". A
                    // 6-character code with no matching parent is dropped, and codes of any other
                    // length are ignored.
                    foreach (GoodsTypeQuery item in list)
                    {
                        if (item.分类编号.Length == 6)
                        {
                            foreach (GoodsType上级 it in this.Items_上级分类)
                            {
                                string 上级分类编号 = item.分类编号.Substring(0, 3);
                                if (it.父级分类.分类编号.Equals(上级分类编号))
                                {
                                    it.子级分类.Add(item);
                                }
                            }
                        }
                    }

                    // Subscribers get the finished tree under "RefreshGoodsTypeList"; it is only
                    // sent when the query succeeded with data.
                    MessagingCenter.Send<LossOverFlowSelectGoodsViewModel, ObservableCollection<GoodsType上级>>(this, "RefreshGoodsTypeList", this.Items_上级分类);
                });
            }
        }
        private ObservableCollection<GoodsType上级> _Items_上级分类;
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

        /// <summary>
        /// 点击商品分类刷新商品
        /// </summary>
        public ICommand RefreshGoods_FromClass_Command
        {
            get
            {
                // The command parameter is the category code, which becomes the filter for the
                // goods query.
                return new Command<string>(async info =>
                {
                    await this.RefreshGoodsFromClass(info);
                });
            }
        }

        #endregion
        #region 商品选择
        private ObservableCollection<Business.GoodsChoose> _goods;
        public ObservableCollection<Business.GoodsChoose> Goods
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

        private string _pinYiMa;
        public string pinYiMa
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
        private LossOverFlowparameter _initparameter;
        public LossOverFlowparameter initparameter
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
        private string _str分类编号;
        public string str分类编号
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
        private decimal _dec总数量;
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
        private decimal _dec总金额;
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
        private int _goodsCount;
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

        /// <summary>
        /// Next page number to request. RefreshGoodsAsync resets it to 1 for a new search and
        /// increments it after each page that returned rows.
        /// </summary>
        private int _页码;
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
        /// The order matters: ZhangIns exists before the message handlers are registered, and the
        /// category tree is requested before initparameter is read. Goods queries read
        /// initparameter.仓库ID, so they need a LossOverFlowparameter as navigationData.
        /// </summary>
        public override async void InitializeAsync(object navigationData)
        {

            this.IsShowScan = true;
            // Adds a scan button to the menu bound to the base class's ScanMenu_Command; results
            // arrive in ScanPage_MyOnScanResult.
            this.MenubtnLists.Add(new Menubtn("scan.png", true, this.ScanMenu_Command));
            this.Goods = null;
            this.pinYiMa = "";
            this.initparameter = null;
            this.页码 = 1;
            this.ZhangIns = new ObservableCollection<Business.Query_ZhangIn>();
            do_注册消息();
            this.RefreshGoodsClass_Command.Execute(null);
            if (navigationData != null)
            {
                // Only an exact LossOverFlowparameter is accepted; any other navigation data
                // leaves initparameter null.
                if (navigationData.GetType() == typeof(LossOverFlowparameter))
                {
                    this.initparameter = navigationData as LossOverFlowparameter;
                }
                
                
            }
            #region 初始化搜索
            // A background thread waits 2000 ms and then sends "InitEvent" to its subscribers;
            // InitializeAsync itself returns without waiting for it.
            Task t = new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send<LossOverFlowSelectGoodsViewModel>(this, "InitEvent");
            });
            t.Start();

            #endregion
        }
        #region 购物车方法
        /// <summary>
        /// Recomputes each row's 金额 from 进价 × 数量 and rebuilds the totals. Example: rows (2.5 × 4)
        /// and (1 × 3) give 金额 10 and 3, dec总金额 13, dec总数量 7, goodsCount 2 and title "购物车(2)".
        /// </summary>
        private void 合计信息()
        {

            this.dec总数量 = 0;
            this.dec总金额 = 0;

            foreach (var item in this.ZhangIns)
            {
                item.金额 = item.进价 * item.数量;
                this.dec总金额 += item.金额;
                this.dec总数量 += item.数量;
            }
            this.goodsCount = this.ZhangIns.Count;
            // With an empty list the title falls back to plain "购物车" without a count.
            this.str购物车标题 = this.goodsCount == 0 ? "购物车" : "购物车(" + this.goodsCount.ToString() + ")";
        }
        #endregion

        /// <summary>
        /// Pairs with do_注册消息: both sender types share the key "SaveZhangInToChooseGoods", so each
        /// is unsubscribed separately.
        /// </summary>
        private void do_注销消息()
        {
            MessagingCenter.Unsubscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");
            MessagingCenter.Unsubscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods");

        }

        private void do_注册消息()
        {

            // Rows saved from the EditZhangLossViewModel dialog are appended here. A null row
            // shows a toast and is ignored, and the list is recreated if it was set to null.
            MessagingCenter.Subscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods",
                async (sender, arg) =>
                {
                    if (arg == null)
                    {
                        this.Toast("传入采购明细错误");
                        return;
                    }
                    if (this.ZhangIns == null)
                    {
                        this.ZhangIns = new ObservableCollection<Query_ZhangIn>();

                    }

                    this.ZhangIns.Add(arg);
                    this.合计信息();

                });

            // Same handling for rows from EditZhangSpilloverViewModel; MessagingCenter tells them
            // apart by sender type, not by key.
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods",
                async (sender, arg) =>
                {
                    if (arg == null)
                    {
                        this.Toast("传入采购明细错误");
                        return;
                    }
                    if (this.ZhangIns == null)
                    {
                        this.ZhangIns = new ObservableCollection<Query_ZhangIn>();

                    }

                    this.ZhangIns.Add(arg);
                    this.合计信息();

                });



        }
        /// <summary>
        /// Unsubscribes before the base close logic runs, so a closed page stops receiving rows.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            this.do_注销消息();
            return base.OnEvent_关闭页();
        }
        /// <summary>
        /// A parameter of null or false starts a new search from page 1; true appends the next
        /// page, for example on scroll.
        /// </summary>
        public ICommand RefreshGoods_Command
        {
            get
            {
                return new Command<object>(async info =>
                {

                    await this.RefreshGoodsAsync(info);
                });
            }
        }



        public ICommand SelectedGoods_Command
        {
            get
            {
                return new Command<object>(async info =>
                {
                    await this.SelectedGoodsAsync(info);
                });
            }
        }
        /// <summary>
        /// Recomputes totals from the rows currently in ZhangIns, picking up changes to 进价 or 数量
        /// made on existing rows.
        /// </summary>
        public ICommand ZhangIn_HeJi_Command
        {
            get
            {
                return new Command<object>(info =>
                {
                    this.合计信息();
                });
            }
        }


        #region 确认
        public ICommand Confirm_Command
        {
            get
            {
                return new Command<object>(async info =>
                {
                   
                    // The whole list is published under "SaveZhangLossAndSplillover" before the
                    // window closes, so subscribers receive it while this view model is still
                    // alive.
                    Xamarin.Forms.MessagingCenter.Send<LossOverFlowSelectGoodsViewModel, ObservableCollection<Business.Query_ZhangIn>>(this, "SaveZhangLossAndSplillover", this.ZhangIns);
                    await Service_界面跳转.CloseWindows();
                });
            }
        }


        #endregion
        /// <summary>
        /// A scanned code replaces the search text and reloads from page 1; str分类编号 is not cleared,
        /// so the current category filter still applies.
        /// </summary>
        public override async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            this.pinYiMa = code;
            await this.RefreshGoodsAsync(false);
        }
        private CustomScanPage scanPage;




        #region 方法

        /// <summary>
        /// Starts a fresh category-filtered search: it clears the goods and search text, shows a
        /// loading dialog, and runs page 1 on a separate task. It returns without waiting for that
        /// load.
        /// </summary>
        private async Task RefreshGoodsFromClass(string 分类编号)
        {

            this.Goods = new ObservableCollection<Business.GoodsChoose>();
            this.str分类编号 = 分类编号;
            this.pinYiMa = "";
            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
            // The using disposes the loading dialog once RefreshGoodsAsync finishes inside the
            // task, which closes it whether the query succeeded or failed.
            Task t = new Task(async () =>
            {
                using (progress)
                {
                    await RefreshGoodsAsync(false);
                }

            });
            t.Start();
            await Task.FromResult(true);
        }

        /// <summary>
        /// Loads one page of goods into Goods. Without update it first resets to page 1, asks the
        /// view to scroll to the top and clears the list.
        /// </summary>
        private async Task RefreshGoodsAsync(object obj)
        {

            bool update = false;
            if (obj != null)
            {
                // A non-null parameter must be a bool; anything else throws an
                // InvalidCastException.
                update = (bool)obj;
            }
            //需要刷新
            if (!update)
            {
                this.页码 = 1;
                MessagingCenter.Send<LossOverFlowSelectGoodsViewModel>(this, "ScrollTop");
                this.Goods = new ObservableCollection<Business.GoodsChoose>();
            }
            int pageIndex = this.页码;
            // Stops paging when the first page came back short. Example: with 页长 20 and 15 rows on
            // page 1, 页码 is now 2 and 15 < 20, so no second query is made.
            if (this.页码 == 2 && this.Goods != null && this.Goods.Count < global_Set.Instance.页长)
            {
                return;
            }
            // The query combines search text, the warehouse and pick type from initparameter, the
            // category code, and the page number with page length 页长.
            BizResult<IList<GoodsChoose>> result = Biz_所有业务.doc_商品.Query_开票选择商品(this.pinYiMa, this.initparameter.仓库ID, this.initparameter.选择商品类型 , 0,this.str分类编号,pageIndex, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {

                this.Toast(result.ErrorMessage);
                return;
            }
            if (result.Result_Data != null && result.Result_Data.Count > 0)
            {
                if (this.Goods == null)
                {
                    this.Goods = new ObservableCollection<GoodsChoose>();

                }
                this.Goods.AddRange(result.Result_Data);
                // The page number only advances when rows came back, so an empty page is requested
                // again on the next call.
                this.页码 ++;
            }
            await Task.FromResult(true);
        }
        #endregion





        /// <summary>
        /// Opens the dialog for a selected GoodsChoose based on how many stock records it has in
        /// the warehouse. One record goes straight to the edit dialog, and several go to
        /// ChooseNowLibViewModel. With none, the result depends on the pick type.
        /// </summary>
        private async Task SelectedGoodsAsync(object obj)

        {
            GoodsChoose goodsChoose = (GoodsChoose)obj;
            Query_ZhangIn zhangIn = Biz_所有业务.doc_商品.convertZhangIn(goodsChoose);
         
            IList<NowLib_Query> libs = new List<NowLib_Query>();
            int ckid = this.initparameter.仓库ID;
            // A query error shows a toast and stops before any dialog opens; an empty result keeps
            // libs as the empty list.
            BizResult<IList<NowLib_Query>> result = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(ckid, goodsChoose.商品ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }
            else if (result.Result_Data != null && result.Result_Data.Count > 0)
            {
                libs = result.Result_Data;
            }
            if (this.initparameter.选择商品类型 == Choose_GoodsState.报损商品)
            {
                // For 报损商品 with no stock record, an empty NowLib_Query is used only when the
                // global setting allows negative stock. That makes the count 1, so the edit dialog
                // opens; otherwise a toast is shown.
                if (libs == null || libs.Count == 0)
                {
                    if (global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存)
                    {
                        libs.Add(new NowLib_Query());
                    }
                    else
                    {
                        this.Toast("没有库存信息");
                        return;
                    }
                }
                if (libs.Count == 1)
                {
                   
                    EditZhangLossViewModel.AddZhangLossInitParameter p = new EditZhangLossViewModel.AddZhangLossInitParameter();
                    p.zhangIn = zhangIn;
                    p.nowLib = libs[0];
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangLossViewModel), p);

                }
                // Several records go to the chooser with type 报损, which receives the row and all
                // candidate records.
                if (libs.Count > 1)
                {
                    ChooseNowLibViewModel.InitParameter p = new ChooseNowLibViewModel.InitParameter();
                    p.chooseNowLibs = libs;
                    p.zhangIn = zhangIn;
                    p.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.报损;
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(ChooseNowLibViewModel), p);
                }

            }
            else if (this.initparameter.选择商品类型 == Choose_GoodsState.报溢商品)
            {

                // For 报溢商品 a missing stock record is not an error: the edit dialog opens with a
                // new empty NowLib_Query.
                if (libs== null || libs.Count == 0)
                {
                 
                    EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter p = new EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter();
                    p.zhangIn = zhangIn;
                    p.nowLib = new NowLib_Query();

                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangSpilloverViewModel), p);

                }
                else if (libs.Count == 1)
                {


                    EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter p = new EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter();
                    p.zhangIn = zhangIn;
                    p.nowLib = libs[0];
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangSpilloverViewModel), p);


                }
                // As with 报损商品, several records go to the chooser, here tagged 报溢; any other value
                // of 选择商品类型 opens no dialog.
                if (libs.Count > 1)
                {
                    ChooseNowLibViewModel.InitParameter p = new ChooseNowLibViewModel.InitParameter();
                    p.chooseNowLibs = libs;
                    p.zhangIn = zhangIn;
                    p.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.报溢;
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(ChooseNowLibViewModel), p);

                }


            }
        }
       

    }
}
