/*
 * Drives the goods management list screen: it loads goods page by page through the business layer,
 * filtered by keyword, status label, brand and category. It also exposes commands for adding,
 * editing, scanning, choosing a category, picking the visible columns and showing pictures. State
 * lives in bindable properties: RefreshGoods_Command reads the current filters and page number,
 * appends the results and advances the page, while a reset call first clears the list and the
 * page. InitializeAsync must run first, since it registers the messages, fills the status and
 * brand lists, restores the saved column choice and starts the first load. Messages from the
 * category picker, the edit screen and the column dialog then change filters or trigger reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Business;
using Frame;
using Acr.UserDialogs;
namespace Stock
{
    
    /// <summary>
    /// List view model whose row height follows the number of chosen columns; see
    /// SetListViewRowHeight.
    /// </summary>
    public class GoodsManagerViewModel : ListViewModelBase
    {
        /// <summary>
        /// Latest scan page created by ScanGoods_Command; its result handler writes the keyword and
        /// reloads.
        /// </summary>
        Frame.CustomScanPage scanPage;

        #region 属性变化通知
        //主数据源
        private System.Collections.ObjectModel.ObservableCollection<GoodsQuery> _goodsQueries;
        //加载全部
        private bool _IsLoadAll;

        //商品状态集合
        private System.Collections.ObjectModel.ObservableCollection<string> _商品状态List;
        //当前商品状态
        private string _商品状态List_Now;

        //品牌集合
        private System.Collections.ObjectModel.ObservableCollection<SmallItems> _品牌List;
        //当前品牌
        private SmallItems _品牌List_Now;

        //商品分类
        private GoodsType _商品分类_Now;
        //关键字
        private string _关键字;
        // 页号
        private int _页号;
        // 商品状态
        private GoodsState _商品状态;
        #endregion

        #region 属性绑定
        /// <summary>
        /// 图片放大
        /// </summary>
        public System.Windows.Input.ICommand QueryPicture_Command
        {
            get
            {
                // Each get builds a new command. A null argument means the row has no picture;
                // otherwise the row object is handed to PictureViewModel, which accepts GoodsQuery
                // or GoodsChoose.
                return new Xamarin.Forms.Command(async obj =>
                {
                    if (obj == null)
                    {
                        Toast("该商品暂时没有图片!");
                        return;
                    }
                    Frame.Service_界面跳转.ShowDialog(TitleView, typeof(PictureViewModel), obj, "");
                });
            }
        }


        /// <summary>
        /// 刷新分页数据
        /// </summary>
        public System.Windows.Input.ICommand RefreshGoods_Command
        {
            get
            {
                // The bool argument is true to append the next page, and false to start over at
                // page 1 with an empty list.
                return new Command<bool>(async (is追加数据) =>
                {
                    if (is追加数据 == false)
                    {
                        this.页号 = 1;
                        GoodsQueries = new System.Collections.ObjectModel.ObservableCollection<Business.GoodsQuery>();
                    }

                    // The page to request is captured before any change; after a successful
                    // non-empty page the number is incremented, so it keeps pointing at the next
                    // page to fetch.
                    int row行号 = _页号;
                    // Maps the displayed status label to the enum; a label outside these five
                    // leaves 商品状态 at its previous value.
                    if (商品状态List_Now == "全部商品") this.商品状态 = Business.GoodsState.All;
                    if (商品状态List_Now == "停用商品") this.商品状态 = Business.GoodsState.Disable;
                    if (商品状态List_Now == "特价商品") this.商品状态 = Business.GoodsState.Promotion;
                    if (商品状态List_Now == "非特价商品") this.商品状态 = Business.GoodsState.NoPromotion;
                    if (商品状态List_Now == "非停用商品") this.商品状态 = Business.GoodsState.NoDisable;
                    // Empty placeholder objects let the query read 名称 and 分类编号 even when no brand
                    // or category has been chosen.
                    if (品牌List_Now == null) 品牌List_Now = new SmallItems();
                    if (商品分类_Now == null) 商品分类_Now = new GoodsType();
                    // Stops when the first page already came back short. Example: with a page
                    // length of 20, page 1 returned 15 rows, 页号 is now 2 and 15 < 20, so no second
                    // query is made.
                    if (页号 == 2 && GoodsQueries != null && GoodsQueries.Count < global_Set.Instance.页长) return;
                    BizResult<IList<GoodsQuery>> result = Biz_所有业务.doc_商品.Query_商品资料(关键字, 商品状态, row行号, global_Set.Instance.页长, 品牌List_Now.名称, 商品分类_Now.分类编号);


                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }


                    if (GoodsQueries == null) GoodsQueries = new System.Collections.ObjectModel.ObservableCollection<Business.GoodsQuery>();

                    // A non-empty page is appended, advances the page number and clears IsLoadAll;
                    // an empty or null page sets IsLoadAll and leaves the page number unchanged.
                    if (result.Result_Data != null && result.Result_Data.Count != 0)
                    {
                        GoodsQueries.AddRange(result.Result_Data);
                        页号++;
                        IsLoadAll = false;
                    }
                    else
                    {
                        IsLoadAll = true;
                    }
                });
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        public System.Windows.Input.ICommand EditGoods_Command
        {
            get
            {
                // The tapped row is only a summary; the full goods record with its category is
                // loaded by 商品ID and passed to the edit window.
                return new Command(async obj =>
                {
                    if (obj == null) return;
                    GoodsQuery qdata = obj as GoodsQuery;

                    BizResult<GoodsAndGoodsType> result = Biz_所有业务.doc_商品.Query_商品资料(qdata.商品ID);


                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }


                    if (result != null && result.Result_Data != null)
                    {
                        await Frame.Service_界面跳转.ShowWindows(typeof(EditGoodsViewModel), result.Result_Data, false, "商品编辑");
                    }
                });
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public System.Windows.Input.ICommand SearchGoods_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    MessagingCenter.Send(this, "search");
                });
            }
        }

        /// <summary>
        /// 弹出新增框
        /// </summary>
        public System.Windows.Input.ICommand AddGoods_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // Passing null opens the same edit window without data, for a new goods
                    // record.
                    await Frame.Service_界面跳转.ShowWindows(typeof(EditGoodsViewModel), null, false, "商品编辑");
                });
            }
        }

        /// <summary>
        ///  商品分类
        /// </summary>
        public System.Windows.Input.ICommand SelectGoodsClass_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // The picker answers with the "SelectGoodsClassInManage" message handled in
                    // do_注册消息, which only sets the category filter; no reload happens there.
                    Frame.Service_界面跳转.ShowDialog(TitleView, typeof(SelectGoodsClassViewModel), ("SelectGoodsClassInManage"), "选择商品分类");
                });
            }
        }

        /// <summary>
        /// 扫一扫
        /// </summary>
        public System.Windows.Input.ICommand ScanGoods_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // When no device service is registered, the permission check is skipped and
                    // the scanner opens anyway.
                    Frame.IDevice device = Frame.ToolHepler.Get_接口对应的实例<Frame.IDevice>();
                    if (device != null && !device.GrantedCamera())
                    {
                        Frame.Service_对话框.Toast("缺少摄像头权限，请打开权限");
                        return;
                    }
                    scanPage = new CustomScanPage();
                    // A new page and a new handler subscription are made on each scan; the handler
                    // puts the code into the keyword and reloads from page 1.
                    scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
                    await Frame.Service_界面跳转.ShowWindows(scanPage);
                });
            }
        }

        /// <summary>
        /// 打开界面
        /// </summary>
        public System.Windows.Input.ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Command(async info =>
                {
                    // Rereads the saved column choice keyed by this type's name, falling back to
                    // every column; the dialog reports back through the "SelectDgvColumn" message.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), GoodsManagerViewModel.AllColumnNames);
                    await Frame.Service_界面跳转.ShowdgvDialog(TitleView, new Frame.SelectedColumn(GoodsManagerViewModel.AllColumnNames, SelectedColumnNames, this.GetType()));
                });
            }
        }

        /// <summary>
        /// 查询图片
        /// </summary>
        public System.Windows.Input.ICommand QueryImage_Command
        {
            get
            {
                return new Command(async info =>
                {
                    // The argument is cast directly, so it must be a GoodsQuery.
                    GoodsQuery goodsQuery = (GoodsQuery)info;
                    BizResult<string> result = Biz_所有业务.doc_商品.Query_商品图片(goodsQuery.商品ID, true);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // The row's image is set only when the business call returns a non-empty
                    // string; the image itself is read from the cached file path built from the
                    // row's ID, picture ID and length.
                    if (result.Result_Data == null || result.Result_Data.Equals("")) return;
                    

                    // Every row with the same 商品ID gets the image, not just the first.
                    for (int i = 0; i < GoodsQueries.Count; i++)
                    {
                        if (((GoodsQuery)info).商品ID == GoodsQueries[i].商品ID)
                        {
                            GoodsQueries[i].图片 = ImageSource.FromFile(Biz_缓存资料.Get_商品图片保存路径(goodsQuery.商品ID, goodsQuery.图片ID, goodsQuery.图片长度, true));
                        }
                    }

                   
                });
            }
        }
        #endregion
        #region
        /// <summary>
        /// 数据源
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Business.GoodsQuery> GoodsQueries
        {
            // Replacing the collection notifies the view; items added later are reported by the
            // ObservableCollection itself.
            set
            {
                _goodsQueries = value;
                OnPropertyChanged("GoodsQueries");
            }
            get { return _goodsQueries; }
        }

        /// <summary>
        /// 是否加载所有
        /// </summary>
        public bool IsLoadAll
        {
            set
            {
                _IsLoadAll = value;
                OnPropertyChanged("IsLoadAll");
            }
            get { return _IsLoadAll; }
        }

        /// <summary>
        /// 商品状态集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> 商品状态List
        {
            set
            {
                _商品状态List = value;
                OnPropertyChanged("商品状态List");
            }
            get { return _商品状态List; }
        }

        /// <summary>
        /// 当前商品状态
        /// </summary>
        public string 商品状态List_Now
        {
            set
            {
                _商品状态List_Now = value;
                OnPropertyChanged("商品状态List_Now");
            }
            get { return _商品状态List_Now; }
        }

        /// <summary>
        /// 品牌集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Business.SmallItems> 品牌List
        {
            set
            {
                _品牌List = value;
                OnPropertyChanged("品牌List");
            }
            get { return _品牌List; }
        }

        /// <summary>
        /// 当前品牌
        /// </summary>
        public Business.SmallItems 品牌List_Now
        {
            set
            {
                _品牌List_Now = value;
                OnPropertyChanged("品牌List_Now");
            }
            get { return _品牌List_Now; }
        }

        /// <summary>
        /// 商品分类
        /// </summary>
        public Business.GoodsType 商品分类_Now
        {
            set
            {
                _商品分类_Now = value;
                OnPropertyChanged("商品分类_Now");
            }
            get { return _商品分类_Now; }
        }


        /// <summary>
        /// 关键字
        /// </summary>
        public string 关键字
        {
            set
            {
                _关键字 = value;
                OnPropertyChanged("关键字");
            }
            get { return _关键字; }
        }


        /// <summary>
        /// 页号
        /// </summary>
        public int 页号
        {
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
            get { return _页号; }
        }

        /// <summary>
        /// 商品状态
        /// </summary>
        public Business.GoodsState 商品状态
        {
            set
            {
                _商品状态 = value;
                OnPropertyChanged("商品状态");
            }
            get { return _商品状态; }
        }

        /// <summary>
        /// Static, so the column lists are shared by every instance of this view model and outlive
        /// any single screen.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        public static string SelectedColumnNames { get; set; } = "";
        #endregion

        /// <summary>
        /// Row height grows with the number of non-blank selected column names: count × 28 + 40,
        /// with a floor of 152. The default four columns give 4 × 28 + 40 = 152; three give 124,
        /// which is raised to 152; ten give 320.
        /// </summary>
        public override void SetListViewRowHeight()
        {
            List<string> list = new List<string>();
            string[] s =BaseSelectedColumnNames.Split(',');
            foreach (var item in s)
            {
                if(item.Trim()!="")
                    list.Add(item);
            }
            //计算高度
            rowHeight= Math.Ceiling(list.Count /1.0) * 28 + 40;
            if (rowHeight < 152) rowHeight = 152;
        }

        #region 构造方法


        

        /// <summary>
        /// 构造方法
        /// </summary>
        public GoodsManagerViewModel()
        {
           
            // Two menu buttons: add goods, and choose columns.
            MenubtnLists.Add(new Menubtn("jiahao.png", true, AddGoods_Command));

            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));
        }
        #endregion
        /// <summary>
        /// 界面加载事件
        /// </summary>
        /// <param name="obj"></param>
        public override void InitializeAsync(object obj)
        {
           
            //注册消息
            do_注册消息();

            // Full list of the columns the user can show.
            AllColumnNames = "分类,单位,售价,商品折扣,特价,商家编码,积分金额,是否特价商品,是否计算库存,预警下限,库存数量,最低限价,普通限价,默认进价,品牌,拼音码,条码,是否已停用,是否启用序列号,备注,分类编号";
            // On the very first open, the default selection of four columns is stored under this
            // type's name; the flag set below keeps later opens from overwriting the user's
            // choice.
            if (!global_Set.Instance.NoFirstOpenGoods)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "单位,品牌,售价,库存数量");
            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), GoodsManagerViewModel.AllColumnNames);
            // Copies the names into the base class properties that SetListViewRowHeight reads,
            // then copies them back.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenGoods = true;

           
            IsShowCreate = true;//允许创建

            // The entries are the labels RefreshGoods_Command maps to GoodsState.
            商品状态List = new System.Collections.ObjectModel.ObservableCollection<string>()
            {
              "全部商品",
              "停用商品",
              "非停用商品",
              "特价商品",
              "非特价商品"
            };
            //商品状态默认值
            商品状态List_Now =  商品状态List[2];

            //品牌初始化

            品牌List = new System.Collections.ObjectModel.ObservableCollection<SmallItems>();
            // The first entry, "所有品牌" with an empty second value, is the default brand filter.
            品牌List.Add(new SmallItems("所有品牌", ""));
            BizResult<IList<SmallItems>> result = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.Pinpai, "");
            // If loading brands fails, the method returns here, so the goods list, page number and
            // first load below are not set up.
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            if (result.Result_Data != null && result.Result_Data.Count > 0)
            {
                //品牌资料默认添加一条（所有品牌）id=""
                品牌List.AddRange(result.Result_Data);
            }
            品牌List_Now = 品牌List[0];

          
            IsShowMenu = true;//允许菜单
            GoodsQueries = new System.Collections.ObjectModel.ObservableCollection<GoodsQuery>();
            // Set through the field, so no change notification is raised for the starting page.
            _页号 = 1;

            // A string passed on navigation becomes the initial search keyword.
            if (obj != null)
            {
                关键字 = (obj as string);
            }

            IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");
            // The first load runs on a worker task. The refresh lambda has no awaits, so the
            // loading dialog is disposed once the query and append finish. Passing true keeps page
            // 1 and the empty list just set.
            var task = new System.Threading.Tasks.Task(async () =>
            {
                using (progress)
                {
                    RefreshGoods_Command.Execute(true);
                }
            });
            task.Start();
            // After a fixed two-second wait, tells the list view through "InitEvent" that loading
            // is done, independent of how far the first load has got.
            var task2 = new System.Threading.Tasks.Task(() =>
            {
                //通知ListView加载完成
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            });
            task2.Start();


        }
        /// <summary>
        /// 注册消息
        /// </summary>
        public void do_注册消息()
        {
            // Registrations tie this instance to messages from other screens; each one is keyed by
            // sender type and message name.
            MessagingCenter.Subscribe<SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInManage", async (sender, arg) =>
            {
                // Copies the picked category into a new GoodsType; the next refresh filters by its
                // 分类编号.
                商品分类_Now = new Business.GoodsType();
                商品分类_Now.上级ID = arg.上级ID;
                商品分类_Now.分类ID = arg.分类ID;
                商品分类_Now.分类编号 = arg.分类编号;
                商品分类_Now.名称 = arg.名称;
                商品分类_Now.序号 = arg.序号;                             
            });


            MessagingCenter.Subscribe<EditGoodsViewModel>(this, "RefreshGoods", async (sender) =>
            {
                // When the edit screen sends "RefreshGoods", the list reloads from page 1.
                RefreshGoods_Command.Execute(false);
            });


            MessagingCenter.Subscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // The column dialog is shared, so choices made for other window types are ignored.
                if (sender.parentWindowType != this.GetType()) return;
                // Order: apply the new selection, recompute the row height, save it under this
                // type's name, scroll the list to the top, then reload from page 1.
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                //保存选中的列名
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);

                MessagingCenter.Send(this, "ScrollTop");
                RefreshGoods_Command.Execute(false);
            });

        }

        public override void OnEvent_执行新增命令()
        {
            // Base handling runs first, then the add window opens.
            base.OnEvent_执行新增命令();
            AddGoods_Command.Execute(null);
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The menu has a single action, which opens the column dialog.
            Service_对话框.ActionSheet(this.GetType(), "", new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
            {
                OpenDialog_SetDgv_Command.Execute(GoodsManagerViewModel.SelectedColumnNames);
            }));
        }

        /// <summary>
        /// The scanned code replaces the keyword, and the list reloads from page 1 with the other
        /// filters kept.
        /// </summary>
        private async void ScanPage_MyOnScanResult(string code)
        {
            关键字 = code;
            RefreshGoods_Command.Execute(false);
        }
    }
}
