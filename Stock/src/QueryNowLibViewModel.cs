/*
 * Drives a paged current-stock summary list whose rows come from Query_库存汇总, filtered by
 * warehouse, search text, a comparison operator with a quantity, and a goods category.
 * InitializeAsync must run first: it builds the column lists, with permission-based trimming, and
 * the operator and warehouse pickers, then loads page one on a background task and subscribes to
 * category and column-selection messages. RefreshNowLib_Command either restarts at page 1 or
 * appends the next page, tracking 页号 and IsLoadAll. Scan results and column changes restart the
 * list from page 1. A chosen category only replaces the filter and takes effect on the next
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class QueryNowLibViewModel : ListViewModelBase
    {
        /// <summary>
        /// Comma-separated column names; static, so every instance of this view model shares the
        /// same value.
        /// </summary>
        public  static string SelectedColumnNames { get;set; }=""; 
        public static string AllColumnNames { get; set; }="";
        /// <summary>
        /// Set true when the last request returned no rows, meaning nothing more can be appended.
        /// </summary>
        private bool _IsLoadAll;
        private GoodsType _商品分类_Now;
        private string _运算符_Now;
        private decimal _库存数量;
        /// <summary>
        /// Next page to request: starts at 1 and advances only after a non-empty page is appended.
        /// </summary>
        private int _页号;
        private ObservableCollection<string> _运算符s;
        private ObservableCollection<NowLib_Query_HuiZong> _nowLibs;
        private Lib _lib_Now;
        private ObservableCollection<Lib> _libs;
        private string _查询条件;
        private bool _IsEnabled仓库;
        /// <summary>
        /// Each scan command creates a new page here and hooks its result handler.
        /// </summary>
        private CustomScanPage scanPage;


        public ICommand SearchGoods_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    // Only broadcasts NowLibSearch; this command runs no query itself.
                    MessagingCenter.Send(this, "NowLibSearch");
                });
            }
        }

        public ICommand SelectGoodsClass_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    // The chosen category comes back through the SelectGoodsClassInNowLib message
                    // subscribed in InitializeAsync.
                    Service_界面跳转.ShowDialog(TitleView, typeof(SelectGoodsClassViewModel), "SelectGoodsClassInNowLib", "选择商品分类", false);
                });
            }
        }

        public ICommand ScanGoods_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
                    // When no device instance is found, the permission check is skipped and the
                    // scanner still opens.
                    if ( device!=null&& !device.GrantedCamera())
                    {
                        Service_对话框.Toast("缺少摄像头权限，请打开权限");
                        return;
                    }
                    scanPage = new CustomScanPage();
                    // A scanned code becomes the search text and reloads from page 1.
                    scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
                    await Frame.Service_界面跳转.ShowWindows(scanPage);
                });
            }
        }
        public  ICommand RefreshNowLib_Command
        {
            get
            {
                // Argument true appends the next page; false resets to page 1 with an empty list
                // first.
                return new Xamarin.Forms.Command<bool>(  async (is追加数据) =>
                {
                    if (is追加数据==false)
                    {
                        this.页号 = 1;
                        this.Nowlibs = new ObservableCollection<NowLib_Query_HuiZong>();
                    }

                    // A first page shorter than 页长 means nothing more exists; e.g. 页长 20 with 15
                    // rows returns here without a request and without touching IsLoadAll. Later
                    // pages rely on an empty result instead.
                    if (this.页号 == 2)
                    {
                        if (this.Nowlibs != null)
                        {
                            if (this.Nowlibs.Count < global_Set.Instance.页长)
                            {
                                return;
                            }
                        }
                    }
                    // An empty category keeps the 分类编号 read below from dereferencing null.
                    if (this.商品分类_Now == null)
                    {
                        this.商品分类_Now = new GoodsType();
                    }

                    // Lib_Now must already be set, which InitializeAsync does; the call runs
                    // synchronously inside the lambda.
                    var result =  Biz_所有业务.nowLib_查询.Query_库存汇总(this.Lib_Now.仓库ID, this.查询条件, this.运算符_Now, this.库存数量, this.页号, global_Set.Instance.页长, this.商品分类_Now.分类编号);
                    // On error, 页号 and IsLoadAll stay as they were, so the same page is requested
                    // next time.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    // A null or empty result marks the list fully loaded; otherwise rows are
                    // appended and the page advances.
                    if (result.Result_Data != null && result.Result_Data.Count != 0)
                    {
                        ToolHepler.AddRange(this.Nowlibs, result.Result_Data);
                        this.页号++;
                       
                        this.IsLoadAll = false;
                    }
                    else
                    {
                        this.IsLoadAll = true;
                       

                    }
                });
            }
        }



        public bool IsLoadAll
        {
            get { return _IsLoadAll; }
            set
            {
                _IsLoadAll = value;
                OnPropertyChanged("IsLoadAll");
            }
        }

      
      

        public GoodsType 商品分类_Now
        {
            get { return _商品分类_Now; }
            set
            {
                _商品分类_Now = value;
                OnPropertyChanged("商品分类_Now");
            }
        }

        public string 运算符_Now
        {
            get { return _运算符_Now; }
            set
            {
                _运算符_Now = value;
                OnPropertyChanged("运算符_Now");
             }
        }

        public decimal 库存数量
        {
            get { return _库存数量; }
            set
            {
                _库存数量 = value;
                OnPropertyChanged("库存数量");
            }
        }

        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }

        public ObservableCollection<string> 运算符s
        {
            get { return _运算符s; }
            set
            {
                _运算符s = value;
                OnPropertyChanged("运算符s");
            }
        }

        public ObservableCollection<NowLib_Query_HuiZong> Nowlibs
        {
            get { return _nowLibs; }
            set
            {
                _nowLibs = value;
                OnPropertyChanged("Nowlibs");
            }
        }

        public Lib Lib_Now
        {
            get { return _lib_Now; }
            set
            {
                _lib_Now = value;
                OnPropertyChanged("Lib_Now");
            }
        }

        public ObservableCollection<Lib> Libs
        {
            get { return _libs; }
            set
            {
                _libs = value;
                OnPropertyChanged("Libs");
            }
        }

        public string 查询条件
        {
            get { return _查询条件; }
            set
            {
                _查询条件 = value;
                OnPropertyChanged("查询条件");
            }
        }

        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set
            {
                _IsEnabled仓库 = value;
                OnPropertyChanged("IsEnabled仓库");
            }
        }

        public  override  void InitializeAsync(object obj)
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, Menu_Command));
            // Full set of optional columns, before any permission trimming.
            AllColumnNames = "单位,品牌,条码,数量,零售价,金额,零售额,拼音码,商家编码,商品备注";
            // On first open, a default selection is stored under the type name; the flag is set to
            // true further down.
            if (!global_Set.Instance.NoFirstOpenQueryNowLib)
            {
               
                //首次打开当前库存，只打开【品牌】【库存数量】【零售金额】
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "品牌,数量,零售金额");

            }
            // Falls back to all columns when no selection has been saved.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            IsEnabled仓库 = true;
            // The base class receives the lists before base.InitializeAsync runs.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            base.InitializeAsync(obj);
            // Without this right, substrings are removed from both lists, leaving empty slots;
            // e.g. "品牌,数量,零售金额" becomes "品牌,数量,零售". SetListViewRowHeight skips the empty entries.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
            {
                BaseAllColumnNames = BaseAllColumnNames.Replace("进价", "");
                BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("进价", "");

                BaseAllColumnNames = BaseAllColumnNames.Replace("金额", "");
                BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("金额", "");

                BaseAllColumnNames = BaseAllColumnNames.Replace("零售价", "");
                BaseSelectedColumnNames = BaseSelectedColumnNames.Replace("零售价", "");
            }

            // The static lists take the trimmed values, so the column dialog offers only these.
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;

            this.SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenQueryNowLib = true;
            // Written to the field directly, so no change notification fires for the initial page.
            _页号 = 1;
            IsShowMenu = true;
            this.Nowlibs = new ObservableCollection<NowLib_Query_HuiZong>();
            this.运算符s = new ObservableCollection<string>();
            ToolHepler.AddRange(运算符s, new Parameter_固定().Get_数字关系运算符());
            // Needs at least one operator from Get_数字关系运算符.
            运算符_Now = 运算符s[0];
            Libs = new ObservableCollection<Lib>();
            // The "全部" entry with 仓库ID 0 is first and becomes the default warehouse.
            Libs.Add(new Lib { 仓库名称 = "全部", 仓库ID = 0 });
            ToolHepler.AddRange(Libs, Biz_缓存资料.libList);
            Lib_Now = Libs[0];
            // An operator without the all-warehouse right, in chain mode, is locked to
            // ChainModeLibID and the warehouse picker is disabled.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() && global_Set.Instance.ChainModeLibID != 0) {
                IsEnabled仓库 = false;
                Lib_Now =  Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }  

            // The refresh lambda contains no await, so Execute finishes the query before the using
            // block disposes this loading indicator.
            var progress = UserDialogs.Instance.Loading("加载中···");
            var t = new System.Threading.Tasks.Task(async () =>
            {
                using (progress)
                {
                    // true appends, which is correct here because the list is empty and 页号 is 1.
                    RefreshNowLib_Command.Execute(true);
                }
            });
            t.Start();

            // Copies the selected category's fields into a new GoodsType; the list reloads only on
            // the next refresh.
            MessagingCenter.Subscribe<SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInNowLib",
                async (sender, arg) =>
                {
                  

                    this.商品分类_Now = new GoodsType();
                    this.商品分类_Now.上级ID = arg.上级ID;
                    this.商品分类_Now.分类ID = arg.分类ID;
                    this.商品分类_Now.分类编号 = arg.分类编号;
                    this.商品分类_Now.名称 = arg.名称;
                    this.商品分类_Now.序号 = arg.序号;
                   

                });
            // All pages share this message name, so messages from column dialogs opened by other
            // page types are ignored.
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) => {
                if (sender.parentWindowType != this.GetType())
                    return ;
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                // Saves the selection under the type name, which is where InitializeAsync and the
                // column dialog read it back.
                Frame.Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send<QueryNowLibViewModel>(this, "ScrollTop");
                // Row layout changed, so the list scrolls to the top and reloads from page 1.
                RefreshNowLib_Command.Execute(false);
               
            });
            // Sends InitEvent from a thread-pool task after a 2-second sleep.
            Task task = new Task(() => {

                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send<QueryNowLibViewModel>(this, "InitEvent");
            });
            task.Start();
        }
        public ICommand OpenDialog_HeJi_Command
        {
            get
            {
                return new Xamarin.Forms.Command<Object>((info) =>
                {
                    // Totals use the same filters as the list but no paging.
                    var result = Biz_所有业务.nowLib_查询.Query_库存汇总_合计(this.Lib_Now.仓库ID, this.查询条件, this.运算符_Now, this.库存数量, this.商品分类_Now.分类编号);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // "0.##" prints at most two decimals, e.g. 12.5 gives "12.5" and 3 gives "3".
                    var 合计n = new ActionSheetOption("零售总金额:" + result.Result_Data.零售总金额.ToString("0.##"));
                    var 合计s = new ActionSheetOption("总数量:" + result.Result_Data.总数量.ToString("0.##"));
                    var 合计j = new ActionSheetOption("进价总金额:" + result.Result_Data.进价总金额.ToString("0.##"));
                    // The purchase-price total is shown only to operators with the cost and profit
                    // right.
                    if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                    {
                        this.ActionSheet(TitleView, "合计信息", 合计n, 合计j, 合计s);
                    }
                    else
                    {
                        this.ActionSheet(TitleView, "合计信息", 合计n,  合计s);
                    }
                    



                });
            }
        }
        public override void SetListViewRowHeight()
        { 
            // Blank names left by permission trimming are not counted.
            var selectedlist = new System.Collections.Generic.List<string>();
            foreach (var name in BaseSelectedColumnNames.Split(','))
            {
                if (name.Trim() == "")
                    continue;
                selectedlist.Add(name);
            }
            // Each visible column adds 28 plus a fixed 40, with a minimum of 152; e.g. 3 columns
            // give 124, raised to 152, while 5 give 180. Ceiling of count/1.0 leaves the integer
            // unchanged.
            this.rowHeight = Math.Ceiling(selectedlist.Count / 1.0) * 28+40;

            if (rowHeight < 152)
                rowHeight = 152;


        }
        public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (info) =>
                {
                    // Rereads the saved selection before opening the dialog; its result returns
                    // through SelectDgvColumn.
                    SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
                    await Frame.Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
                });
            }
        }
        public ICommand Menu_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (info) =>
                {
                    // Builds the menu opened by the list-icon button, with totals and
                    // custom-column entries.
                    Service_对话框.ActionSheetNew(TitleView, this.GetType(), ""

                      , new ActionSheetOption("合计信息", () =>
                      {
                          OpenDialog_HeJi_Command.Execute(null);
                      })

                     , new ActionSheetOption("自定义列", () =>
                     {
                         OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                     }));
                });
            }
        }
        public ICommand QueryNowLibDetail_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (info) =>
                {
                    // Matches only the exact NowLib_Query_HuiZong type, not subclasses; other
                    // arguments do nothing.
                    if (info != null && info.GetType() == typeof(NowLib_Query_HuiZong))
                    {
                        var 数据 = (NowLib_Query_HuiZong)info;
                        // Opens the stock detail page keyed by the row's 商品ID.
                        await Frame.Service_界面跳转.ShowWindows(typeof(KuCunQueryDetailViewModel), new KuCunQueryDetailViewModel.QueryParameter { 商品ID = 数据.商品ID }, false,"库存详情");
                    }
                    

                });
            }
        }
        #region 事件
       
        private async void ScanPage_MyOnScanResult(string code)
        {
            // Replaces the search text with the scanned code and reloads from page 1.
            this.查询条件 = code;
            this.RefreshNowLib_Command.Execute(false);
        }
        /// <summary>
        /// Overridden with an empty body, so this request does nothing on this page.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
           
        }
      
        public override bool OnEvent_关闭页()
        {
            // Removes the column-selection subscription before the base close handling runs.
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();
        }
        #endregion
    }
}
