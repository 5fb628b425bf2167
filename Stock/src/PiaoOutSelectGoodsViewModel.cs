/*
 * Backs a page where the user browses goods by category, search text or scanned code and collects
 * sale lines into a cart. Goods load in pages through RefreshGoodsAsync, which returns early until
 * InitializeAsync has stored an Initparameter. Picking a goods opens an editor dialog, or a stock
 * chooser when several stock rows match. The edited line comes back through the
 * "SaveZhangOutToChooseGoods" message and is appended to ZhangOuts, and 合计信息 recomputes the
 * totals. Confirm, or Back after the user agrees, sends the cart as "EditZhangOut" and closes the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class PiaoOutSelectGoodsViewModel : ViewModelBase
    {
        private ObservableCollection<GoodsType上级> _Items_上级分类;
        private ObservableCollection<GoodsTypeQuery> _Items_下级分类;
        /// <summary>
        /// Current category filter passed to every goods query; RefreshGoodsFromClass sets it.
        /// </summary>
        private string _str分类编号;
        private ObservableCollection<GoodsChoose> _goods;
        /// <summary>
        /// Cart lines, filled only by the editor messages and emptied per line by
        /// DeleteZhangIn_Command.
        /// </summary>
        private ObservableCollection<ZhangOutQuery> _ZhangOuts;
        private decimal _dec总数量;
        private decimal _dec总金额;
        private int _goodsCount;
        /// <summary>
        /// Search text passed to the goods query; a scan result is written here too.
        /// </summary>
        private string _pinYiMa;
        private Initparameter _initparameter;
        
        #region 绑定命令

        /// <summary>
        /// A null argument means the goods has no picture; otherwise the argument itself is the
        /// navigation data for the picture dialog.
        /// </summary>
        public ICommand QueryPicture_Command => new Command<object>(async (obj) =>
        {
            if (obj == null)
            {
                Toast("该商品暂时没有图片!");
                return;
            }

            //跳转Page
            Service_界面跳转.ShowDialog(TitleView, typeof(PictureViewModel), obj, "");
        });
        /// <summary>
        /// With lines in the cart, the user chooses whether to hand them back; choosing not to add
        /// closes the page without sending, so those lines are discarded.
        /// </summary>
        public ICommand BackButton_Command => new Command<object>(async (obj) =>
        {
            //未提交单据提示提示
            if (ZhangOuts.Count > 0)
            {
                //当前账加载
                if (await ShowConfirmAsync("是否添加购物车内的商品？", "提示", "添加", "不添加"))
                {
                    //传消息
                    MessagingCenter.Send(this, "EditZhangOut", ZhangOuts);
                }
            }

            await Service_界面跳转.CloseWindows();
        });
        /// <summary>
        /// Builds a two-level category tree from one flat query: 3-character codes become parents,
        /// and 6-character codes attach to the parent whose code equals their first three
        /// characters, so "001002" lands under "001". Codes of any other length are ignored, and a
        /// 6-character code with no matching parent is dropped.
        /// </summary>
        public ICommand RefreshGoodsClass_Command => new Command<object>(async (obj) =>
        {
            //Items_上级分类
            if (Items_上级分类 == null)
            {
                Items_上级分类 = new ObservableCollection<GoodsType上级>();
            }
            // Clearing before the query means an error or empty result leaves the tree empty
            // rather than showing the previous one.
            Items_上级分类.Clear();

            var bizResult = Biz_所有业务.doc_商品.Query_商品分类("");
            if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
            {
                Toast(bizResult.ErrorMessage);
                return;
            }
            else
            {
                if (bizResult.Result_Data == null || bizResult.Result_Data.Count < 1)
                {
                    Toast("未能搜索到该商品分类。");
                    return;
                }
                else
                {
                    ObservableCollection<GoodsTypeQuery> sample1 = new ObservableCollection<GoodsTypeQuery>();
                    ToolHepler.AddRange(sample1, bizResult.Result_Data);

                    //根据类型分类归集
                    foreach (GoodsTypeQuery temp in sample1)
                    {
                        if (temp.分类编号.Length == 3)
                        {
                            GoodsType上级 goodsType上级 = new GoodsType上级();
                            goodsType上级.父级分类 = temp;
                            goodsType上级.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            Items_上级分类.Add(goodsType上级);
                        }
                    }

                    // A second pass runs after all parents exist, so the order of children in the
                    // result does not matter.
                    foreach (GoodsTypeQuery temp in sample1)
                    {
                        if (temp.分类编号.Length == 6)
                        {
                            // Every parent is compared, so a child would be added to each parent
                            // sharing the same code.
                            foreach (GoodsType上级 goodsType上级 in Items_上级分类)
                            {
                                string str = temp.分类编号.Substring(0, 3);
                                if (goodsType上级.父级分类.分类编号.Equals(str))
                                {
                                    goodsType上级.子级分类.Add(temp);
                                }
                            }
                        }

                    }

                    // The filled tree is pushed to the view by message as well as through the
                    // bound property.
                    MessagingCenter.Send(this, "RefreshGoodsTypeList", Items_上级分类);
                }
                    
            }
        });
        /// <summary>
        /// The argument is a boxed bool: true appends the next page, while false or null restarts
        /// at page 1.
        /// </summary>
        public ICommand RefreshGoods_Command => new Command<object>(async (info) =>
        {
            await RefreshGoodsAsync(info);
        });
        /// <summary>
        /// Starts a scan; the code comes back through ScanPage_MyOnScanResult.
        /// </summary>
        public ICommand Scan_Command => new Command<object>(async (obj) =>
        {
            OnEvent_执行扫描命令();
        });
        public ICommand SelectedGoods_Command => new Command<object>(async (info) =>
        {
            await SelectedGoodsAsync(info);
        });
        public ICommand RefreshGoods_FromClass_Command => new Command<string>(async (info) =>
        {
            //选分类
            await RefreshGoodsFromClass(info);
        });

        public ICommand ZhangIn_HeJi_Command => new Command<object>((info) =>
        {
            合计信息();
        });
        /// <summary>
        /// Sends the cart and closes without asking, unlike BackButton_Command.
        /// </summary>
        public ICommand Confirm_Command => new Command<object>(async (info) =>
        {
            //传消息
            MessagingCenter.Send(this, "EditZhangOut", ZhangOuts);

            await Service_界面跳转.CloseWindows();

        });
        /// <summary>
        /// The position is found on a list built from ZhangOuts in the same order, so the index is
        /// valid for RemoveAt on ZhangOuts; a negative index leaves the cart and totals unchanged.
        /// </summary>
        public ICommand DeleteZhangIn_Command => new Command<object>(async (obj) =>
        {
            ZhangOutQuery zhangOutQuery = obj as ZhangOutQuery;
            if (zhangOutQuery != null)
            {
                //取消当前账
                int i = Biz_所有业务.libOut_查询.GetIndex(new List<ZhangOutQuery>(ZhangOuts), zhangOutQuery);
                if (i >= 0)
                {
                    ZhangOuts.RemoveAt(i);
                    合计信息();
                }
            }
        });
        #endregion


        #region 客户端属性

        

        /// <summary>
        /// 分类集
        /// </summary>
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get { return _Items_上级分类; }
            set { _Items_上级分类 = value; OnPropertyChanged("Items_上级分类"); }
        }
        /// <summary>
        /// 分类集
        /// </summary>
        public ObservableCollection<GoodsTypeQuery> Items_下级分类
        {
            get { return _Items_下级分类; }
            set { _Items_下级分类 = value; OnPropertyChanged("Items_下级分类"); }
        }
        /// <summary>
        /// 分类ID
        /// </summary>
        public string str分类编号
        {
            get { return _str分类编号; }
            set { _str分类编号 = value; OnPropertyChanged("str分类编号"); }
        }

        public ObservableCollection<GoodsChoose> Goods
        {
            get { return _goods; }
            set { _goods = value; OnPropertyChanged("Goods"); }
        }


        public ObservableCollection<ZhangOutQuery> ZhangOuts
        {
            get { return _ZhangOuts; }
            set
            {
                _ZhangOuts = value; OnPropertyChanged("ZhangOuts");
            }
        }
        public decimal dec总数量
        {
            get { return _dec总数量; }
            set { _dec总数量 = value; OnPropertyChanged("dec总数量"); }
        }
        public decimal dec总金额
        {
            get { return _dec总金额; }
            set { _dec总金额 = value; OnPropertyChanged("dec总金额"); }
        }
        public int goodsCount
        {
            get { return _goodsCount; }
            set { _goodsCount = value; OnPropertyChanged("goodsCount"); }
        }

        public string pinYiMa
        {
            get { return _pinYiMa; }
            set { _pinYiMa = value; OnPropertyChanged("pinYiMa"); }
        }


        public Initparameter initparameter
        {
            get { return _initparameter; }
            set { _initparameter = value; OnPropertyChanged("initparameter"); }
        }

        private string _str购物车标题 = "购物车";
        public string str购物车标题
        {
            get { return _str购物车标题; }
            set { _str购物车标题 = value; OnPropertyChanged("str购物车标题"); }
        }

        /// <summary>
        /// Number of the next page to fetch; it is reset to 1 on a fresh search and advanced after
        /// each non-empty page.
        /// </summary>
        private int _页码;
        public int 页码
        {
            get { return _页码; }
            set { _页码 = value; OnPropertyChanged("页码"); }
        }
        /// <summary>
        /// Adds a scan button to the page menu, bound to Scan_Command.
        /// </summary>
        public PiaoOutSelectGoodsViewModel()
        {
            MenubtnLists.Add(new Menubtn("scan.png", true, Scan_Command));
        }
        #endregion
        #region 方法

        /// <summary>
        /// Resets the search, goods and parameter and starts with an empty cart. Subscriptions are
        /// registered before anything can open an editor that replies. The category command has no
        /// await in its body, so it finishes inside Execute. The page sends "InitEvent" two seconds
        /// later from a background task.
        /// </summary>
        public override async void InitializeAsync(object navigationData)
        {
            IsShowScan = true;

            pinYiMa = null;
            Goods = null;
            initparameter = null;
            ZhangOuts = new ObservableCollection<ZhangOutQuery>();

            //监听
            do_注册消息();

            //刷新商品类
            RefreshGoodsClass_Command.Execute(null);

            // The exact type must match; any other navigation data leaves initparameter null, so
            // goods loading and selection return at once.
            if (navigationData != null && navigationData.GetType() == typeof(PiaoOutSelectGoodsViewModel.Initparameter))
            {
                initparameter = (PiaoOutSelectGoodsViewModel.Initparameter)navigationData;
            }

            //2秒后刷新ListView
            Task task = new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            });
            task.Start();
        }
        /// <summary>
        /// The scanned code replaces the search text, and the list reloads from page 1.
        /// </summary>
        public override async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            pinYiMa = code;
            await RefreshGoodsAsync(false);
        }

        /// <summary>
        /// Loads one page of goods for the current search text, category, warehouse, customer and
        /// selection type, appends it to Goods and advances 页码.
        /// </summary>
        private async Task RefreshGoodsAsync(object obj)
        {
            bool boo_加载全部商品 = false;
            if (obj != null)
            {
                boo_加载全部商品 = (bool)obj;
            }

            if (initparameter == null)
            {
                return;
            }

            if (boo_加载全部商品 == false)
            {
                页码 = 1;
                MessagingCenter.Send(this, "ScrollTop");
                Goods = new ObservableCollection<GoodsChoose>();
            }

            int page = 页码;
            BizResult<IList<GoodsChoose>> bizResult = null;
            // A short first page means nothing more exists: with 页长 20 and 12 goods returned, 页码
            // is 2 and 12 < 20, so load-more returns without querying.
            if (页码 == 2 && Goods != null && Goods.Count < global_Set.Instance.页长)
            {
                return;
            }

            // Each selection type maps to its own Choose_GoodsState; if none matches, bizResult
            // stays null and the "no goods" toast is shown.
            if (initparameter.选择商品类型 == SelectGoodsType.销售出库)
            {
                //查询商品
                bizResult = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, initparameter.仓库ID, Choose_GoodsState.销售, initparameter.顾客ID, this.str分类编号, page, global_Set.Instance.页长);
            }

            if (initparameter.选择商品类型 == SelectGoodsType.销售退货)
            {
                //查询商品
                bizResult = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, initparameter.仓库ID, Choose_GoodsState.销售退货, initparameter.顾客ID, this.str分类编号, page, global_Set.Instance.页长);
            }

            if (initparameter.选择商品类型 == SelectGoodsType.销售订单)
            {
                //查询商品
                bizResult = Biz_所有业务.doc_商品.Query_开票选择商品(pinYiMa, initparameter.仓库ID, Choose_GoodsState.销售订单, initparameter.顾客ID, this.str分类编号, page, global_Set.Instance.页长);
            }

            if (bizResult == null)
            {
                Toast("没有查询到商品");
                return;
            }
            if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
            {
                Toast(bizResult.ErrorMessage);
                return;
            }
            else
            {
                // An empty page returns without advancing 页码, so the next load-more asks for the
                // same page again.
                if (bizResult.Result_Data == null || bizResult.Result_Data.Count == 0)
                {
                    return;
                }
                else
                {
                    if (Goods == null)
                    {
                        Goods = new ObservableCollection<GoodsChoose>();
                    }
                    ToolHepler.AddRange(Goods, bizResult.Result_Data);
                    页码++;
                }
            }
        }
        /// <summary>
        /// Switches to a category and clears the search text, then reloads from page 1 on a new
        /// task behind a loading dialog. The method returns at once; disposing the progress object
        /// when the refresh ends closes the dialog.
        /// </summary>
        private async Task RefreshGoodsFromClass(string 分类编号)
        {
            Goods = new ObservableCollection<GoodsChoose>();
            this.str分类编号 = 分类编号;
            this.pinYiMa = "";
            IProgressDialog progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···", null, null, true);

            Task task_刷新方法 = new Task(async () =>
            {
                using (progress) { await RefreshGoodsAsync(false); }//避免第二次加载需在结果里判断
            });
            task_刷新方法.Start();
            await Task.FromResult(true);
        }
        /// <summary>
        /// Turns the chosen goods into a line via convert, then decides which stock row it uses
        /// before opening an editor. One row opens the matching editor directly, several open
        /// ChooseNowLibViewModel, and zero rows reach neither branch. For the 销售订单 type neither
        /// block runs, so selecting does nothing.
        /// </summary>
        private async Task SelectedGoodsAsync(object obj)
        {
            //判断必要条件
            if (initparameter == null)
            {
                return;
            }

            GoodsChoose item = (GoodsChoose)obj;
            var zhang = Biz_所有业务.doc_商品.convert(item);

            if (initparameter.选择商品类型 == SelectGoodsType.销售出库)
            {
                IList<NowLib_Query> nowLibs = new List<NowLib_Query>();
                // When 不计算库存 is 0, the stock rows with a quantity in the chosen warehouse are
                // fetched; any other value uses a single blank row.
                if (item.不计算库存 == 0)//有库存
                {
                    //根据商品ID 查询库存数据
                    var bizResult = Biz_所有业务.nowLib_查询.Choose_库存_有库存数量(initparameter.仓库ID, item.商品ID);
                    if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
                    {
                        Toast(bizResult.ErrorMessage);
                        return;
                    }

                    if (bizResult.Result_Data != null && bizResult.Result_Data.Count > 0)
                    {
                        nowLibs = bizResult.Result_Data;
                    }
                    // nowLibs is still the empty list here when the query found nothing, so the
                    // blank row can be added to it.
                    if (nowLibs == null || nowLibs.Count == 0)
                    {
                        // A blank row is used only when the global setting allows negative stock;
                        // otherwise the selection stops with a toast.
                        if (global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存)
                        {
                            NowLib_Query nowLib_Query = new NowLib_Query();
                            nowLibs.Add(nowLib_Query);
                        }
                        else
                        {
                            Toast("没有库存信息");
                            return;
                        }
                    }
                }
                else//不计算库存
                {
                    NowLib_Query nowLib_Query = new NowLib_Query();
                    nowLibs.Add(nowLib_Query);
                }

                if (nowLibs.Count == 1)
                {
                    var parameter = new EditZhangOutViewModel.AddInitParameter();
                    parameter.zhang = zhang;
                    parameter.nowLib = nowLibs[0];
                    parameter.顾客ID = initparameter.顾客ID;
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutViewModel), parameter, "", true);
                }
                if (nowLibs.Count > 1)
                {
                    var parameter_库存 = new ChooseNowLibViewModel.InitParameter();
                    parameter_库存.chooseNowLibs = nowLibs;
                    parameter_库存.zhang = zhang;
                    parameter_库存.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.销售出库;
                    parameter_库存.顾客ID = initparameter.顾客ID;
                    Service_界面跳转.ShowDialog(TitleView, typeof(ChooseNowLibViewModel), parameter_库存, "", false);
                }
            }

            if (initparameter.选择商品类型 == SelectGoodsType.销售退货)
            {
                IList<NowLib_Query> nowLibs = new List<NowLib_Query>();
                if (item.不计算库存 == 0)//有库存
                {
                    //全部库存
                    int libltemp_id_全部库存 = global_Set.Instance.seriviceGlobalSet.is连锁模式 ? global_Set.Instance.ChainModeLibID : 0;
                    
                    //有库存记录
                    BizResult<IList<NowLib_Query>> bizResult;
                        bizResult = Biz_所有业务.nowLib_查询.Choose_库存_有库存记录(libltemp_id_全部库存, item.商品ID);

                    if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
                    {
                        Toast(bizResult.ErrorMessage);
                        return;
                    }

                    // Result_Data may be null; the check below covers it, and returns have no
                    // negative-stock fallback.
                    nowLibs = bizResult.Result_Data;

                    //无库存时
                    if (nowLibs == null || nowLibs.Count == 0)
                    {
                        Toast("没有库存信息");
                        return;
                    }
                }
                else
                {
                    NowLib_Query nowLib_Query = new NowLib_Query();
                    nowLibs.Add(nowLib_Query);
                }

                if (nowLibs.Count == 1)
                {
                    var parameter = new EditZhangOutTuiHuoViewModel.AddInitParameter();
                    parameter.zhang = zhang;
                    parameter.nowLib = nowLibs[0];
                    parameter.顾客ID = initparameter.顾客ID;
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutTuiHuoViewModel), parameter, "", false);
                }
                if (nowLibs.Count > 1)
                {
                    var parameter_库存 = new ChooseNowLibViewModel.InitParameter();
                    parameter_库存.chooseNowLibs = nowLibs;
                    parameter_库存.zhang = zhang;
                    parameter_库存.chooseNowLibType = ChooseNowLibViewModel.ChooseNowLibType.销售退货;
                    parameter_库存.顾客ID = initparameter.顾客ID;

                    Service_界面跳转.ShowDialog(TitleView, typeof(ChooseNowLibViewModel), parameter_库存, "", false);
                }
            }
        }
        /// <summary>
        /// Unsubscribing before the base close stops this model from receiving lines saved after
        /// the page has gone.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息();

            return base.OnEvent_关闭页();
        }
        #endregion
        #region 消息监听
        /// <summary>
        /// 注销消息监听
        /// </summary>
        private void do_注销消息()
        {
            // Each subscription is keyed by sender type, so both editor types must be unsubscribed
            // separately.
            MessagingCenter.Unsubscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods");
            MessagingCenter.Unsubscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods");
        }

        /// <summary>
        /// 注册监听消息
        /// </summary>
        private void do_注册消息()
        {
            // A line from the returns editor switches the selection type to 销售退货 before the totals
            // run. The switch affects every line already in the cart and later goods queries too.
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入采购明细错误");
                    return;
                }

                if (ZhangOuts == null)
                {
                    ZhangOuts = new ObservableCollection<ZhangOutQuery>();
                }

                ZhangOuts.Add(arg);
                initparameter.选择商品类型 = SelectGoodsType.销售退货;

                合计信息();

            });

            // The outbound editor's reply mirrors the returns handler but switches the type to
            // 销售出库, which turns all cart quantities positive on recompute.
            MessagingCenter.Subscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "SaveZhangOutToChooseGoods", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入采购明细错误");
                    return;
                }

                if (ZhangOuts == null)
                {
                    ZhangOuts = new ObservableCollection<ZhangOutQuery>();
                }

                ZhangOuts.Add(arg);
                initparameter.选择商品类型 = SelectGoodsType.销售出库;

                合计信息();

            });
        }

        /// <summary>
        /// Recomputes cart totals, first forcing every line's 数量 to the sign of the current type.
        /// For 销售退货 quantities become negative, for 销售出库 positive, and for 销售订单 they keep their
        /// sign. Each line's 销售金额 is then 卖价 × 数量 and is summed, so a returns line of 3 at 2.5
        /// becomes -3 and -7.5. The line objects themselves are changed, and two lines give the
        /// title "购物车(2)".
        /// </summary>
        private void 合计信息()
        {
            dec总数量 = decimal.Zero;
            dec总金额 = decimal.Zero;
            foreach (ZhangOutQuery sample in ZhangOuts)
            {
                if (initparameter.选择商品类型 == SelectGoodsType.销售退货 && sample.数量>0)
                {
                    sample.数量 = sample.数量 * -1;
                }
                if (initparameter.选择商品类型 == SelectGoodsType.销售出库 && sample.数量 < 0)
                {
                    sample.数量 = sample.数量 * -1;
                }

                sample.销售金额 = sample.卖价 * sample.数量;
                dec总金额 += sample.销售金额;
                dec总数量 += sample.数量;
            }
            goodsCount = ZhangOuts.Count;
            str购物车标题 = goodsCount == 0 ? "购物车" : "购物车(" + goodsCount.ToString() + ")";
        }
        #endregion
        #region 方法


        #region 自定义类
        /// <summary>
        /// Navigation data that InitializeAsync expects: customer, warehouse and selection type.
        /// The type decides which goods query and which editor are used.
        /// </summary>
        public class Initparameter
        {
            /// <summary>
            /// 顾客ID
            /// </summary>
            public int 顾客ID { get; set; }
            /// <summary>
            /// 仓库ID
            /// </summary>
            public int 仓库ID { get; set; }
            /// <summary>
            /// 选择商品类型
            /// </summary>
            public SelectGoodsType 选择商品类型 { get; set; }

            public Initparameter()
            {
                // Without an explicit type the page behaves as 销售出库.
                选择商品类型 = PiaoOutSelectGoodsViewModel.SelectGoodsType.销售出库;
            }
        }

        #endregion


        #endregion
        /// <summary>
        /// Goods queries accept all three values, but selecting goods and the totals' sign rule act
        /// only on 销售出库 and 销售退货.
        /// </summary>
        public enum SelectGoodsType
        {
            /// <summary>
            /// 销售出库
            /// </summary>
            销售出库 = 0,
            /// <summary>
            /// 销售退货
            /// </summary>
            销售退货 = 1,
            /// <summary>
            /// 销售订单
            /// </summary>
            销售订单 = 2
        }
    }


}
