/*
 * Backs the customer list: it loads the type and region filter lists, each headed by an "all"
 * item, then fetches customers page by page into CustomersQueries. RefreshCustomers_Command is the
 * single query path: 页号 holds the next page to fetch, and IsLoadAll flags an empty fetch. Column
 * choices are static, saved per view-model type name, and updated through the "SelectDgvColumn"
 * message. The "RefreshCustomer" message reloads from page 1, and closing the page unsubscribes
 * both messages.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 顾客资料（CustomerView）：按关键词、顾客类型和所属区域分页查询顾客（含停用的和默认顾客），
    /// 列可自定义；点一行或“+”打开 EditCustomerView。照 SupplierViewModel 的样子。
    /// 两个筛选列表的第一项是“全部”，查询时不按它筛选。
    /// </summary>
    public class CustomerViewModel : ListViewModelBase
    {
        /// <summary>
        /// Number of the next page to request, not of the page last shown; it starts at 1 and grows
        /// by one after each non-empty fetch.
        /// </summary>
        private int _页号;
        private ObservableCollection<CustomerQuery> _CustomersQueries;
        private string _搜索关键词;
        private ObservableCollection<CustomerType> _顾客类型s;
        private CustomerType _顾客类型_Now;
        private ObservableCollection<SmallItems> _所属区域s;
        private SmallItems _所属区域_Now;
        private bool _IsLoadAll;

        /// <summary>
        /// false 从第1页重新查询，true 追加下一页
        /// </summary>
        public ICommand RefreshCustomers_Command => new Command<bool>(is追加数据 =>
        {
            // A fresh query replaces the collection and restarts at page 1, so the bound list
            // empties before results arrive.
            if (!is追加数据)
            {
                CustomersQueries = new ObservableCollection<CustomerQuery>();
                页号 = 1;
            }
            // 第1页不满一页时没有下一页
            if (页号 == 2 && CustomersQueries != null && CustomersQueries.Count < global_Set.Instance.页长)
            {
                // Example with a page length of 20: page 1 returns 12 rows and 页号 becomes 2, so
                // the next append stops here without querying. Later short pages are not caught
                // here; the following empty fetch sets IsLoadAll instead.
                return;
            }
            // Item 0 of each filter list is the "all" entry, so selecting it, or nothing, sends 0
            // for the type and an empty string for the region, meaning no filter.
            int 顾客类型ID = 顾客类型_Now == null || 顾客类型_Now == 顾客类型s[0] ? 0 : 顾客类型_Now.顾客类型ID;
            string 所属区域 = 所属区域_Now == null || 所属区域_Now == 所属区域s[0] ? "" : 所属区域_Now.名称;
            BizResult<IList<CustomerQuery>> result = Biz_所有业务.doc_顾客.Query_顾客查询(搜索关键词, 页号, global_Set.Instance.页长,
                true, "", true, 顾客类型ID, 所属区域, 0, 0);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                // On error the list and 页号 stay as they were.
                Toast(result.ErrorMessage);
                return;
            }
            if (result.Result_Data == null || result.Result_Data.Count == 0)
            {
                // An empty page means there is nothing more to load; 页号 is not advanced, so a
                // later append asks for the same page again.
                IsLoadAll = true;
                return;
            }
            ToolHepler.AddRange(CustomersQueries, result.Result_Data);
            // Advances only after rows were added, so the next append requests the following page.
            页号++;
            IsLoadAll = false;
        });

        /// <summary>
        /// 编辑顾客：参数是列表中的 CustomerQuery，null 为新增
        /// </summary>
        public ICommand EditCustomer_Command => new Command<object>(async info =>
        {
            // Any argument that is not a CustomerQuery, including the null sent by the add
            // command, opens the editor for a new customer.
            await Service_界面跳转.ShowWindows(typeof(EditCustomerViewModel), info as CustomerQuery, false, "顾客编辑");
        });

        public ICommand OpenDialog_SetDgv_Command => new Command<object>(async info =>
        {
            // Re-reads the saved column list, keyed by this type's full name and falling back to
            // every column, before opening the column dialog.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
        });

        public int 页号
        {
            get { return _页号; }
            set { _页号 = value; OnPropertyChanged("页号"); }
        }

        public ObservableCollection<CustomerQuery> CustomersQueries
        {
            get { return _CustomersQueries; }
            set { _CustomersQueries = value; OnPropertyChanged("CustomersQueries"); }
        }

        public string 搜索关键词
        {
            get { return _搜索关键词; }
            set { _搜索关键词 = value; OnPropertyChanged("搜索关键词"); }
        }

        public ObservableCollection<CustomerType> 顾客类型s
        {
            get { return _顾客类型s; }
            set { _顾客类型s = value; OnPropertyChanged("顾客类型s"); }
        }

        public CustomerType 顾客类型_Now
        {
            get { return _顾客类型_Now; }
            set { _顾客类型_Now = value; OnPropertyChanged("顾客类型_Now"); }
        }

        public ObservableCollection<SmallItems> 所属区域s
        {
            get { return _所属区域s; }
            set { _所属区域s = value; OnPropertyChanged("所属区域s"); }
        }

        public SmallItems 所属区域_Now
        {
            get { return _所属区域_Now; }
            set { _所属区域_Now = value; OnPropertyChanged("所属区域_Now"); }
        }

        public bool IsLoadAll
        {
            get { return _IsLoadAll; }
            set { _IsLoadAll = value; OnPropertyChanged("IsLoadAll"); }
        }

        /// <summary>
        /// Static, so every cell of every instance reads the same columns.
        /// </summary>
        public static string AllColumnNames { set; get; } = "";//所有列名

        public static string SelectedColumnNames { set; get; } = "";//选中的列名

        public CustomerViewModel()
        {
            MenubtnLists.Add(new Menubtn("jiahao.png", true, EditCustomer_Command));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));
        }

        public override void InitializeAsync(object navigationData)
        {
            do_注册消息();

            // Comma-separated list of every column offered in the column dialog.
            AllColumnNames = "分类,积分,条码,应收额,预收款,已停用,顾客类型,联系电话,顾客备注,顾客地址,所属区域,期初应收额,期初预收额,是否允许欠款";
            // 第一次打开时写入默认的列，以后保留用户的选择
            if (!global_Set.Instance.NoFirstOpenCustomer)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "分类,顾客类型,联系电话,应收额");
            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            SetListViewRowHeight();
            // The flag is set only after the defaults are written, so they are written just once.
            global_Set.Instance.NoFirstOpenCustomer = true;

            IsShowMenu = true;
            IsShowCreate = true;

            // The "all types" entry goes first so that index 0 always means no filter.
            顾客类型s = new ObservableCollection<CustomerType> { new CustomerType { 类型名称 = "全部类型" } };
            BizResult<IList<CustomerType>> types = Biz_所有业务.doc_顾客.Query_CustomerType("");
            if (!string.IsNullOrEmpty(types.ErrorMessage))
            {
                Toast(types.ErrorMessage);
                // A failed load returns before the region list and the first query, so neither is
                // loaded.
                return;
            }
            ToolHepler.AddRange(顾客类型s, types.Result_Data);
            顾客类型_Now = 顾客类型s[0];

            所属区域s = new ObservableCollection<SmallItems> { new SmallItems("全部区域", SmallItemsType.所属区域.ToString()) };
            BizResult<IList<SmallItems>> areas = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.所属区域, "");
            if (!string.IsNullOrEmpty(areas.ErrorMessage))
            {
                Toast(areas.ErrorMessage);
                return;
            }
            ToolHepler.AddRange(所属区域s, areas.Result_Data);
            所属区域_Now = 所属区域s[0];

            CustomersQueries = new ObservableCollection<CustomerQuery>();
            // Sets the field directly, without a change notice; the following call appends, so the
            // collection just created is kept.
            _页号 = 1;
            RefreshCustomers_Command.Execute(true);
            // 页面收到 InitEvent 后才在滚到最后一行时加载下一页
            new Task(() =>
            {
                // Waits two seconds off the UI thread before sending InitEvent.
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(GetType(), "", new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
            {
                // The only action-sheet option opens the column dialog.
                OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
            }));
        }

        public override void OnEvent_执行新增命令()
        {
            EditCustomer_Command.Execute(null);
        }

        public override bool OnEvent_关闭页()
        {
            // Both subscriptions are removed on close, so a closed page no longer reloads on these
            // messages.
            MessagingCenter.Unsubscribe<EditCustomerViewModel>(this, "RefreshCustomer");
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
            return true;
        }

        private void do_注册消息()
        {
            // 顾客保存、删除后从第1页重新查询
            MessagingCenter.Subscribe<EditCustomerViewModel>(this, "RefreshCustomer", sender =>
            {
                RefreshCustomers_Command.Execute(false);
            });
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {
                // 只处理为本页打开的列设置
                if (sender.parentWindowType != GetType())
                {
                    return;
                }
                // Applies the chosen columns, saves them under this type's name, scrolls the list
                // to the top and reloads from page 1.
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                RefreshCustomers_Command.Execute(false);
            });
        }
    }
}
