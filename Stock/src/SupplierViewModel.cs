/*
 * Drives a paged supplier list for a supplier management screen. InitializeAsync registers message
 * handlers, seeds and restores the user's visible-column choice, then loads page one through
 * RefreshSupplier_Command. Running that command with true appends the next page, while false
 * clears the list and restarts at page 1. Column choices return from the column dialog through the
 * SelectDgvColumn message and are saved under this type's name before the list reloads. A
 * RefreshSupplierList message from EditSupplierViewModel also triggers a reload, and both
 * subscriptions are dropped when the page closes.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Stock
{
    public class SupplierViewModel : ListViewModelBase
    {
        /// <summary>
        /// Number of the next page to request; it starts at 1 and rises by one after each load that
        /// returned rows.
        /// </summary>
        private int _页号;
        private ObservableCollection<Business.SupplierChoose> _suppliers;
        private string _关键字;
        private string _电话;
        /// <summary>
        /// Set true when a query returns no rows, and false again after rows are appended.
        /// </summary>
        private bool _IsLoadAll;

        //数据更新
        public ICommand RefreshSupplier_Command
        {
            get{
                // True appends the next page; false first replaces the collection and starts again
                // at page 1. Each read of this property builds a new command object.
                return new Xamarin.Forms.Command<bool>(async (is_追加数据) => {
                    if (!is_追加数据)
                    {
                        Suppliers = new ObservableCollection<Business.SupplierChoose>();
                        页号 = 1;
                    }
                    // After one page has loaded, 页号 is 2. If that page held fewer rows than the
                    // global page length, no query is made: with page length 20 and 15 rows
                    // loaded, 15 < 20 returns here and IsLoadAll is left unchanged. Later pages
                    // get no such check and stop only when a query comes back empty.
                    if (页号 == 2)
                    {
                        if (Suppliers != null && Suppliers.Count < global_Set.Instance.页长)
                        {
                            return;
                        }
                    }

                    var v = Business.Biz_所有业务.doc_供应商.querySupplier_仅用于供应商管理(关键字, 页号);
                    if (!string.IsNullOrEmpty(v.ErrorMessage))
                    {
                        Toast(v.ErrorMessage);
                        return;
                    }
                    if (v.Result_Data == null || v.Result_Data.Count == 0)
                    {
                        IsLoadAll = true;
                        return;
                    }
                    //加载数据
                    ToolHepler.AddRange(Suppliers, v.Result_Data);
                    页号++;
                    IsLoadAll = false;
                });
            }
        }

         public ICommand OpenDialog_SetDgv_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(
                    async (info) =>
                    {
                        // Reads the selection saved under this type's full name, falling back to
                        // every column. The SelectedColumn handed to the dialog carries this type,
                        // so the SelectDgvColumn handler can recognise replies meant for it.
                        SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);

                        await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, GetType()));
                    });
            }
        }


        //编辑
        public ICommand EditSupplier_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(
                    async (info) =>
                    {
                        // The parameter must be a SupplierChoose, and its ID is passed to the edit
                        // view; the create command opens the same view with null instead.
                        await Service_界面跳转.ShowWindows(typeof(EditSupplierViewModel), ((Business.SupplierChoose)info).供应商ID, false, "供应商编辑");
                    });
            }
        }

         public ICommand CreateSupplier_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(
                    async (info) =>
                    {
                        await Service_界面跳转.ShowWindows(typeof(EditSupplierViewModel), null, false, "供应商编辑");
                    });
            }
        }

        public int 页号
        {
            get { return _页号; }
            set
            { _页号 = value;
                OnPropertyChanged("页号"); }
        }

        public ObservableCollection<Business.SupplierChoose> Suppliers
        {
            get { return _suppliers; }
            set { _suppliers = value;
                OnPropertyChanged("Suppliers"); }
        }


        public string 关键字
        {
            get { return _关键字; }
            set { _关键字 = value;
                OnPropertyChanged("关键字");}
        }

        public string 电话
        {
            get { return _电话; }
            set { _电话 = value;
                OnPropertyChanged("电话"); }
        }


        public bool IsLoadAll
        {
            get { return _IsLoadAll; }
            set { _IsLoadAll = value;
                OnPropertyChanged("IsLoadAll"); }
        }


        /// <summary>
        /// Static, so the value is shared by every instance of this view model.
        /// </summary>
        public static string AllColumnNames { set; get; } = "";//所有列名


        public static string SelectedColumnNames { set; get; } = "";//选中的列名


        public SupplierViewModel()
        {
            // The first button opens a blank supplier editor; the second opens the column chooser.
            MenubtnLists.Add(new Menubtn("jiahao.png", true, CreateSupplier_Command));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));


        }

        public override void InitializeAsync(object navigationData)
        {
            do_注册消息();

            AllColumnNames = "供应商分类,联系人,期初预付额,期初应付额,期初已付额,期初欠款额,期初优惠额,应付额,预付款,账号,税号,最近采购日期,默认供应商,已停用,默认付款方式,供应商备注,联系电话,联系电话2,地址";
            // A default four-column selection is stored only while this flag is unset. The flag is
            // set further down, so a user's later choice is not overwritten when the page opens
            // again.
            if (!global_Set.Instance.NoFirstOpenSupplier)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(),
                    "供应商分类,地址,联系电话,应付额");
            }

            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
            // The selection is copied into the base-class properties before base.InitializeAsync
            // and read back afterwards, so whatever values the base leaves there become the static
            // ones.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;

            base.InitializeAsync(navigationData);

            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;

            this.SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenSupplier = true;


            IsShowMenu = true;
            IsShowCreate = true;
            Suppliers = new ObservableCollection<SupplierChoose>();
            // The backing field is assigned directly, so no change notification is raised for the
            // page number. The Execute(true) that follows then loads page 1 into the empty
            // collection.
            _页号 = 1;
            RefreshSupplier_Command.Execute(true);
            Xamarin.Forms.MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn",
                (sender, arg) =>
                {
                    // Column dialogs opened from other view types send the same message; only
                    // replies whose parentWindowType matches this type are handled.
                    if (sender.parentWindowType != GetType())
                    {
                        return;
                    }
                    SelectedColumnNames = arg;

                    BaseAllColumnNames = AllColumnNames;
                    BaseSelectedColumnNames = SelectedColumnNames;

                    this.SetListViewRowHeight();
                    //保存自定义列
                    Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                    // The list view is scrolled to the top, then the rows are rebuilt from page 1.
                    Xamarin.Forms.MessagingCenter.Send<SupplierViewModel>(this, "ScrollTop");
                    RefreshSupplier_Command.Execute(false);
                });
            // Sends InitEvent from a background task about two seconds after this method returns,
            // without blocking the caller.
            new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                Xamarin.Forms.MessagingCenter.Send(this, "InitEvent");
            }).Start();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(GetType(), "", new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
            {
                OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
            }));
        }
        public override void OnEvent_执行新增命令()
        {
            base.OnEvent_执行新增命令();
            // The base handler runs first, then a blank supplier editor is opened.
            CreateSupplier_Command.Execute(null);
        }
        public override bool OnEvent_关闭页()
        {
            // Drops both message subscriptions, so a closed page no longer reloads after edits or
            // column changes.
            do_注销消息();
            return base.OnEvent_关闭页();
        }

        private void do_注销消息()
        {
            Xamarin.Forms.MessagingCenter.Unsubscribe<EditSupplierViewModel>(this, "RefreshSupplierList");
            Xamarin.Forms.MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
        }

        private void do_注册消息()
        {

           
            // Sent by EditSupplierViewModel; the reload clears the list and starts again from page
            // 1.
            Xamarin.Forms.MessagingCenter.Subscribe<EditSupplierViewModel>(this, "RefreshSupplierList", (sender) =>
            {
                    //刷新供应商数据
                    RefreshSupplier_Command.Execute(false);
            }, null);
        }
    }
}
