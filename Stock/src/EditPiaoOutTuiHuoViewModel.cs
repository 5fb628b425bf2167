/*
 * Backs a page that edits one sales-return ticket (销售方式 "销售退货"): InitializeAsync loads
 * salespeople, warehouses and the default customer, then either opens an existing ticket through
 * show_票帐 or starts a new draft, and finally subscribes to MessagingCenter messages. Line items
 * live in OutZhangInfos; messages from the goods-selection and line-edit view models add, replace
 * (matched by Guid) or remove them, and each change is followed by refresh_合计. Save turns the
 * screen state into a SavePiaoOut plus SaveZhangOut list. Auditing is two-step: AuditPiao_Command
 * saves, marks the ticket busy and opens the payment window, whose "AuditPiaoOutTuiHuo" message
 * performs ShenHe_票, clears the busy state and closes the page. Is草稿票 gates every edit command.
 */
using Acr.UserDialogs;
using Business;
using Business.公共;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;


namespace Stock
{
    /// <summary>
    /// Every bound value is a property that raises OnPropertyChanged, so the page follows each
    /// assignment made by commands, message handlers and show_票帐.
    /// </summary>
    public class EditPiaoOutTuiHuoViewModel : ViewModelBase
    {

        /// <summary>
        /// 新增票
        /// </summary>
        bool _Is_新增票;
        /// <summary>
        /// True only while the ticket has never been stored; Save passes it to Save_票 as is是否新增 and
        /// sets it false after the first successful save, so later saves update the same ticket.
        /// </summary>
        public bool Is_新增票
        {
            set
            {
                _Is_新增票 = value;
                this.OnPropertyChanged("Is_新增票");
            }
            get
            {
                return _Is_新增票;
            }
        }

        string _单据号;
        /// <summary>
        /// Copied into SavePiaoOut.单据号 on save and loaded back from an opened ticket.
        /// </summary>
        public string 单据号
        {
            set
            {
                _单据号 = value;
                this.OnPropertyChanged("单据号");
            }
            get
            {
                return _单据号;
            }
        }

        DateTime _PiaoDate;
        /// <summary>
        /// Starts as today's date with no time part; it is written into the saved ticket and also
        /// into Sale_ShouKuan.日期 when the payment completes the audit. isSave rejects
        /// DateTime.MinValue.
        /// </summary>
        public DateTime PiaoDate
        {
            set
            {
                _PiaoDate = value;
                this.OnPropertyChanged("PiaoDate");
            }
            get
            {
                return _PiaoDate;
            }
        }


        CustomerQuery _customer;
        /// <summary>
        /// Set from the default customer, from the selection dialog, or rebuilt in show_票帐; its
        /// 顾客ID is passed to goods selection, line editing and Save.
        /// </summary>
        public CustomerQuery Customer
        {
            set
            {
                _customer = value;
                this.OnPropertyChanged("Customer");
            }
            get
            {
                return _customer;
            }
        }

        /// <summary>
        /// 业务员
        /// </summary>
        ObservableCollection<Employee> _employes;
        /// <summary>
        /// Filled only when the salesperson query returns at least one employee; otherwise it stays
        /// null and SwitchCustomer and show_票帐 leave EmployeNow unchanged.
        /// </summary>
        public ObservableCollection<Employee> Employes
        {
            set
            {
                _employes = value;
                this.OnPropertyChanged("Employes");
            }
            get
            {
                return _employes;
            }
        }

        /// <summary>
        /// 业务员
        /// </summary>
        Employee _employeNow;
        /// <summary>
        /// Audit refuses to run while this is null; Save writes an empty 业务员 name in that case.
        /// </summary>
        public Employee EmployeNow
        {
            set
            {
                _employeNow = value;
                this.OnPropertyChanged("EmployeNow");
            }
            get
            {
                return _employeNow;
            }
        }

        ObservableCollection<Lib> _libs;
        /// <summary>
        /// Non-stopped warehouses from the cache plus one synthetic "(全部仓库)" entry with 仓库ID 0
        /// appended at the end.
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            set
            {
                _libs = value;
                this.OnPropertyChanged("Libs");
            }
            get
            {
                return _libs;
            }
        }

        Lib _libNow;
        /// <summary>
        /// Its 仓库ID becomes 退入仓库ID when saving, so the synthetic entry saves 0.
        /// </summary>
        public Lib LibNow
        {
            set
            {
                _libNow = value;

                this.OnPropertyChanged("LibNow");
            }
            get
            {
                return _libNow;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        string _备注;
        public string 备注
        {
            set
            {
                _备注 = value;
                this.OnPropertyChanged("备注");
            }
            get
            {
                return _备注;
            }
        }
        /// <summary>
        /// 票
        /// </summary>
        PiaoOut _outpiao;
        /// <summary>
        /// Null until the ticket is first saved or an existing one is opened; its 销售票ID identifies
        /// the ticket for delete, audit, cancel-audit and busy-state calls.
        /// </summary>
        public PiaoOut outpiao
        {
            set
            {
                _outpiao = value;
                this.OnPropertyChanged("outpiao");
            }
            get
            {
                return _outpiao;
            }
        }

        /// <summary>
        /// 是草稿票
        /// </summary>
        bool _Is草稿票;
        /// <summary>
        /// True for a new ticket and for opened tickets whose 票状态 is "草稿", set false after a
        /// successful audit; edit commands return silently when it is false, and cancel-audit acts
        /// only when it is false.
        /// </summary>
        public bool Is草稿票
        {
            set
            {
                _Is草稿票 = value;
                this.OnPropertyChanged("Is草稿票");
            }
            get
            {
                return _Is草稿票;
            }
        }

        /// <summary>
        /// 销售帐
        /// </summary>
        ObservableCollection<ZhangOutQuery> _outZhangInfos;
        /// <summary>
        /// Line items shown on the page; entries are matched by Guid when messages replace or
        /// remove them.
        /// </summary>
        public ObservableCollection<ZhangOutQuery> OutZhangInfos
        {
            set
            {
                _outZhangInfos = value;
                this.OnPropertyChanged("OutZhangInfos");
            }
            get
            {
                return _outZhangInfos;
            }
        }

        bool _IsEnabled日期;
        /// <summary>
        /// Comes from the operator's date-change right and is forced false when a non-draft ticket
        /// is shown.
        /// </summary>
        public bool IsEnabled日期
        {
            set
            {
                _IsEnabled日期 = value;
                this.OnPropertyChanged("IsEnabled日期");
            }
            get
            {
                return _IsEnabled日期;
            }
        }

        bool _IsEnabled仓库;
        /// <summary>
        /// Turned off in chain mode and for non-draft tickets.
        /// </summary>
        public bool IsEnabled仓库
        {
            set
            {
                _IsEnabled仓库 = value;
                this.OnPropertyChanged("IsEnabled仓库");
            }
            get
            {
                return _IsEnabled仓库;
            }
        }

        int _品种数;
        /// <summary>
        /// 品种数, 总数量 and 金额 are only written by refresh_合计, which recomputes them from
        /// OutZhangInfos.
        /// </summary>
        public int 品种数
        {
            set
            {
                _品种数 = value;
                this.OnPropertyChanged("品种数");
            }
            get
            {
                return _品种数;
            }
        }
        decimal _总数量;
        public decimal 总数量
        {
            set
            {
                _总数量 = value;
                this.OnPropertyChanged("总数量");
            }
            get
            {
                return _总数量;
            }
        }
        decimal _金额;
        public decimal 金额
        {
            set
            {
                _金额 = value;
                this.OnPropertyChanged("金额");
            }
            get
            {
                return _金额;
            }
        }



        /// <summary>
        /// The single menu button opens the same action sheet as OnEvent_请求弹出菜单列表; it is hidden for
        /// a new ticket and shown once the ticket is opened or saved.
        /// </summary>
        public EditPiaoOutTuiHuoViewModel()
        {
            MenubtnLists.Add(new Menubtn("whitedelete.png", true, DeletePiaoOut_Command));
        }


        /// <summary>
        /// Order matters: employees are loaded before any salesperson is chosen, warehouses before
        /// show_票帐 looks one up, and message subscription comes last.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {

            // Date editing depends on the operator right; show_票帐 may turn it off again for
            // non-draft tickets.
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            IsEnabled仓库 = true;
            BizResult<IList<Employee>> employes = Biz_所有业务.doc_员工.Query_员工(EmployeeType.业务员);
            // An employee-query error returns here, so warehouses, customer, navigation handling
            // and message subscriptions are all skipped.
            if (!String.IsNullOrEmpty(employes.ErrorMessage))
            {
                Toast(employes.ErrorMessage);
                return;
            }
            if (employes.Result_Data != null && employes.Result_Data.Count > 0)
            {
                Employes = new ObservableCollection<Employee>(employes.Result_Data);
            }
            if (Employes != null && Employes.Count > 0)//默认业务员
            {
                EmployeNow = Employes[0];
            }


            // Customer is only assigned further down in this method, so unless it was already set
            // this call returns without changes.
            SwitchCustomer();

            Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(Biz_缓存资料.libList));
            if (Libs == null)
            {
                Libs = new ObservableCollection<Lib>();
            }
            // Added after the real warehouses so the default below picks it: with three real
            // warehouses, Libs.Count is 4 and index 3 is "(全部仓库)" with ID 0.
            Libs.Add(new Lib() { 仓库名称 = "(全部仓库)", 仓库ID = 0 });
            if (Libs != null && Libs.Count > 0)
            {
                //默认分仓
                LibNow = Libs[Libs.Count - 1];
            }
            // A nonzero ChainModeLibID locks the page to that warehouse; the same ID is sent as
            // 强制仓库ID in Save.
            if (global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                LibNow = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }

            PiaoDate = DateTime.Now.Date;

            // An error here also returns before the navigation argument is handled and before
            // messages are subscribed.
            BizResult<CustomerQuery> customer = Biz_所有业务.doc_顾客.Query_默认顾客();
            if (!String.IsNullOrEmpty(customer.ErrorMessage))
            {
                Toast(customer.ErrorMessage);
                return;
            }
            Customer = customer.Result_Data;

            // The type must match exactly; any other non-null argument matches neither branch,
            // leaving Is草稿票 false so edit commands do nothing.
            if (navigationData != null && navigationData.GetType() == typeof(PiaoOutZhangOutCustomerQuery))//是根据单据请求进入
            {
                Is_新增票 = false;
                foreach (Menubtn item in MenubtnLists)
                {
                    item.Is_是否显示 = true;
                }
                show_票帐((PiaoOutZhangOutCustomerQuery)navigationData);
            }
            else if (navigationData == null)
            {
                // A new ticket starts as a draft with its menu buttons hidden until the first
                // save.
                Is_新增票 = true;
                Is草稿票 = true;
                foreach (Menubtn item in MenubtnLists)
                {
                    item.Is_是否显示 = false;
                }
            }
            // Paired with do_注销消息, which OnEvent_关闭页 calls when it finishes successfully.
            do_注册消息();

        }

        /// <summary>
        /// 关闭页面时保存或删除草稿票
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // Only a draft is touched: with no lines any stored ticket is deleted, otherwise it is
            // saved as a draft; any failure returns false before messages are unsubscribed.
            if (Is草稿票)
            {
                if (OutZhangInfos == null || OutZhangInfos.Count == 0)
                {
                    if (!Delete_票().Result_Data)
                    {
                        return false;
                    }
                }
                else
                {
                    // Is_新增票 decides whether Save_票 inserts a new ticket or updates the stored
                    // one.
                    BizResult<int> saveresult = Save(Business.Enum_SaveType.保存草稿, Is_新增票);
                    if (!String.IsNullOrEmpty(saveresult.ErrorMessage))
                    {
                        Toast(saveresult.ErrorMessage);
                        return false;
                    }
                    if (saveresult.Result_Data == 0)
                    {
                        Toast("保存草稿票失败");
                        return false;
                    }
                }
                // Tells listeners of "RefreshPiaoOutNew" that the draft was stored or removed.
                MessagingCenter.Send(this, "RefreshPiaoOutNew");
            }
            do_注销消息();
            return true;
        }

        /// <summary>
        /// 弹出菜单
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            // A draft offers print and delete-draft; an audited ticket offers print and
            // cancel-audit instead.
            if (Is草稿票)
            {
                Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption[]
                {
                    new ActionSheetOption("打印", () => { Print_Command.Execute(null); }),
                    new ActionSheetOption("删除草稿", () => { DeletePiao_Command.Execute(null); })
                });
                return;
            }
            Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption[]
            {
                new ActionSheetOption("打印", () => { Print_Command.Execute(null); }),
                new ActionSheetOption("反审核", () => { CancelAuditPiao_Command.Execute(null); })
            });
        }

        public ICommand ChooseCustomer_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The customer can change only on a draft with no lines, because existing
                    // lines were picked and edited with the current 顾客ID.
                    if (!Is草稿票)
                    {
                        return;
                    }
                    if (OutZhangInfos != null && OutZhangInfos.Count != 0)
                    {
                        Toast("有销售明细不允许切换顾客");
                        return;
                    }
                    // When the dialog closes, Event_UpdateCustomer receives the chosen customer
                    // and re-picks the salesperson.
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(SelectCustomerViewModel), null, "", false).Event_CloseWindow += Event_UpdateCustomer;
                 
                });
            }

        }

        /// <summary>
        /// 审核票
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Auditing needs a draft, a salesperson and the operator's audit right,
                    // checked in that order.
                    if (!Is草稿票)
                    {
                        return;
                    }

                    if (EmployeNow == null)
                    {
                        Toast("业务员未填写，无法审核");
                        return;
                    }
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
                    {
                        Toast("没有单据审核权，不能审核");
                        return;
                    }


                    // The loading dialog is disposed by the using block inside the background
                    // task, so it closes on every return path there.
                    IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");


                    // The work runs on a started Task: save with 审核销售, mark the ticket busy for
                    // this machine (benJiHao), reload it from the business layer, show it, then
                    // open the payment window.
                    Task work = new Task(async () =>
                    {
                        using (progress)
                        {
                            // A zero ticket ID after save is treated as failure even when no error
                            // message is returned.
                            BizResult<int> saveresult = Save(Business.Enum_SaveType.审核销售, Is_新增票);
                            if (!String.IsNullOrEmpty(saveresult.ErrorMessage))
                            {
                                Toast(saveresult.ErrorMessage);
                                return;
                            }
                            if (saveresult.Result_Data == 0)
                            {
                                Toast("保存草稿票失败");
                                return;
                            }
                            // The busy state set here is cleared by the "AuditPiaoOutTuiHuo"
                            // handler once payment completes the audit.
                            BizResult<bool> busyResult = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售退货票, global_Set.Instance.benJiHao, saveresult.Result_Data);
                            if (!String.IsNullOrEmpty(busyResult.ErrorMessage))
                            {
                                Toast(busyResult.ErrorMessage);
                                return;
                            }
                            if (!busyResult.Result_Data)
                            {
                                Toast("设置票忙状态失败");
                                return;
                            }
                            // Reloading replaces the screen with the stored ticket, its customer
                            // and lines before payment starts.
                            BizResult<PiaoOutZhangOutCustomerQuery> outPiaoInfo = Biz_所有业务.libOut_查询.Query_一张销售单(saveresult.Result_Data);
                            if (!String.IsNullOrEmpty(outPiaoInfo.ErrorMessage))
                            {
                                Toast(outPiaoInfo.ErrorMessage);
                                return;
                            }
                            show_票帐(outPiaoInfo.Result_Data);
                            // Payment parameters cover the whole return: a ticket with 销售金额 120
                            // gives 总应收付金额 120 and one entry of 120 against that 销售票ID, with the
                            // customer's 预收款 as prepaid amount.
                            收付款_窗口传参 付款实始化 = new 收付款_窗口传参();
                            付款实始化.关联单位ID = outPiaoInfo.Result_Data.piao.顾客ID;
                            付款实始化.单位名称 = outPiaoInfo.Result_Data.customer.顾客名称;
                            付款实始化.预收付金额 = outPiaoInfo.Result_Data.customer.预收款;
                            付款实始化.总应收付金额 = outPiaoInfo.Result_Data.piao.销售金额;
                            付款实始化.Add票(new 收付款_采购销售票() { 收付款金额 = outPiaoInfo.Result_Data.piao.销售金额, 票ID = outPiaoInfo.Result_Data.piao.销售票ID });
                            // The window must be opened from the main thread because this code
                            // runs inside the background task.
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                await Service_界面跳转.ShowWindows(typeof(PayOutLibTuiHuoViewModel), 付款实始化, false, "销售退货收款");
                            });


                        }

                    });
                    work.Start();

                });
            }

        }

        /// <summary>
        /// 删除票
        /// </summary>
        public ICommand DeletePiao_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Only drafts can be deleted here; audited tickets use cancel-audit.
                    if (!Is草稿票)
                    {
                        return;
                    }

                    if (!await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消"))
                    {
                        return;
                    }


                    // Delete_票 reports success without any call when nothing is stored yet, so an
                    // unsaved draft just closes.
                    if (Delete_票().Result_Data)
                    {
                        MessagingCenter.Send(this, "RefreshPiaoOutNew");
                        await Service_界面跳转.CloseWindows();
                    }


                });
            }

        }


        /// <summary>
        /// 删除按钮
        /// </summary>
        public ICommand DeletePiaoOut_Command
        {
            get
            {
                // Routes the toolbar button to the same draft/audited action sheet.
                return new Command(async (obj) =>
                {
                    OnEvent_请求弹出菜单列表();
                });
            }

        }



        /// <summary>
        /// 编辑商品命令
        /// </summary>
        public ICommand EditGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (!Is草稿票)
                    {
                        return;
                    }
                    // Only an exact ZhangOutQuery row is accepted.
                    if (obj == null || obj.GetType() != typeof(ZhangOutQuery))
                    {
                        return;
                    }
                    EditZhangOutTuiHuoViewModel.EditZhangOutParameter 传参 = new EditZhangOutTuiHuoViewModel.EditZhangOutParameter();
                    // The dialog edits a clone, so the displayed row changes only when the
                    // "EditZhangOut" message replaces it by Guid.
                    传参.zhangOut = (ZhangOutQuery)((ZhangOutQuery)obj).Clone();
                    传参.顾客ID = Customer.顾客ID;
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangOutTuiHuoViewModel), 传参, "", true);

                });
            }

        }

        /// <summary>
        /// 添加商品命令
        /// </summary>
        public ICommand AddGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (!Is草稿票)
                    {
                        return;
                    }

                    // Goods selection needs a customer and a chosen warehouse, though the
                    // selection itself is sent 仓库ID 0.
                    if (Customer == null)
                    {
                        Toast("请先选择顾客");
                        return;
                    }
                    if (LibNow == null)
                    {
                        Toast("请选择仓库");
                        return;
                    }
                    PiaoOutSelectGoodsViewModel.Initparameter 参数 = new PiaoOutSelectGoodsViewModel.Initparameter();
                    参数.仓库ID = 0;
                    参数.顾客ID = Customer.顾客ID;
                    参数.选择商品类型 = PiaoOutSelectGoodsViewModel.SelectGoodsType.销售退货;
                    // Selected lines come back through the "EditZhangOut" message from
                    // PiaoOutSelectGoodsViewModel, handled in do_注册消息.
                    await Service_界面跳转.ShowWindows(typeof(PiaoOutSelectGoodsViewModel), 参数, false, "选择商品");
                });
            }

        }

        public ICommand DeleteGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (!Is草稿票)
                    {
                        return;
                    }
                    if (obj == null || obj.GetType() != typeof(ZhangOutQuery))
                    {
                        return;
                    }
                    // Looks the row up by Guid in a copy of the list and removes the instance
                    // found; totals are recomputed even when nothing matched.
                    ZhangOutQuery 帐 = Biz_所有业务.libOut_查询.get_By_GUID(new List<ZhangOutQuery>(OutZhangInfos), ((ZhangOutQuery)obj).Guid);
                    if (帐 != null)
                    {
                        OutZhangInfos.Remove(帐);
                    }
                    refresh_合计();
                });
            }
        }

  

        public ICommand CancelAuditPiao_Command
        {
            get
            {
                return new Command(async (o) =>
                {
                    // Cancel-audit applies only to a stored, non-draft ticket and needs the
                    // operator's cancel-audit right plus confirmation.
                    if (Is草稿票)
                    {
                        return;
                    }
                    if (outpiao.销售票ID == 0)
                    {
                        return;
                    }
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据反审核权())
                    {
                        Toast("没有单据反审核权,不能反审核");
                        return;
                    }
                    if (!await ShowConfirmAsync("确定反审核吗?", "提示", "确定", "取消"))
                    {
                        return;
                    }
                    // Only ErrorMessage is checked; on success three refresh messages go out and
                    // the page closes.
                    BizResult<bool> result = Biz_所有业务.libOut_编辑.FanShenHe_票(outpiao.销售票ID);
                    if (!String.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage); return;
                    }
                    MessagingCenter.Send(this, "RefreshMainFromPiaoOutTuiHuo");
                    MessagingCenter.Send(this, "RefreshPiaoOutNew");
                    MessagingCenter.Send(this, "RefreshPiaoOutOld");

                    this.ClosingWindows_Command.Execute(null);
                });
            }

        }

        /// <summary>
        /// 打印
        /// </summary>
        public ICommand Print_Command
        {
            get
            {
                return new Command(async (o) =>
                {
                    // Printing needs the ticket, at least one line and a configured printer.
                    if (outpiao == null || OutZhangInfos == null || OutZhangInfos.Count == 0)
                    {
                        Toast("销售票帐错误，不能打印"); return;
                    }
                    if (global_Set.Instance.printerConfig == null)
                    {
                        Toast("请先设置打印机");
                        return;
                    }

                    // Change is cash received minus amount due: 收银 100 and 收款额 85 print 15.
                    decimal 找零 = outpiao.收银 - outpiao.收款额;

                    Business.DataType DataType = new Business.DataType();
                    PrintUtil printUtil = null;

                    printUtil = new PrintUtil(global_Set.Instance.printerConfig);
                    printUtil.addItem("日期", outpiao.日期.ToString());
                    printUtil.addItem("票号", outpiao.票号);
                    printUtil.addItem("顾客", Customer.顾客名称);
                    foreach (var item in OutZhangInfos)
                    {

                        var temp = item;
                        if (temp.条码 == null)
                        {
                            // Lines without a barcode print "无" in that column.
                            temp.条码 = "无";
                        }

                        printUtil.addItem(temp.品名, temp.卖价, temp.数量, temp.单位, temp.条码);
                    }
                    // Each summary row pairs two label/value items, with amounts formatted by
                    // DataType.string_from_decimal plus "元".
                    printUtil.addItem("合计", DataType.string_from_decimal(outpiao.销售金额) + "元", "抹零", DataType.string_from_decimal(outpiao.优惠额) + "元");
                    printUtil.addItem("应收", DataType.string_from_decimal(outpiao.收款额) + "元", "实收", DataType.string_from_decimal(outpiao.收银) + "元");
                    printUtil.addItem("找零", DataType.string_from_decimal(找零) + "元", "积分", DataType.string_from_decimal(outpiao.本次积分));
                    printUtil.addItem("收款员", outpiao.收款员, "预收款余额", DataType.string_from_decimal(Customer.预收款) + "元");

                    Toast("正在打印请稍等...");
                    // Print returns an identifier that is handed with the printer config to the
                    // registered IDevice; the step is skipped when no implementation is
                    // registered.
                    string blueid = printUtil.Print();
                    var h = ToolHepler.Get_接口对应的实例<IDevice>();
                    if (h != null)
                    {
                        await h.GetBlueList(global_Set.Instance.printerConfig, blueid);
                    }

                });
            }

        }



        /// <summary>
        /// 检查是否已经保存
        /// </summary>
        /// <returns></returns>
        private BizResult<bool> isSave()
        {
            // Checks customer, lines, date and warehouse in that order and returns the first
            // failing message.
            if (Customer == null)
            {
                return new BizResult<bool>("请选择顾客", false);
            }
            if (OutZhangInfos == null || OutZhangInfos.Count == 0)
            {
                return new BizResult<bool>("请添加销售明细", false);
            }
            if (PiaoDate == DateTime.MinValue)
            {
                return new BizResult<bool>("请选择日期", false);
            }
            if (LibNow == null)
            {
                return new BizResult<bool>("请选择仓库");
            }
            return new BizResult<bool>(true);
        }



        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="savetype">保存类型</param>
        /// <param name="is是否新增">是否是新增</param>
        /// <returns></returns>
        private BizResult<int> Save(Business.Enum_SaveType savetype, bool is是否新增)
        {
            // Non-draft tickets are read-only, so audited tickets can never be saved again.
            if (!Is草稿票)
            {
                return new BizResult<int>("只读状态，不允许保存", 0);
            }

            BizResult < bool > isresult= isSave();
            // Validation messages are toasted here and the result carries only 0, so callers that
            // check Result_Data then show their own failure toast as well.
            if (!String.IsNullOrEmpty(isresult.ErrorMessage))
            {
                Toast(isresult.ErrorMessage);
                return new BizResult<int>(0);
            }
            if (!isresult.Result_Data)//检查保存是否失败
            {
                Toast("不能保存草稿单");
                return new BizResult<int>(0);
            }

            SavePiaoOut 票据 = new SavePiaoOut();
            // 0 means the ticket has never been stored.
            票据.销售票ID = outpiao == null ? 0 : outpiao.销售票ID;
            票据.销售方式 = "销售退货";
            票据.日期 = PiaoDate;
            票据.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;
            票据.业务员 = EmployeNow == null ? "" : EmployeNow.姓名;
            票据.备注 = 备注;
            票据.单据号 = 单据号;
            // Nonzero only in chain mode, matching the warehouse locked in InitializeAsync.
            票据.强制仓库ID = global_Set.Instance.ChainModeLibID;
            票据.退入仓库ID = LibNow.仓库ID;
            票据.顾客ID = Customer.顾客ID;
            // 品种数 is the line count, not a distinct-product count.
            票据.品种数 = OutZhangInfos.Count;

            IList<SaveZhangOut> 帐List = new List<SaveZhangOut>();
            foreach (var item in OutZhangInfos)
            {
                SaveZhangOut 帐 = new SaveZhangOut();
                帐.销售帐ID = item.销售帐ID;
                帐.仓库ID = item.仓库ID;
                帐.利润 = item.利润;
                帐.卖价 = item.卖价;
                帐.商品ID = item.商品ID;
                帐.帐备注 = item.帐备注;
                帐.序列号 = item.序列号;
                帐.成本金额 = item.成本金额;
                帐.批号 = item.批号;
                帐.折扣 = item.折扣;
                帐.数量 = item.数量;
                帐.有效期 = item.有效期;
                帐.赠品标志 = item.赠品标志;
                帐.进价 = item.进价;
                帐.销售金额 = item.销售金额;
                帐.帐供应商ID = item.帐供应商ID;
                // 折前售价 is taken from the line's 零售价.
                帐.折前售价 = item.零售价;
                帐List.Add(帐);
            }
            int 新票ID = 0;
            // Save_票 reports the stored ticket ID through 新票ID; a zero there is treated as failure
            // before the error message is looked at.
            BizResult<int> result = Biz_所有业务.libOut_编辑.Save_票(票据, 帐List, savetype, is是否新增, global_Set.Instance.benJiHao, ref 新票ID);

            if (新票ID == 0)
            {
                Toast("");
                return new BizResult<int>(0);

            }
            if (!String.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                // When the business layer returns an error the window is closed as well as
                // toasted.
                Service_界面跳转.CloseWindows();
                return new BizResult<int>(0);
            }


            // After a successful save the ticket is no longer new, so later saves update it and
            // the menu buttons appear.
            Is_新增票 = false;
            foreach (Menubtn item in MenubtnLists)
            {
                item.Is_是否显示 = true;
            }
            // A new PiaoOut holding only the returned ID is created when none exists, so later
            // delete and audit calls can find the ticket.
            if (outpiao == null)
            {
                outpiao = new PiaoOut();
                outpiao.销售票ID = result.Result_Data;
            }
            return result;

        }

        /// <summary>
        /// 界面事件禁止转移，否则报错
        /// </summary>
        /// <param name="arg"></param>
        private void Vm_event_DeleteRefreshZhang(object arg)
        {
            // Does the same as the "DeleteZhangOut" subscription: validate the argument, then run
            // DeleteGoods_Command.
            if (OutZhangInfos == null)
            {
                return;
            }
            if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
            {
                Toast("传入参数失败");
                return;
            }
            DeleteGoods_Command.Execute(arg);
            return;
        }

        /// <summary>
        /// Replaces the row with the same Guid in place or appends it: a Guid found at index 2
        /// overwrites OutZhangInfos[2].
        /// </summary>
        private void Vm_event_SaveRefreshZhang(object arg)
        {
            if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
            {
                Toast("传入参数失败");
                return;
            }
            ZhangOutQuery 帐 = (ZhangOutQuery)arg;
            if (OutZhangInfos == null)
            {
                OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
            }
            List<ZhangOutQuery> ls = new List<ZhangOutQuery>();
            ls.AddRange(OutZhangInfos);
            if (Biz_所有业务.libOut_查询.Is包含(new List<ZhangOutQuery>(OutZhangInfos), 帐.Guid))
            {
                int No = Biz_所有业务.libOut_查询.GetIndex(new List<ZhangOutQuery>(OutZhangInfos), 帐);
                if (No < 0)
                {
                    Toast("保存销售明细失败"); return;
                }
                OutZhangInfos[No] = 帐;
            }
            else
            {
                OutZhangInfos.Add(帐);
            }

            refresh_合计();
        }

        void do_注销消息()
        {

            // Removes the four subscriptions made in do_注册消息; the two "EditZhangOut" entries are
            // separate because their sender types differ.
            MessagingCenter.Unsubscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "DeleteZhangOut");
            MessagingCenter.Unsubscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "EditZhangOut");
            
            MessagingCenter.Unsubscribe<PayOutLibTuiHuoViewModel, Sale_ShouKuan>(this, "AuditPiaoOutTuiHuo");
            MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<ZhangOutQuery>>(this, "EditZhangOut");
        }

        private void Event_UpdateCustomer(object obj)
        {
            // Receives the dialog's selection and re-picks the salesperson for the new customer.
            Customer = (CustomerQuery)obj;
            SwitchCustomer();
        }

        void do_注册消息()
        {
            // Lines chosen in goods selection: each item whose Guid is not yet in the list is
            // appended, otherwise it replaces the existing row.
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<ZhangOutQuery>>(this, "EditZhangOut", async (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入明细错误");
                    return;
                }
                var 选择 = arg;
                if (选择.Count < 1)
                {
                    return;
                }
                foreach (var item in 选择)
                {
                    // A null or empty list skips the Guid lookup and appends directly.
                    if (OutZhangInfos == null || OutZhangInfos.Count == 0 || (!Biz_所有业务.libOut_查询.Is包含(new List<ZhangOutQuery>(OutZhangInfos), item.Guid)))
                    {
                        if (OutZhangInfos == null)
                        {
                            OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                        }


                        OutZhangInfos.Add(item);
                    }
                    else
                    {
                        int No = Biz_所有业务.libOut_查询.GetIndex(OutZhangInfos, item);
                        // A failed index lookup stops the loop, so remaining items are not applied
                        // and totals are not refreshed.
                        if (No < 0)
                        {
                            Toast("获取更新帐信息失败");
                            return;
                        }
                        OutZhangInfos[No] = item;
                    }

                }
                refresh_合计();
            });


            // Deletes requested from the line editor go through DeleteGoods_Command, which itself
            // ignores non-draft tickets.
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "DeleteZhangOut", (sender, arg) =>
            {
                if (OutZhangInfos == null)
                {
                    return;
                }
                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    Toast("传入参数失败");
                    return;
                }
                DeleteGoods_Command.Execute(arg);

            });

            // Saved edits from the line editor replace the row with the same Guid or are appended
            // when new.
            MessagingCenter.Subscribe<EditZhangOutTuiHuoViewModel, ZhangOutQuery>(this, "EditZhangOut", async (sender, arg) =>
            {
                if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                {
                    Toast("传入参数失败");
                    return;
                }
                ZhangOutQuery 帐 = arg;
                if (OutZhangInfos == null)
                {
                    OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                }
                List<ZhangOutQuery> ls = new List<ZhangOutQuery>();
                ls.AddRange(OutZhangInfos);
                if (Biz_所有业务.libOut_查询.Is包含(new List<ZhangOutQuery>(OutZhangInfos), 帐.Guid))
                {
                    int No = Biz_所有业务.libOut_查询.GetIndex(new List<ZhangOutQuery>(OutZhangInfos), 帐);
                    if (No < 0)
                    {
                        Toast("保存销售明细失败"); return;
                    }
                    OutZhangInfos[No] = 帐;
                }
                else
                {
                    OutZhangInfos.Add(帐);
                }

                refresh_合计();

            });

            // Sent by the payment window after AuditPiao_Command opened it; this completes the
            // audit.
            MessagingCenter.Subscribe<PayOutLibTuiHuoViewModel, Sale_ShouKuan>(this, "AuditPiaoOutTuiHuo", async (sender, arg) =>
            {
                if (arg == null || arg.GetType() != typeof(Sale_ShouKuan))
                {
                    return;
                }

                Sale_ShouKuan 审核收付款 = arg;
                // The payment takes the ticket's date, not today's.
                审核收付款.日期 = PiaoDate;

                IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");
                Task work = new Task(async () =>
                {
                    using (progress)
                    {

                        // Runs on a started Task with the loading dialog disposed at the end of
                        // the using block.
                        BizResult<bool> paychitemResult = Biz_所有业务.libOut_编辑.ShenHe_票(outpiao.销售票ID, 审核收付款, global_Set.Instance.benJiHao);
                        if (!String.IsNullOrEmpty(paychitemResult.ErrorMessage))
                        {
                            Toast(paychitemResult.ErrorMessage); return;
                        }
                        if (!paychitemResult.Result_Data)
                        {
                            Toast("审核销售单失败");
                            return;
                        }

                        Toast("审核销售票成功");
                        // From here the ticket is read-only, so closing the page no longer saves
                        // or deletes it.
                        Is草稿票 = false;

                        // Clears the busy state set before payment for this machine and ticket.
                        BizResult<bool> busresult = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售退货票, global_Set.Instance.benJiHao, outpiao.销售票ID);
                        if (!String.IsNullOrEmpty(busresult.ErrorMessage))
                        {
                            Toast(busresult.ErrorMessage);
                            return;
                        }
                        if (!busresult.Result_Data)
                        {
                            Toast("取消忙状态失败");
                            return;
                        }

                        MessagingCenter.Send(this, "RefreshMainFromPiaoOutTuiHuo");
                        MessagingCenter.Send(this, "RefreshPiaoOutNew");
                        MessagingCenter.Send(this, "RefreshPiaoOutOld");
                        // Unsubscribes before closing so this instance no longer handles later
                        // messages.
                        do_注销消息();
                        // Closing must happen on the main thread because this handler's work runs
                        // in a background task.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Service_界面跳转.CloseWindows();
                        });

                    }
                });
                work.Start();
            }
            );

        }

        /// <summary>
        /// 显示票
        /// </summary>
        /// <param name="piaoOutZhangOut"></param>
        /// <returns></returns>
        private bool show_票帐(PiaoOutZhangOutCustomerQuery piaoOutZhangOut)
        {
            // Only 顾客ID, 顾客名称 and 预收款 are copied into a new CustomerQuery, so other customer
            // fields keep their defaults for an opened ticket. Printing reads 预收款.
            var 票 = piaoOutZhangOut.piao;
            Customer = new CustomerQuery();
            Customer.顾客ID = piaoOutZhangOut.customer.顾客ID;
            Customer.顾客名称 = piaoOutZhangOut.customer.顾客名称;
            Customer.预收款 = piaoOutZhangOut.customer.预收款;
            // The salesperson is looked up by the ticket's 业务员 name only when salespeople were
            // loaded.
            if(Employes!=null&&Employes.Count>0)
            EmployeNow = Biz_所有业务.doc_员工.Query_员工(new List<Employee>(Employes), 票.业务员);
            // The warehouse is matched by 仓库ID; when none matches, LibNow keeps the default chosen
            // in InitializeAsync.
            Lib 仓 = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(new List<Lib>(Libs), 票.仓库ID);
            if (仓 != null)
            {
                LibNow = 仓;
            }
            备注 = 票.备注;

            // Only the status string "草稿" counts as a draft.
            Is草稿票 = 票.票状态 == "草稿" ? true : false;
            Is草稿票 = 票.票状态 == "草稿" ? true : false;

            // A non-draft ticket locks date and warehouse; a draft keeps the values set during
            // initialization.
            if (!Is草稿票)
            {
                IsEnabled日期 = false;
                IsEnabled仓库 = false;
            }
            PiaoDate = 票.日期;
            单据号 = 票.单据号;
            // Lines go into a new collection, and totals are recomputed from them.
            OutZhangInfos = new ObservableCollection<ZhangOutQuery>(piaoOutZhangOut.zhang);
            outpiao = 票;
            refresh_合计();
            return true;

        }

        /// <summary>
        /// 删除票 同时清除忙状态
        /// </summary>
        /// <returns>Result_Data为是否删除成功</returns>
        BizResult<bool> Delete_票()
        {
            // Only a stored ticket is deleted; with no stored ticket the method reports success
            // without any call.
            if (outpiao != null && outpiao.销售票ID != 0)
            {

                BizResult<bool> result = Biz_所有业务.libOut_编辑.Delete_票(outpiao.销售票ID);
                if (!String.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                if (!result.Result_Data)
                {
                    Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }
                // After the ticket is removed, its busy state for this machine is cleared.
                BizResult<bool> busresult = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, outpiao.销售票ID);
                if (!String.IsNullOrEmpty(busresult.ErrorMessage))
                {
                    Toast(busresult.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                return new BizResult<bool>(true);

            }
            return new BizResult<bool>(true);

        }

        void refresh_合计()
        {
            // Totals are reset first so a null list shows zeros.
            品种数 = 0;
            金额 = 0;
            总数量 = 0;
            if (OutZhangInfos != null)
            {
                品种数 = OutZhangInfos.Count;
                // Sums come from the business layer, computed over a copy of the lines.
                金额 = Biz_所有业务.libOut_查询.get_总销售额(new List<ZhangOutQuery>(OutZhangInfos));
                总数量 = Biz_所有业务.libOut_查询.get_总销售数量(new List<ZhangOutQuery>(OutZhangInfos));
            }
        }

        /// <summary>
        /// 根据顾客切换顾客相关业务员
        /// </summary>
        private void SwitchCustomer()
        {
            // Needs both a customer and at least one loaded salesperson, otherwise nothing
            // changes.
            if (Customer == null || Employes == null || Employes.Count == 0)
            {
                return;
            }
            // The customer's 默认业务员 is matched by name; when no match exists, or the customer is
            // named "默认顾客", the first salesperson is chosen.
            Employee emp = Biz_所有业务.doc_员工.get_员工_By_姓名(Employes, Customer.默认业务员);
            if (emp == null || Customer.顾客名称.Equals("默认顾客"))
            {
                EmployeNow = Employes[0];
            }
            else
            {
                EmployeNow = emp;
            }
        }

    }


}
