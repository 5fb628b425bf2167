/*
 * Backs the customer edit page. InitializeAsync fills the pick lists: customer types copied from
 * the Biz_缓存资料 cache, price options, salespeople, asset categories and areas. It then either
 * starts a blank Customer_Save or copies a stored customer into it and points each selection at
 * the stored values. Every property setter raises OnPropertyChanged under the property's own name,
 * so the page's bindings follow each assignment. SaveCustomer_Command writes the selections and
 * checkbox flags back into customer, saves it through Biz_所有业务, broadcasts RefreshCustomer and
 * closes the window. MessagingCenter subscriptions made during InitializeAsync let other view
 * models hand in a chosen customer tree or trigger reloads of the type and area lists, and
 * OnEvent_关闭页 removes the type-refresh subscription when the page closes.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;
using Stock;
using Frame;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Plugin.Media;
namespace Stock
{


	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer


    public class EditCustomerViewModel : ViewModelBase
    {

        /// <summary>
        /// Customer category shown on the page. It is set by the SelectCustomerClass message or by
        /// a loaded record, and its 分类编号 reaches customer on save only when it is non-null.
        /// </summary>
        CustomerTree _customerTree;
        /// <summary>
        /// The working record the page edits. It is created in InitializeAsync when still null,
        /// filled from storage for an existing customer, and sent to Save_顾客 as is.
        /// </summary>
        Customer_Save _customer;
        ObservableCollection<CustomerType> _CustomerTypes;
        /// <summary>
        /// Selected type. On save its 顾客类型ID is copied into customer, or 0 when nothing is
        /// selected.
        /// </summary>
        CustomerType _CustomerType_Now;
        ObservableCollection<SmallItems> _SuoShuQuYus;
        /// <summary>
        /// Selected area. It is matched by 名称, not by ID, both on load and after a refresh.
        /// </summary>
        SmallItems _SuoShuQuYus_Now;
        ObservableCollection<FinanceZiChan> _Finances;
        FinanceZiChan _Finances_Now;
        Employee _Employee_Now;
        ObservableCollection<Employee> _Employees;
        /// <summary>
        /// Copied from global_Set.Instance.shouJiaXuanXiang in InitializeAsync. The selection below
        /// starts at its first entry.
        /// </summary>
        ObservableCollection<String> _价格选项;
        String _选中价格;
        /// <summary>
        /// These three flags are bool views of customer's int fields. They are converted 1→true on
        /// load and true→1 / false→0 on save.
        /// </summary>
        Boolean _已停用;
        Boolean _是否正式会员;
        Boolean _是否允许欠款;
        /// <summary>
        /// True only when InitializeAsync received null navigationData, that is, a brand-new
        /// customer.
        /// </summary>
        Boolean _is是否新增;
        Boolean _is允许编辑顾客类型;
        /// <summary>
        /// isZheKou and isXuanDing are both reset in InitializeAsync and then at most one is set
        /// from 售价方案. Any other value leaves both false.
        /// </summary>
        Boolean _isZheKou;
        Boolean _isXuanDing;
        /// <summary>
        /// Taken from isHaveRight_菜单_基本资料 during InitializeAsync.
        /// </summary>
        Boolean _is_Have小资料编辑权;
        #region -----属性------
        /// <summary>
        /// 顾客分类
        /// </summary>
        public CustomerTree customerTree
        {
            get { return _customerTree; }
            set
            {
                this._customerTree = value;
                this.OnPropertyChanged("customerTree");
            }
        }
        /// <summary>
        /// 顾客
        /// </summary>
        public Customer_Save customer
        {
            get { return _customer; }
            set
            {
                this._customer = value;
                this.OnPropertyChanged("customer");
            }
        }
        /// <summary>
        /// 顾客类型列表
        /// </summary>
        public ObservableCollection<CustomerType> CustomerTypes
        {
            get { return _CustomerTypes; }
            set
            {
                this._CustomerTypes = value;
                this.OnPropertyChanged("CustomerTypes");
            }
        }
        /// <summary>
        /// 当前的顾客类型
        /// </summary>
        public CustomerType CustomerType_Now
        {
            get { return _CustomerType_Now; }
            set
            {
                this._CustomerType_Now = value;
                this.OnPropertyChanged("CustomerType_Now");
            }
        }
        /// <summary>
        /// 所属区域列表
        /// </summary>
        public ObservableCollection<SmallItems> SuoShuQuYus
        {
            get { return _SuoShuQuYus; }
            set
            {
                this._SuoShuQuYus = value;
                this.OnPropertyChanged("SuoShuQuYus");
            }
        }
        /// <summary>
        /// 当前的所属区域
        /// </summary>
        public SmallItems SuoShuQuYus_Now
        {
            get { return _SuoShuQuYus_Now; }
            set
            {
                this._SuoShuQuYus_Now = value;
                this.OnPropertyChanged("SuoShuQuYus_Now");
            }
        }
        /// <summary>
        /// 资产列表
        /// </summary>
        public ObservableCollection<FinanceZiChan> Finances
        {
            get { return _Finances; }
            set
            {
                this._Finances = value;
                this.OnPropertyChanged("Finances");
            }
        }
        /// <summary>
        /// 当前资产
        /// </summary>
        public FinanceZiChan Finance_Now
        {
            get { return _Finances_Now; }
            set
            {
                this._Finances_Now = value;
                this.OnPropertyChanged("Finance_Now");
            }
        }
        /// <summary>
        /// 当前员工
        /// </summary>
        public Employee Employee_Now
        {
            get { return _Employee_Now; }
            set
            {
                this._Employee_Now = value;
                this.OnPropertyChanged("Employee_Now");
            }
        }
        /// <summary>
        /// 员工列表
        /// </summary>
        public ObservableCollection<Employee> Employees
        {
            get { return _Employees; }
            set
            {
                this._Employees = value;
                this.OnPropertyChanged("Employees");
            }
        }
        /// <summary>
        /// 价格选项列表
        /// </summary>
        public ObservableCollection<String> 价格选项
        {
            get { return _价格选项; }
            set
            {
                this._价格选项 = value;
                this.OnPropertyChanged("价格选项");
            }
        }
        /// <summary>
        /// 当前价格
        /// </summary>
        public String 选中价格
        {
            get { return _选中价格; }
            set
            {
                this._选中价格 = value;
                this.OnPropertyChanged("选中价格");
            }
        }

        /// <summary>
        /// 是否已停用
        /// </summary>
        public Boolean 已停用
        {
            get { return _已停用; }
            set
            {
                this._已停用 = value;
                this.OnPropertyChanged("已停用");
            }
        }

        /// <summary>
        /// 是否是正式会员
        /// </summary>
        public Boolean 是否正式会员
        {
            get { return _是否正式会员; }
            set
            {
                this._是否正式会员 = value;
                this.OnPropertyChanged("是否正式会员");
            }
        }

        /// <summary>
        /// 是否允许欠款
        /// </summary>
        public Boolean 是否允许欠款
        {
            get { return _是否允许欠款; }
            set
            {
                this._是否允许欠款 = value;
                this.OnPropertyChanged("是否允许欠款");
            }
        }
        /// <summary>
        /// 是否是新增
        /// </summary>
        public Boolean is是否新增
        {
            get { return _is是否新增; }
            set
            {
                this._is是否新增 = value;
                this.OnPropertyChanged("is是否新增");
            }
        }

        /// <summary>
        /// 是否允许编辑顾客类型
        /// </summary>
        public Boolean is允许编辑顾客类型
        {
            get { return _is允许编辑顾客类型; }
            set
            {
                this._is允许编辑顾客类型 = value;
                this.OnPropertyChanged("is允许编辑顾客类型");
            }
        }
        /// <summary>
        /// 是否是折扣的服务类型
        /// </summary>
        public Boolean isZheKou
        {
            get { return _isZheKou; }
            set
            {
                this._isZheKou = value;
                this.OnPropertyChanged("isZheKou");
            }
        }
        /// <summary>
        /// 是否选定价格的服务类型
        /// </summary>
        public Boolean isXuanDing
        {
            get { return _isXuanDing; }
            set
            {
                this._isXuanDing = value;
                this.OnPropertyChanged("isXuanDing");
            }
        }

        /// <summary>
        /// 是否有小资料权限
        /// </summary>
        public Boolean is_Have小资料编辑权
        {
            get { return _is_Have小资料编辑权; }
            set
            {
                this._is_Have小资料编辑权 = value;
                this.OnPropertyChanged("is_Have小资料编辑权");
            }
        }
        #endregion


        #region ------命令-------
        /// <summary>
        /// 选择顾客分类
        /// </summary>
        public ICommand SelectCustomersClass_Command
        {
            get
            {
                // Each command getter builds a new Command on every read, so the Execute calls in
                // the message handlers below each run a fresh instance. No command keeps state
                // between runs.
                return new Xamarin.Forms.Command
                (
                    async (obj) =>
                    {
                        // The chosen category does not come back as a return value. It arrives
                        // through the SelectCustomerClass message subscribed in do_注册消息, which
                        // sets customerTree.
                        Service_界面跳转.ShowDialog(this.TitleView, typeof(SelectCustomerClassViewModel), null, "选择顾客分类");
                    }
                );
            }
        }

        /// <summary>
        /// 编辑小资料中的所属区域
        /// </summary>
        public ICommand EditGoods所属区域_Command
        {
            get
            {
                return new Xamarin.Forms.Command
                (
                    async (obj) =>
                    {
                        // Edits made in that window come back to this page through the
                        // DeleteSmallItem and SaveSmallItem messages from EditSmallItemViewModel.
                        // Both of them rerun Refresh所属区域_Command.
                        await Service_界面跳转.ShowWindows(typeof(SmallItemViewModel), SmallItemsType.所属区域, false, "编辑所属区域");
                    }
                );
            }
        }

        /// <summary>
        /// 生成拼音码命令
        /// </summary>
        public ICommand CreatePYM_Command
        {
            get
            {
                return new Xamarin.Forms.Command
                (
                    async (obj) =>
                    {
                        // With no name there is nothing to convert, so any existing 拼音码 is left
                        // untouched.
                        if (String.IsNullOrEmpty(customer.顾客名称))
                        {
                            return;
                        }
                        // This button always overwrites 拼音码, even one the user typed. Saving, by
                        // contrast, fills it only when it is empty.
                        customer.拼音码 = customer.顾客名称.Get_拼音码();
                    }
                );
            }
        }

        /// <summary>
        /// 刷新所属区域命令
        /// </summary>
        public ICommand Refresh所属区域_Command
        {
            get
            {
                return new Xamarin.Forms.Command
                (
                    async (obj) =>
                    {
                        // Remembered so the same area can be reselected by name once the list has
                        // been reloaded.
                        var previousArea = this.SuoShuQuYus_Now;
                        // The bound collection is cleared in place rather than replaced. If the
                        // query below fails, the list stays empty and only the error toast is
                        // shown.
                        SuoShuQuYus.Clear();
                        BizResult<IList<SmallItems>> result = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.所属区域, "");
                        if (!String.IsNullOrEmpty(result.ErrorMessage))
                        {
                            Toast(result.ErrorMessage);
                            return;
                        }
                        SuoShuQuYus.AddRange(result.Result_Data);
                        // Matching goes by 名称. If several reloaded items share the name, the last
                        // one wins. If none match, SuoShuQuYus_Now keeps the old object.
                        if (previousArea != null)
                        {
                            for (int i = 0; i < this.SuoShuQuYus.Count; i++)
                            {
                                if (this.SuoShuQuYus[i].名称.Equals(previousArea.名称))
                                {
                                    this.SuoShuQuYus_Now = this.SuoShuQuYus[i];
                                }
                            }
                        }
                    }
                );
            }
        }

        /// <summary>
        /// 刷新顾客类型
        /// </summary>
        public ICommand RefreshCustomerType_Command
        {
            get
            {
                return new Xamarin.Forms.Command
                (
                    async (obj) =>
                    {
                        // Remembered so the selection can be restored by 顾客类型ID after the reload.
                        var previousType = this.CustomerType_Now;
                        CustomerTypes.Clear();
                        BizResult<IList<CustomerType>> result = Biz_所有业务.doc_顾客.Query_CustomerType("");
                        if (!String.IsNullOrEmpty(result.ErrorMessage))
                        {
                            Toast(result.ErrorMessage);
                            return;
                        }
                        // Only a result with types replaces the list and the cache. With none the
                        // list stays empty after the Clear above, and the old cache is kept.
                        if (result.Result_Data != null && result.Result_Data.Count > 0)
                        {
                            CustomerTypes.AddRange(result.Result_Data);
                            // From here the cache and CustomerTypes are the same collection
                            // object. InitializeAsync copies out of the cache for that reason.
                            Biz_缓存资料.customerTypeList = CustomerTypes;
                            // The first type is a default that the loop below overrides. For
                            // example, with a previous ID of 5 and reloaded IDs [3,5,7], this
                            // picks 3 and the loop then picks 5. If 5 is gone, 3 stays selected.
                            this.CustomerType_Now = CustomerTypes[0];
                        }
                        if (previousType != null)
                        {
                            // When several types share the ID, the last match is the one left
                            // selected.
                            for (int i = 0; i < this.CustomerTypes.Count; i++)
                            {
                                if (this.CustomerTypes[i].顾客类型ID.Equals(previousType.顾客类型ID))
                                {
                                    this.CustomerType_Now = this.CustomerTypes[i];
                                }
                            }
                        }
                    }
                );
            }
        }

        /// <summary>
        /// 保存顾客
        /// </summary>
        public ICommand SaveCustomer_Command
        {
            get
            {
                return new Xamarin.Forms.Command
                    (
                            async (obj) =>
                            {
                                // customer stays null when InitializeAsync returned early on a
                                // failed query, so saving stops here with a toast.
                                if (customer == null)
                                {
                                    Toast("顾客没有初始化,请重新打开窗口");
                                    return;
                                }
                                if (String.IsNullOrEmpty(customer.顾客名称))
                                {
                                    Toast("请输入顾客名称");
                                    return;
                                }
                                // The pinyin code is filled only when empty, so a code the user
                                // typed or generated survives the save.
                                if (String.IsNullOrEmpty(customer.拼音码))
                                {
                                    customer.拼音码 = customer.顾客名称.Get_拼音码();
                                }

                                // A missing type, salesperson or asset selection is saved as ID 0
                                // rather than left at the loaded value.
                                customer.顾客类型ID = CustomerType_Now == null ? 0 : CustomerType_Now.顾客类型ID;
                                customer.默认业务员ID = Employee_Now == null ? 0 : Employee_Now.员工ID;
                                customer.默认资产分类ID = Finance_Now == null ? 0 : Finance_Now.资产分类ID;

                                // Unlike the IDs above, the area is overwritten only when one is
                                // selected. Otherwise the loaded 所属区域 text is kept.
                                if (SuoShuQuYus_Now != null)
                                {
                                    customer.所属区域 = SuoShuQuYus_Now.名称;
                                }

                                // The bool flags become the ints the record stores: true→1,
                                // false→0.
                                customer.已停用 = this.已停用 ? 1 : 0;
                                customer.是否允许欠款 = this.是否允许欠款 ? 1 : 0;
                                customer.是否正式会员 = this.是否正式会员 ? 1 : 0;
                                customer.选定价格 = this.选中价格;
                                // With no category chosen, 分类编号 keeps whatever value customer
                                // already had.
                                if (customerTree != null)
                                {
                                    customer.分类编号 = customerTree.分类编号;
                                }

                                // There are two separate failure paths: a non-empty ErrorMessage
                                // is checked first, then a false Result_Data. Either one keeps the
                                // window open for another try.
                                var result = Biz_所有业务.doc_顾客.Save_顾客(customer);
                                if (!String.IsNullOrEmpty(result.ErrorMessage))
                                {
                                    Toast(result.ErrorMessage);
                                    return;
                                }
                                if (!result.Result_Data)
                                {
                                    Toast("保存顾客失败");
                                    return;
                                }


                                // Lets other pages that list customers reload. It is sent before
                                // the window closes, and only after a successful save.
                                MessagingCenter.Send<EditCustomerViewModel>(this, "RefreshCustomer");
                                // Hands false to the base class as this page's return value before
                                // the window is closed.
                                this.SetReturnValue(false);
                                await Service_界面跳转.CloseWindows();
                            }
                    );
            }
        }

        public ICommand DeleteCustomer_Command
        {
            get
            {
                return new Xamarin.Forms.Command
                    (
                          async (obj) =>
                          {
                              // Cancelling the prompt returns at once, with no delete, no message
                              // and the window left open.
                              bool ii = await this.ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消");
                              if (!ii)
                              {
                                  return;
                              }
                              // A new record has ID 0 and is not in storage, nor is one that never
                              // loaded. Deleting it only closes the window, with no query and no
                              // refresh message.
                              if (customer != null && customer.顾客ID != 0)
                              {

                                  // Deletes by 顾客ID alone. The rest of the record plays no part.
                                  BizResult<bool> result = Biz_所有业务.doc_顾客.Delete_顾客(customer.顾客ID);
                                  if (!String.IsNullOrEmpty(result.ErrorMessage))
                                  {
                                      Toast(result.ErrorMessage);
                                      return;
                                  }
                                  if (!result.Result_Data)
                                  {
                                      Toast("删除顾客失败");
                                      return;
                                  }
                                  // On success a toast and the RefreshCustomer broadcast go out
                                  // before the window closes. Either failure path returns early
                                  // and leaves the window open.
                                  Toast("删除成功!");
                                  MessagingCenter.Send<EditCustomerViewModel>(this, "RefreshCustomer");
                              }
                              // Reached after a successful delete, or straight away for a record
                              // with no stored ID.
                              await Service_界面跳转.CloseWindows();

                          }
                     );
            }
        }

        public ICommand EditCustomerType_Command
        {
            get
            {
                return new Xamarin.Forms.Command
                    (
                         async (obj) =>
                         {
                             // The type list is refreshed only when the RefreshCustomerType
                             // message arrives.
                             await Service_界面跳转.ShowWindows(typeof(CustomerTypeViewModel), null, false, "顾客类型设置");

                         }
                     );
            }
        }
        #endregion
        #region -----构造-------
        /// <summary>
        /// The constructor does no setup. Lists, menu buttons, subscriptions and the customer
        /// record are all prepared in InitializeAsync.
        /// </summary>
        public EditCustomerViewModel()
        {

        }
        #endregion
        #region -----方法实现----
        /// <summary>
        /// 初始化
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {

            // The delete button is added for every record. For a new customer the loop further
            // down hides it along with every other menu button.
            this.MenubtnLists.Add(new Menubtn("whitedelete.png", true, this.DeleteCustomer_Command));

            // Both flags are reset first, so the 售价方案 string decides alone which price mode the
            // page shows.
            this.isZheKou = false;
            this.isXuanDing = false;
            //启用的是选定价格方式
            if (global_Set.Instance.seriviceGlobalSet.售价方案 == "选定价格")
            {
                this.isXuanDing = true;
            }
            else if (global_Set.Instance.seriviceGlobalSet.售价方案 == "折扣计算")
            {
                this.isZheKou = true;
            }
            // Decides whether the page lets the user edit customer types.
            this.is允许编辑顾客类型 = Biz_所有业务.sys_操作员.isHaveRight_菜单_顾客类型();



            //registe message
            do_注册消息();

            // The subscriptions are registered just above, before any query here can fail and
            // return, so they exist even when loading stops early.
            is_Have小资料编辑权 = Biz_所有业务.sys_操作员.isHaveRight_菜单_基本资料();

            // The cached types are copied into an array and then into a new collection. This keeps
            // the page's list a separate object, so the Clear in RefreshCustomerType does not
            // empty the cache before the reload replaces it.
            CustomerType[] customerTypeArray = new CustomerType[Biz_缓存资料.customerTypeList.Count];
            Biz_缓存资料.customerTypeList.CopyTo(customerTypeArray, 0);

            CustomerTypes = new ObservableCollection<CustomerType>();
            CustomerTypes.AddRange(customerTypeArray);

            // Indexing [0] requires at least one configured price option. An empty list makes the
            // next line throw.
            价格选项 = new ObservableCollection<string>(global_Set.Instance.shouJiaXuanXiang);
            选中价格 = 价格选项[0];

            // Each of the three queries that follow returns on error after a toast. The later
            // lists and the customer record are then never set up. For example, a failed
            // salesperson query leaves customer null, so Save reports it as uninitialised.
            BizResult<IList<Employee>> result2 = Biz_所有业务.doc_员工.Query_员工(EmployeeType.业务人员);
            if (!String.IsNullOrEmpty(result2.ErrorMessage))
            {
                Toast(result2.ErrorMessage);
                return;
            }
            if (result2.Result_Data != null)
            {
                Employees = new ObservableCollection<Employee>(result2.Result_Data);
                if (Employees != null && Employees.Count != 0)
                {
                    // The first salesperson is a default. For an existing customer it is replaced
                    // by the stored 默认业务员ID further down.
                    Employee_Now = Employees[0];
                }
            }
            BizResult<IList<FinanceZiChan>> result1 = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.资产分类, 0);
            if (!String.IsNullOrEmpty(result1.ErrorMessage))
            {
                Toast(result1.ErrorMessage);
                return;
            }
            if (result1.Result_Data != null)
            {
                Finances = new ObservableCollection<FinanceZiChan>(result1.Result_Data);
                if (Finances != null && Finances.Count != 0)
                {
                    // The first asset category is a default, replaced for an existing customer by
                    // the stored 默认资产分类ID.
                    Finance_Now = Finances[0];
                }
            }
            BizResult<IList<SmallItems>> result3 = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.所属区域, "");
            if (!String.IsNullOrEmpty(result3.ErrorMessage))
            {
                Toast(result3.ErrorMessage);
                return;
            }
            if (result3.Result_Data != null)
            {
                SuoShuQuYus = new ObservableCollection<SmallItems>(result3.Result_Data);
                if (SuoShuQuYus != null && SuoShuQuYus.Count != 0)
                {
                    // The first area is a default, replaced for an existing customer by the stored
                    // 所属区域 name.
                    SuoShuQuYus_Now = SuoShuQuYus[0];
                }
            }

            // A new record is made only if none exists yet. Its 开户日期 is today's date with the time
            // part dropped.
            if (customer == null)
            {
                customer = new Customer_Save();
                customer.开户日期 = DateTime.Now.Date;
            }
            // No navigation data means a new customer. It is flagged as new, all menu buttons
            // including delete are hidden, and focusCustomerName is sent from this view model.
            if (navigationData == null)
            {

                this.is是否新增 = true;
                foreach (Menubtn btn in this.MenubtnLists)
                {
                    btn.Is_是否显示 = false;
                }
                MessagingCenter.Send(this, "focusCustomerName");
            }
            if (navigationData != null)
            {
                //用顾客ID来查询
                if (navigationData.GetType() == typeof(CustomerQuery))
                {
                    CustomerQuery customerRow = (CustomerQuery)navigationData;
                    // The result carries both the stored customer and its CustomerTree. A null
                    // Result_Data is reported separately from a query error.
                    BizResult<CustomerAndCustomerType> customerResult = Biz_所有业务.doc_顾客.Query_顾客(customerRow.顾客ID);
                    if (!String.IsNullOrEmpty(customerResult.ErrorMessage))
                    {
                        Toast(customerResult.ErrorMessage);
                        return;
                    }
                    if (customerResult.Result_Data == null)
                    {
                        Toast("没有查询到顾客信息");
                        return;
                    }
                    // Fields are copied one by one into the existing customer object, which stays
                    // the instance the page edits. Any field not listed keeps its value from the
                    // blank record.
                    var storedCustomer = customerResult.Result_Data.customer;
                    customer.顾客ID = storedCustomer.顾客ID;
                    customer.顾客名称 = storedCustomer.顾客名称;
                    customer.条码 = storedCustomer.条码;
                    customer.证件号码 = storedCustomer.证件号码;
                    customer.顾客类型ID = storedCustomer.顾客类型ID;
                    customer.所属区域 = storedCustomer.所属区域;
                    customer.开户日期 = storedCustomer.开户日期;
                    customer.拼音码 = storedCustomer.拼音码;
                    customer.联系电话 = storedCustomer.联系电话;
                    customer.顾客地址 = storedCustomer.顾客地址;
                    customer.期初应收额 = storedCustomer.期初应收额;
                    customer.顾客备注 = storedCustomer.顾客备注;
                    customer.期初预收额 = storedCustomer.期初预收额;
                    customer.是否正式会员 = storedCustomer.是否正式会员;
                    customer.是否允许欠款 = storedCustomer.是否允许欠款;
                    customer.已停用 = storedCustomer.已停用;
                    customer.顾客备注 = storedCustomer.顾客备注;
                    customer.生日 = storedCustomer.生日;
                    customer.选定价格 = storedCustomer.选定价格;
                    customer.默认资产分类ID = storedCustomer.默认资产分类ID;
                    customer.默认业务员ID = storedCustomer.默认业务员ID;
                    customer.传真号 = storedCustomer.传真号;
                    customer.Email = storedCustomer.Email;
                    customer.QQ = storedCustomer.QQ;
                    customer.联系人 = storedCustomer.联系人;
                    customer.联系方式2 = storedCustomer.联系方式2;
                    customer.欠款限额 = storedCustomer.欠款限额;

                    // The loaded lists and stored IDs are passed to Biz_所有业务 helpers, and what
                    // they return replaces the first-item defaults chosen above.
                    this.Finance_Now = Biz_所有业务.finance_资金管理.GetFinanceZiChan(Finances, customer.默认资产分类ID);
                    this.Employee_Now = Biz_所有业务.doc_员工.Query_员工(Employees, customer.默认业务员ID);
                    // Taken from the stored record directly, so it may hold a value that is not in
                    // 价格选项.
                    this.选中价格 = storedCustomer.选定价格;
                    // Only 1 maps to true. A stored 0, or any other number such as 2, shows as
                    // false.
                    this.已停用 = customer.已停用 == 1 ? true : false;
                    this.是否允许欠款 = customer.是否允许欠款 == 1 ? true : false;
                    this.是否正式会员 = customer.是否正式会员 == 1 ? true : false;

                    // Customer type, category tree and area are restored last. The area lookup
                    // goes by the stored 所属区域 name.
                    CustomerType_Now = Biz_所有业务.doc_顾客.Query_顾客分类(CustomerTypes, customer.顾客类型ID);
                    this.customerTree = customerResult.Result_Data.CustomerTree;
                    this.SuoShuQuYus_Now = Biz_所有业务.doc_小资料.Query_小资料(SuoShuQuYus, customer.所属区域);
                }
            }
        }

        /// <summary>
        /// Pulls up a one-item action sheet. Choosing 删除 runs DeleteCustomer_Command, so its
        /// confirmation prompt still applies.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {


            Service_对话框.ActionSheet(this.GetType(), "",
                            new Acr.UserDialogs.ActionSheetOption("删除", async () =>
                            {
                                this.DeleteCustomer_Command.Execute(null);
                            })
                            );

        }
        #region -----订阅的消息处理--------
        /// <summary>
        /// 注销消息
        /// </summary>
        void do_注销消息()
        {
            // MessagingCenter finds a subscription by subscriber, message name and sender type.
            // The sender type here has to stay EditCustomerTypeViewModel to match the one
            // registered below.
            MessagingCenter.Unsubscribe<EditCustomerTypeViewModel>(this, "RefreshCustomerType");
        }
        /// <summary>
        /// 注册消息
        /// </summary>
        void do_注册消息()
        {
            // Assigning through the customerTree property raises its change notification, so the
            // page shows the chosen category at once.
            MessagingCenter.Subscribe<SelectCustomerClassViewModel, CustomerTree>(this, "SelectCustomerClass", async (sender, arg) =>
            {
                customerTree = arg;
            });
            // Any RefreshCustomerType message reloads the type list and re-selects the current
            // type by ID.
            MessagingCenter.Subscribe<EditCustomerTypeViewModel>(this, "RefreshCustomerType", async (sender) =>
            {
                RefreshCustomerType_Command.Execute(null);
            });
            // Deleting or saving an area in the small-items editor reloads the area list and keeps
            // the current area by name.
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "DeleteSmallItem", async (sender) =>
            {
                Refresh所属区域_Command.Execute(null);
            });
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "SaveSmallItem", async (sender) =>
            {
                Refresh所属区域_Command.Execute(null);
            });
        }
        #endregion
        /// <summary>
        /// 关闭后
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            //注销消息
            do_注销消息();
            // Unsubscribing on close stops this view model from reloading types after its page is
            // gone. The true result goes back to the base class caller.
            return true;
        }
        #endregion
    }
}
