/*
 * Drives a page that edits one PiaoIn ticket and its list of Query_ZhangIn lines, binding
 * supplier, employee, Lib, date and running totals to the UI. InitializeAsync fills the pick
 * lists, then either loads an existing ticket through Do_更新界面_公共属性 or starts a new draft. Only
 * after that does it subscribe to MessagingCenter messages from the goods picker, the line editor
 * and the payment page, and those messages are how line changes reach InZhangInfos. Auditing saves
 * the ticket, reloads it and opens the payment page, whose "AuditPiaoInTuiHuo" reply completes the
 * audit and closes the page. Closing either saves or deletes a draft, then unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Acr.UserDialogs;

using Frame;
using Business;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Stock
{
    public class EditPiaoInTuiHuoViewModel : ViewModelBase
    {
        #region 绑定

        private decimal _总数量;
        /// <summary>
        /// True until the first successful save; it is passed to Save_票 and reset to false by
        /// do_检查票帐_保存票帐_更新绑定属性 once a ticket ID exists.
        /// </summary>
        private bool _Is_新增票;
        private string _单据号;
        private SupplierQuery _supplier;
        private Employee _employeNow;
        private ObservableCollection<Employee> _employes;
        private Lib _lib;
        private ObservableCollection<Lib> _libs;
        private DateTime _piaoDate;
        private ObservableCollection<Query_ZhangIn> _inZhangInfos;
        private decimal _品种数;
        private decimal _入库金额;
        private PiaoIn _inPiaoInfo;
        /// <summary>
        /// Every editing command checks this flag first; it is set from the stored ticket state or
        /// to true for a new ticket.
        /// </summary>
        private bool _Is草稿票;
        private bool _IsEnabled日期;
        private bool _IsEnabled仓库;
        /// <summary>
        /// Each get builds a new Command; the chosen SupplierChoose comes back through the dialog's
        /// close event into Event_UpdateSupplier rather than as a return value.
        /// </summary>
        public ICommand ChooseSupplier_Command
        {
            get
            {
                return new Command(async obj => {
                    if (!Is草稿票) { Toast("只有草稿才允许编辑"); return; }
                    Service_界面跳转.ShowDialog(TitleView, typeof(SelectSupplierViewModel), null, "选择供应商").Event_CloseWindow+=new ViewModelBase.DelegateCloseWindow(Event_UpdateSupplier);
                });
            }
        }
        /// <summary>
        /// Lib and Supplier must both be set because the picker parameters carry Lib's 仓库ID and the
        /// supplier; picked lines return through the "SaveZhangIn" message sent by
        /// SelectGoodsViewModel.
        /// </summary>
        public ICommand AddGoods_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (!Is草稿票) { Toast("只有草稿才允许编辑"); return; }
                    if (Lib == null) { Toast("请选择仓库"); return; }
                    if (this.Supplier == null) { Toast("请选择供应商"); return; }
                    SelectGoodsViewModel.InLibInitparameter v = new SelectGoodsViewModel.InLibInitparameter();
                    v.仓库ID = Lib.仓库ID;
                    v.供应商 = this.Supplier;
                    v.选择商品类型 = Choose_GoodsState.进货类;
                    await Service_界面跳转.ShowWindows(typeof(SelectGoodsViewModel), v,false,"选择商品");
                });
            }
        }
        /// <summary>
        /// Preconditions are checked in order: draft state, a chosen EmployeNow, then the
        /// operator's audit right; the save, reload and payment setup then run on a started Task,
        /// and the using block disposes the loading dialog when that work ends.
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(async obj => {
                    if (!Is草稿票) { Toast("只有草稿才允许编辑"); return; }
                    if (EmployeNow==null) { Toast("采购员未填写，无法审核"); return; }
                    if (Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权()==false) { Toast("没有单据审核权，不能审核"); return; }
                    IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");
                    Task task = new Task(async () => {
                        using (progress)
                        {
                            //1.保存票
                            BizResult<int> hasQuery = do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType.Save全部并查询, this.Is_新增票);
                            if (!string.IsNullOrEmpty(hasQuery.ErrorMessage)) { Toast(hasQuery.ErrorMessage); return; }
                            //2.获取这张票的所有信息
                            BizResult<Query_PiaoIn_ByID> allInfo = Biz_所有业务.libIn_查询.Query_一张采购票(hasQuery.Result_Data);
                            if (!string.IsNullOrEmpty(allInfo.ErrorMessage)) { Toast(allInfo.ErrorMessage); return; }
                            PiaoIn p = allInfo.Result_Data.piao;
                            // Refreshes the bindings from the reloaded ticket so the lines, 单据号
                            // and inPiaoInfo match what was stored.
                            this.Do_更新界面_公共属性(allInfo.Result_Data);
                            //3.付款
                            收付款_窗口传参 付款实始化 = new 收付款_窗口传参();
                            付款实始化.关联单位ID = allInfo.Result_Data.supplier.供应商ID;
                            付款实始化.单位名称 = allInfo.Result_Data.supplier.名称;
                            付款实始化.预收付金额 = allInfo.Result_Data.supplier.预付款;
                            付款实始化.总应收付金额 = p.入库金额;
                            付款实始化.Add票(new 收付款_采购销售票() { 收付款金额 = p.入库金额, 票ID = p.入库票ID });
                            // Navigation is marshalled back to the main thread because this code
                            // runs inside the background Task.
                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () => {
                                await Service_界面跳转.ShowWindows(typeof(PayInLibTuiHuoViewModel), 付款实始化 ,false, "采购退货付款");
                            });
                        }
                    });
                    task.Start();
                });
            }
        }
        /// <summary>
        /// Does nothing outside draft state; the editor receives the Clone of the tapped line, and
        /// its result comes back through the "SaveZhangIn" or "DeleteZhangIn" message.
        /// </summary>
        public ICommand EditZhangIn_Command
        {
            get
            {
                return new Command(async obj => {
                    if (!Is草稿票) { return; }
                    Query_ZhangIn zhang = (Query_ZhangIn)((Query_ZhangIn)obj).Clone();
                    if (zhang == null) { Toast("编辑帐失败,传参为空?"); return; }
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangInTuiHuoViewModel), zhang, "采购退货商品编辑");
                });
            }
        }
        /// <summary>
        /// Also reached from the editor's "DeleteZhangIn" message. The index comes from a List
        /// built from InZhangInfos in the same order, so it addresses the same item in the bound
        /// collection.
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command(async obj => {
                    if (!Is草稿票) { Toast("只有草稿才允许删除"); return; }
                    Query_ZhangIn z = obj as Query_ZhangIn;
                    if (z != null)
                    {
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(this.InZhangInfos), z);
                        if (index >= 0)
                        {
                            // Totals are recomputed only when a line was actually removed.
                            this.InZhangInfos.RemoveAt(index);
                            do_刷新下方合计信息();
                        }
                    }
                    // Once the last line is gone Lib becomes selectable again, because is允许编辑仓库
                    // returns true for an empty list.
                    IsEnabled仓库 = is允许编辑仓库();
                });
            }
        }
        /// <summary>
        /// Bound to the menu button added in the constructor; it only opens the action sheet.
        /// </summary>
        public ICommand DeletePiaoIn_Command
        {
            get
            {
                return new Command(async obj => {
                    OnEvent_请求弹出菜单列表();
                });
            }
        }

        /// <summary>
        /// 数据项
        /// </summary>
        public decimal 总数量 { get { return _总数量; } set { _总数量 = value;OnPropertyChanged("总数量"); } }
        public bool Is_新增票 { get { return _Is_新增票; } set { _Is_新增票 = value; OnPropertyChanged("Is_新增票"); } }
        public string 单据号 { get { return _单据号; } set { _单据号 = value; OnPropertyChanged("单据号"); } }

        /// <summary>
        /// 绑定UI
        /// </summary>
        public SupplierQuery Supplier { get { return _supplier; } set { _supplier = value; OnPropertyChanged("Supplier"); } }
        public Employee EmployeNow { get { return _employeNow; } set { _employeNow = value; OnPropertyChanged("EmployeNow"); } }
        public ObservableCollection<Employee> Employes { get { return _employes; } set { _employes = value; OnPropertyChanged("Employes"); } }
        public Lib Lib { get { return _lib; } set { _lib = value;OnPropertyChanged("Lib"); } }
        public ObservableCollection<Lib> Libs { get { return _libs; } set { _libs = value; OnPropertyChanged("Libs"); } }
        public DateTime PiaoDate { get { return _piaoDate; } set { _piaoDate = value; OnPropertyChanged("PiaoDate"); } }
        public ObservableCollection<Query_ZhangIn> InZhangInfos { get { return _inZhangInfos; } set { _inZhangInfos = value;OnPropertyChanged("InZhangInfos"); } }
        public decimal 品种数 { get { return _品种数; } set { _品种数 = value; OnPropertyChanged("品种数"); } }
        public decimal 入库金额 { get { return _入库金额; } set { _入库金额 = value;OnPropertyChanged("入库金额"); } }
        public PiaoIn inPiaoInfo { get { return _inPiaoInfo; } set { _inPiaoInfo = value;OnPropertyChanged("inPiaoInfo"); } }
        public bool Is草稿票 { get { return _Is草稿票; } set { _Is草稿票 = value;OnPropertyChanged("Is草稿票"); } }

        public bool IsEnabled日期 { get { return _IsEnabled日期; } set { _IsEnabled日期 = value; OnPropertyChanged("IsEnabled日期"); } }
        public bool IsEnabled仓库 { get { return _IsEnabled仓库; } set { _IsEnabled仓库 = value; OnPropertyChanged("IsEnabled仓库"); } }
        #endregion

        /// <summary>
        /// The single menu button starts out added; InitializeAsync and Do_更新界面_公共属性 then show or
        /// hide it according to the ticket state.
        /// </summary>
        public EditPiaoInTuiHuoViewModel()
        {
            MenubtnLists.Add(new Menubtn("liebiao.png", true, this.DeletePiaoIn_Command));
        }

        /// <summary>
        /// The steps run in a fixed order: Employes and Libs must be filled before an existing
        /// ticket is loaded, because Do_更新界面_公共属性 resolves EmployeNow and Lib from those lists. Any
        /// error Toast returns early, and that skips the message subscriptions at the end; the
        /// finally block still clears IsBusy.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            try
            {
                // Date editing follows the operator's date right, and Do_更新界面_公共属性 later forces it
                // off for a ticket that is not a draft.
                IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
                IsEnabled仓库 = true;

                //供应商
                BizResult<SupplierChoose> choose = Biz_所有业务.doc_供应商.Query_默认供应商();
                if (!string.IsNullOrEmpty(choose.ErrorMessage)) { Toast(choose.ErrorMessage); return; }
                if (choose.Result_Data != null)
                {
                    // With no default supplier the value stays null, and adding goods or saving is
                    // refused until one is chosen.
                    Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierQuery(choose.Result_Data);
                }
                //员工
                BizResult<IList<Employee>> emploteeTemp = Biz_所有业务.doc_员工.Query_员工(EmployeeType.业务员和采购员);
                if (!string.IsNullOrEmpty(emploteeTemp.ErrorMessage)) { Toast(emploteeTemp.ErrorMessage); return; }
                if (emploteeTemp.Result_Data != null && emploteeTemp.Result_Data.Count > 0) {
                    Employes = new ObservableCollection<Employee>(emploteeTemp.Result_Data); }
                // The first employee is preselected; Employes stays null when the query returns no
                // rows.
                if (Employes != null && Employes.Count > 0) {
                    this.EmployeNow = Employes[0]; }
                //仓库
                this.Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(Biz_缓存资料.libList));
                if (Libs != null && Libs.Count > 0) {
                    this.Lib = Libs[0]; }
                //链锁模式的赋值
                if (global_Set.Instance.ChainModeLibID != 0)
                {
                    this.IsEnabled仓库 = false;
                    this.Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
                }

                //日期
                DateTime systemDate = DateTime.Now;
                // Only the date part is kept, so a new ticket is dated at midnight of today.
                PiaoDate = systemDate.Date;
                //如果传入参数为Query_PiaoIn_ByID类型，则说明是修改票信息
                if ((navigationData != null) && ( navigationData.GetType() == typeof(Query_PiaoIn_ByID)))
                {
                    Is_新增票 = false;
                    // Shown here first, then set again from the draft state inside Do_更新界面_公共属性.
                    foreach (Menubtn menu in MenubtnLists) { menu.Is_是否显示 =true; }
                    this.Do_更新界面_公共属性((Query_PiaoIn_ByID)navigationData);
                }
                //否则就是新建票
                else if (navigationData==null)
                {
                    // A new ticket is always a draft; its menu is hidden because no stored ticket
                    // exists to delete yet.
                    Is_新增票 = Is草稿票 = true;
                    foreach (Menubtn menu in MenubtnLists) { menu.Is_是否显示 = false ; }
                }

                //必须要放到最后，否则第一次进入窗口会上面两个出发选择供应商和选择商品，咋这里就会监听到，造成不必要的麻烦
                do_接收消息_选中供应商_删除帐_更新帐_审核收款();
            }
            finally { this.IsBusy = false; }
        }
        /// <summary>
        /// The single option asks for confirmation before checking draft state, deletes the stored
        /// ticket, then closes the page.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption[] {
               new ActionSheetOption("删除草稿票", async () => {
                   if ( await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消") == false) { return; }
                   if (Is草稿票 == false) { Toast("已审核的票不允许删除");return; }
                   string back = do_删除票帐();
                   if ( !string.IsNullOrEmpty(back)) { Toast(back); return; }
                   await Service_界面跳转.CloseWindows();
                   // Sent after closing so the list of new tickets reloads without the deleted
                   // one.
                   MessagingCenter.Send(this, "RefreshPiaoInTuiHuoNew");
               })
               });
        }
        /// <summary>
        /// Returns false to keep the page open when deleting or saving a draft fails, and true
        /// otherwise. An exception is logged and still lets the page close, while a failure return
        /// leaves the subscriptions active so the page keeps working.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            try
            {
                IsBusy = true;
                //草稿票就删除帐，其他就保存起来
                if (Is草稿票)
                {
                    // A draft with no lines is deleted instead of saved; a draft that was never
                    // stored has 入库票ID 0 or no inPiaoInfo, so do_删除票帐 does nothing and returns "".
                    if (InZhangInfos == null || InZhangInfos.Count == 0)
                    {
                        string back = do_删除票帐();
                        if (!string.IsNullOrEmpty(back)) { Toast(back); return false; }
                        do_注销消息_选中供应商_删除帐_更新帐_审核收款();
                        return true;
                    }
                    // SaveOnly stores the ticket without the reload that auditing requests.
                    BizResult<int> hasQuery = do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType.SaveOnly, this.Is_新增票);
                    if (!string.IsNullOrEmpty(hasQuery.ErrorMessage)) { Toast(hasQuery.ErrorMessage); return false; }
                    MessagingCenter.Send(this, "RefreshPiaoInTuiHuoNew");
                }
                // Reached for a saved draft and for a ticket that is not a draft; the latter is
                // closed without saving.
                do_注销消息_选中供应商_删除帐_更新帐_审核收款();
            }
            catch (System.Exception error) { AppLog.Write("关闭采购单编辑窗口出错:" + error.Message); }
            finally { this.IsBusy = false; }
            return true;
        }

        /// <summary>
        /// 界面逻辑
        /// </summary>
        public bool is允许编辑仓库()
        {
            if (InZhangInfos == null || InZhangInfos.Count == 0) { return true; }
            return false;
        }
        /// <summary>
        /// InZhangInfos must be assigned before is允许编辑仓库 runs. The employee is looked up by the
        /// stored 采购员 name only when Employes has entries, otherwise the current EmployeNow is
        /// kept.
        /// </summary>
        private void Do_更新界面_公共属性(Query_PiaoIn_ByID allInfo) //修改属性
        {
            inPiaoInfo = allInfo.piao;

            // Builds a new collection from the loaded lines, so later edits change the bound
            // collection rather than allInfo.zhang.
            InZhangInfos = new ObservableCollection<Query_ZhangIn>(new List<Query_ZhangIn>(allInfo.zhang));
            IsEnabled仓库 = is允许编辑仓库();
            Supplier = allInfo.supplier;
            if (Employes != null && Employes.Count > 0) { EmployeNow = Biz_所有业务.doc_员工.get_员工_By_姓名(new List<Employee>(Employes), inPiaoInfo.采购员); }
            Lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Libs, inPiaoInfo.仓库ID);
            PiaoDate = inPiaoInfo.日期;
            单据号 = inPiaoInfo.单据号;
            // The ticket counts as a draft only when 票状态 equals the enum name of 草稿.
            Is草稿票 = inPiaoInfo.票状态 == Enum_票状态.草稿.ToString() ? true : false;

            foreach (Menubtn menu in MenubtnLists) { menu.Is_是否显示 = Is草稿票; }

            // Both locks are forced off for a ticket that is not a draft, whatever the operator's
            // rights or the line count.
            if (!Is草稿票)
            {
                IsEnabled日期 = false;
                IsEnabled仓库 = false;
            }

            do_刷新下方合计信息();
        }
        /// <summary>
        /// 品种数 is the line count, not distinct products: two lines of the same product give 2.
        /// Amount and quantity are summed by the business layer over a snapshot list. InZhangInfos
        /// must not be null here.
        /// </summary>
        private void do_刷新下方合计信息()
        {
            品种数 = InZhangInfos.Count;
            入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(this.InZhangInfos));
            总数量 = Biz_所有业务.libIn_查询.get_总入库数量(new List<Query_ZhangIn>(this.InZhangInfos));
        }
        /// <summary>
        /// Mirrors the four subscriptions in do_接收消息_选中供应商_删除帐_更新帐_审核收款; the generic types must
        /// match for each Unsubscribe to take effect.
        /// </summary>
        private void do_注销消息_选中供应商_删除帐_更新帐_审核收款()
        {
            MessagingCenter.Unsubscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "DeleteZhangIn");
            MessagingCenter.Unsubscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn");
            MessagingCenter.Unsubscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangIn");
            MessagingCenter.Unsubscribe<PayInLibTuiHuoViewModel, 审核收付款>(this, "AuditPiaoInTuiHuo");
        }

        /// <summary>
        /// 消息类
        /// </summary>
        private void Event_UpdateSupplier(object obj) //根据对象修改属性
        {
            if (obj == null) { return; }
            BizResult<SupplierAndType> back = Biz_所有业务.doc_供应商.Query_Supplier_byID(((SupplierChoose)obj).供应商ID);
            if (!string.IsNullOrEmpty(back.ErrorMessage)) { Service_对话框.Toast(back.ErrorMessage); return; }
            Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierQuery(back.Result_Data.supplier);
        }
        /// <summary>
        /// Two handlers share the "SaveZhangIn" name and are told apart by sender type: the line
        /// editor sends one Query_ZhangIn, while the goods picker sends a collection.
        /// </summary>
        private void do_接收消息_选中供应商_删除帐_更新帐_审核收款()
        {
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "DeleteZhangIn", async (sender, arg) =>
            {
                if (arg == null) { Toast("传入采购明细错误"); return; }
                // Delegates to the command, so the draft check and the total refresh apply to
                // editor deletions too.
                DeleteZhangIn_Command.Execute(arg);
            });
            MessagingCenter.Subscribe<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangIn", async (sender, arg) =>
            {
                if (arg == null || (arg.GetType() != typeof(Query_ZhangIn))) { Toast("传入参数失败"); return; }
                Query_ZhangIn zhang = arg;
                if (InZhangInfos == null) { InZhangInfos = new ObservableCollection<Query_ZhangIn>(); }

                // An edited line replaces its match in place; a line with no match is appended.
                // Totals are then recomputed.
                if (Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(InZhangInfos), zhang))
                {
                    int index = Biz_所有业务.libIn_查询.getIndex( new List<Query_ZhangIn>(InZhangInfos), zhang);
                    if (index<0) { Toast("保存采购明细失败"); return; }
                    InZhangInfos[index] = zhang;
                }
                else { InZhangInfos.Add(zhang); }
                do_刷新下方合计信息();
            });
            MessagingCenter.Subscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn", async (sender, arg) => {
                if (arg == null) { Toast("传入采购明细错误"); return; }
                ObservableCollection<Query_ZhangIn> list = arg;
                // An empty batch changes nothing and leaves totals untouched.
                if (list.Count < 1) { return; }
                foreach (Query_ZhangIn zhng in list)
                {
                    if (InZhangInfos == null || InZhangInfos.Count == 0 || !Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(this.InZhangInfos), zhng))
                    {
                        if (InZhangInfos == null) { InZhangInfos = new ObservableCollection<Query_ZhangIn>(); }
                        InZhangInfos.Add(zhng);
                    }
                    else
                    {
                        int index = Biz_所有业务.libIn_查询.getIndex(InZhangInfos, zhng);
                        // Returning here leaves lines applied earlier in the same batch in place,
                        // without recomputing totals or the Lib lock.
                        if (index < 0) { Toast("获取更新帐信息失败"); return; }
                        InZhangInfos[index] = zhng;
                    }
                }
                // Lib locks as soon as the batch adds any line.
                IsEnabled仓库 = is允许编辑仓库();
                do_刷新下方合计信息();
            });
            // Completes the audit started by AuditPiao_Command. The payment page must send exactly
            // one 票付款明细 entry, whose 票ID names the ticket.
            MessagingCenter.Subscribe<PayInLibTuiHuoViewModel, 审核收付款>(this, "AuditPiaoInTuiHuo", async (sender, arg) =>
            {
                if ( arg == null || (arg.GetType() != typeof(审核收付款))) { Toast("审核参数错误"); return; }

                IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");
                Task task = new Task(async () => {
                    using (progress)
                    {
                        审核收付款 审核 = arg;
                        if (审核.票付款明细 == null || 审核.票付款明细.Length != 1) { Toast("审核参数错误"); return; }
                        Buy_ShouFuKuan fukuanTemp = new Buy_ShouFuKuan();
                        fukuanTemp.总金额 = 审核.金额; fukuanTemp.优惠额 = 审核.优惠额;fukuanTemp.备注 = 审核.备注;fukuanTemp.日期 = 审核.日期;
                        // Both 收款人 and 付款人 take the 付款人 value from the payment page.
                        fukuanTemp.收款人 = 审核.付款人;fukuanTemp.付款人 = 审核.付款人;

                        ShouFuKuan_MingXi fukuanMingXiTemp = new ShouFuKuan_MingXi();
                        fukuanMingXiTemp.付款方式 = 审核.付款方式;fukuanMingXiTemp.资产分类ID = 审核.资产分类ID;fukuanMingXiTemp.金额 = 审核.金额;
                        fukuanMingXiTemp.优惠额 = 审核.优惠额;
                        // 使用预付款 is decided by is供应商预付款 from the chosen 付款方式 and 资产分类ID.
                        fukuanMingXiTemp.使用预付款 = Biz_所有业务.finance_资金管理.is供应商预付款(new FinanceZiChan() { 名称 = fukuanMingXiTemp.付款方式, 资产分类ID = fukuanMingXiTemp.资产分类ID });
                        fukuanTemp.Add_收付款明细(fukuanMingXiTemp);

                        // The ticket ID comes from the message, not from inPiaoInfo, and benJiHao
                        // identifies this machine to the business layer.
                        BizResult<bool> back = Biz_所有业务.libIn_编辑.ShenHe_票(审核.票付款明细[0].票ID, fukuanTemp, global_Set.Instance.benJiHao);
                        if (!string.IsNullOrEmpty(back.ErrorMessage)) { Toast(back.ErrorMessage); return; }
                        if (back.Result_Data == false) { Toast("审核采购票失败"); return; }
                        // Cleared right after a successful audit, so editing stays blocked even if
                        // clearing the busy state fails below.
                        this.Is草稿票 = false;
                        Toast("审核采购票成功");

                        BizResult<bool> remove = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.采购, global_Set.Instance.benJiHao, 审核.票付款明细[0].票ID);
                        if (!string.IsNullOrEmpty(remove.ErrorMessage)) { Toast(remove.ErrorMessage); return; }

                        // Both ticket lists are told to reload. Subscriptions are dropped before
                        // the page closes so it stops reacting to further messages.
                        MessagingCenter.Send(this, "RefreshPiaoInTuiHuoNew");
                        MessagingCenter.Send(this, "RefreshPiaoInTuiHuoOld");
                        do_注销消息_选中供应商_删除帐_更新帐_审核收款();
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () => {
                            await Service_界面跳转.CloseWindows();
                        });
                    }
                });
                task.Start();
            });
        }
        /// <summary>
        /// Returns "" on success or when there is no stored ticket to delete, otherwise an error
        /// text; callers treat any non-empty result as failure.
        /// </summary>
        private string do_删除票帐()
        {
            if (inPiaoInfo != null && inPiaoInfo.入库票ID != 0 )
            {
                BizResult<bool> pandian = Biz_所有业务.libIn_编辑.Delete_票(inPiaoInfo.入库票ID);
                if (!string.IsNullOrEmpty(pandian.ErrorMessage)) { return pandian.ErrorMessage; }
                if (pandian.Result_Data == false) { return "删除草稿票失败"; }
            }
            return "";
        }

        /// <summary>
        /// 保存和检查,Is是否需要全部查询
        /// </summary>
        private BizResult<int> do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType savetype, bool is是否新增)
        {
            //检查
            if (Is草稿票 ==false) { return new BizResult<int>("只读状态，不允许保存"); }
            if (Supplier == null) { return new BizResult<int>("请选择供应商"); }
            if (Lib == null) { return new BizResult<int>("请选择仓库"); }
            if (InZhangInfos == null || InZhangInfos.Count == 0) { return new BizResult<int>("没有采购商品"); }
            //构造票
            SavePiaoIn p = new SavePiaoIn();
            // ID 0 marks a ticket that has never been stored.
            p.入库票ID = inPiaoInfo == null ? 0 : inPiaoInfo.入库票ID;
            p.供应商ID = Supplier.供应商ID;
            p.入库方式 = Enum_PiaoIn入库方式.采购进货.ToString();
            p.仓库ID = Lib.仓库ID;
            p.日期 = PiaoDate;
            p.单据号 = 单据号;
            p.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;
            p.采购员 = EmployeNow == null ? "" : EmployeNow.姓名;
            p.品种数 = InZhangInfos.Count;
            // The amount is recomputed from the lines here rather than taken from the 入库金额
            // property.
            p.入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(InZhangInfos));
            //构造和查询帐
            IList<SaveZhangIn> zhangs = new List<SaveZhangIn>();
            foreach (Query_ZhangIn zhang in InZhangInfos)
            {
                SaveZhangIn z = new SaveZhangIn();
                z.入库帐ID = zhang.入库帐ID; z.商品ID = zhang.商品ID;
                z.数量 = zhang.数量; z.进价 = zhang.进价; z.金额 = zhang.金额;z.批号 = zhang.批号;
                // 有效期 is always sent as a non-null value.
                z.有效期 = new DateTime?(zhang.有效期);z.帐备注 = zhang.帐备注;z.帐供应商ID = zhang.帐供应商ID;
                zhangs.Add(z);
            }
            //保存票帐
            int affectCount = 0;
            // affectCount is filled through ref and is checked before ErrorMessage, so a zero
            // count returns "保存失败" whatever the business error says.
            BizResult<int> hasQuery = Biz_所有业务.libIn_编辑.Save_票(p, zhangs, savetype, is是否新增, global_Set.Instance.benJiHao, ref affectCount);
            if (affectCount==0) { return new BizResult<int>("保存失败"); }
            if (!string.IsNullOrEmpty(hasQuery.ErrorMessage)) { return new BizResult<int>(hasQuery.ErrorMessage); }

            // Only a ticket that was never stored gets its new ID recorded, which lets do_删除票帐
            // delete it and the next save reuse it.
            if (inPiaoInfo == null) { inPiaoInfo = new PiaoIn(); inPiaoInfo.入库票ID = hasQuery.Result_Data; }
            Is_新增票 = false;
            return new BizResult<int>(hasQuery.Result_Data);
        }
    }
}
