/*
 * Backs a page for creating, editing, approving, reverting and deleting one sales order, made of a
 * header and line rows, through the Business.Biz_所有业务 library. InitializeAsync loads employees and
 * the default customer, then either shows a stored order passed as Query_PiaoOutOrder_ByID or
 * starts a new draft when no data is passed. It then subscribes to messages through which the
 * goods-selection and line-edit pages add, replace or delete rows. Is草稿票 gates every editing
 * command, and Save maps the rows into SavePiaoOutOrder and SaveZhangOutOrder models and records
 * the returned order ID in piaoOutOrder. Closing a draft saves it, or deletes it when it has no
 * rows, before the subscriptions are dropped; approval, reverting and deletion broadcast refresh
 * messages.
 */
using Acr.UserDialogs;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Toast, ShowConfirmAsync, MenubtnLists, TitleView and ClosingWindows_Command are used
    /// unqualified but not declared here, and the class is not partial, so they come from
    /// ViewModelBase.
    /// </summary>
    class EditPiaoOutOrderViewModel:ViewModelBase
    {
        //菜单栏
        //草稿票菜单
        //删除

        //审核票菜单
        //反审核


        public EditPiaoOutOrderViewModel()
        {
            // The single menu button opens the action sheet built by OnEvent_请求弹出菜单列表;
            // InitializeAsync hides it for a new order and Save shows it again after the first
            // successful save.
            MenubtnLists.Add(new Menubtn("liebiao.png", true, Menu_Command));
        }

        private bool _Is_新增票;

        /// <summary>
        /// Passed to Save_票 as is是否新增. It is true only for a page opened with no navigation data,
        /// and Save clears it after the first successful save, so later saves go through as updates.
        /// </summary>
        public bool Is_新增票
        {
            get { return _Is_新增票; }
            set
            {
                _Is_新增票 = value;
                this.OnPropertyChanged("Is_新增票");
            }
        }

        private string _单据号;

        public string 单据号
        {
            get { return _单据号; }
            set
            {
                _单据号 = value;
                this.OnPropertyChanged("单据号");
            }
        }

        /// <summary>
        /// Current customer; its 顾客ID goes into every save and into the goods and line-edit pages,
        /// and its 默认业务员 drives SwitchCustomer.
        /// </summary>
        private Business.CustomerQuery _customer;
        public Business.CustomerQuery Customer
        {
            get { return _customer; }
            set
            {
                _customer = value;
                this.OnPropertyChanged("Customer");
            }
        }

        /// <summary>
        /// Ordinary employees loaded in InitializeAsync; when the query returns none this stays
        /// null, EmployeNow is never set, and approval is refused.
        /// </summary>
        private ObservableCollection<Business.Employee> _employes;

        public ObservableCollection<Business.Employee> Employes
        {
            get { return _employes; }
            set
            {
                _employes = value;
                this.OnPropertyChanged("Employes");
            }
        }

        /// <summary>
        /// Salesperson; saved as 经办人 by name, or as an empty string when null.
        /// </summary>
        private Business.Employee _employeNow;

        public Business.Employee EmployeNow
        {
            get { return _employeNow; }
            set
            {
                _employeNow = value;
                this.OnPropertyChanged("EmployeNow");
            }
        }

        private DateTime _交货日期;

        public DateTime 交货日期
        {
            get { return _交货日期; }
            set
            {
                _交货日期 = value;
                this.OnPropertyChanged("交货日期");
            }
        }

        private string _备注;

        public string 备注
        {
            get { return _备注; }
            set
            {
                _备注 = value;
                this.OnPropertyChanged("备注");
            }
        }

        /// <summary>
        /// True while the order is a draft; every editing command, Save and the close-time save
        /// require it, and CancelAuditPiao_Command requires it to be false.
        /// </summary>
        private bool _Is草稿票;

        public bool Is草稿票
        {
            get { return _Is草稿票; }
            set
            {
                _Is草稿票 = value;
                this.OnPropertyChanged("Is草稿票");
            }
        }
        /// <summary>
        /// Stored order header; null or an 订单票ID of 0 means nothing is stored yet, which Save,
        /// Delete_票 and CancelAuditPiao_Command all test.
        /// </summary>
        private Business.PiaoOutOrder _piaoOutOrder;

        public Business.PiaoOutOrder piaoOutOrder
        {
            get { return _piaoOutOrder; }
            set
            {
                _piaoOutOrder = value;
                this.OnPropertyChanged("piaoOutOrder");
            }
        }

        /// <summary>
        /// Line rows on the page; showPiao replaces the whole collection, while the message
        /// handlers and DeleteGoods_Command change it in place and then call refresh_合计.
        /// </summary>
        private ObservableCollection<Business.QueryZhangOutOrder> _outZhangInfos;

        public ObservableCollection<Business.QueryZhangOutOrder> OutZhangInfos
        {
            get { return _outZhangInfos; }
            set
            {
                _outZhangInfos = value;
                this.OnPropertyChanged("OutZhangInfos");
            }
        }

        /// <summary>
        /// This and the two totals below are derived only by refresh_合计; 品种数 is also copied into
        /// the save model.
        /// </summary>
        private int _品种数;

        public int 品种数
        {
            get { return _品种数; }
            set
            {
                _品种数 = value;
                this.OnPropertyChanged("品种数");
            }
        }

        private decimal _金额;

        public decimal 金额
        {
            get { return _金额; }
            set
            {
                _金额 = value;
                this.OnPropertyChanged("金额");
            }
        }

        /// <summary>
        /// Starts from the operator's date-change right and is forced false when an approved order
        /// is shown.
        /// </summary>
        private bool _IsEnabled日期;

        public bool IsEnabled日期
        {
            get { return _IsEnabled日期; }
            set
            {
                _IsEnabled日期 = value;
                this.OnPropertyChanged("IsEnabled日期");
            }
        }

        private decimal _总数量;

        public decimal 总数量
        {
            get { return _总数量; }
            set
            {
                _总数量 = value;
                this.OnPropertyChanged("总数量");
            }
        }

        public ICommand ChooseCustomer_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // Approved orders keep their customer, and a draft may switch only while it
                    // has no rows.
                    if (!Is草稿票)
                        return;

                    if (OutZhangInfos != null && OutZhangInfos.Count != 0)
                    {
                        Toast("有销售明细不允许切换顾客");
                        return;
                    }

                    // The chosen customer comes back through the dialog's Event_CloseWindow, which
                    // Event_UpdateCustomer turns into the new Customer and salesperson.
                    Service_界面跳转.ShowDialog(TitleView, typeof(SelectCustomerViewModel),
                        null, "", false).Event_CloseWindow += Event_UpdateCustomer;
                });
            }
        }

        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (!Is草稿票)
                        return;

                    if (EmployeNow == null)
                    {
                        Toast("业务员未填写，无法审核");
                        return;
                    }

                    if (!Business.Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
                    {
                        Toast("没有单据审核权，不能审核");
                        return;
                    }

                    // Saving first persists the current edits and yields the order ID that
                    // approval needs, so even a brand-new draft gets an ID here.
                    var save_result = Save(Business.Enum_SaveType.审核票, this.Is_新增票);
                    if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                    {
                        Toast(save_result.ErrorMessage);
                        return;
                    }

                    // Save returns 0 with no error message when its own validation fails after
                    // toasting the reason, so the user then sees both that reason and this
                    // message.
                    if (save_result.Result_Data == 0)
                    {
                        Toast("保存草稿票失败");
                        return;
                    }

                    // The confirmation comes after the save, so cancelling here leaves the draft
                    // saved but not approved.
                    if (!await ShowConfirmAsync("确定审核吗?", "提示", "确定", "取消"))
                        return;

                    // ShenHe_票 reports its outcome only by toast; the refresh message and window
                    // close follow in either case.
                    ShenHe_票(save_result.Result_Data);
                    MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");

                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        public ICommand EditGoods_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (!Is草稿票)
                        return;

                    if (obj == null || obj.GetType() != typeof(Business.QueryZhangOutOrder))
                        return;

                    var para = new EditZhangOutOrderViewModel.EditZhangOutOrderParameter();
                    // A clone goes to the edit page, so the listed row changes only when that page
                    // sends SaveZhangOutOrder back, or is removed on DeleteZhangOut.
                    para.zhangOutOrder = (Business.QueryZhangOutOrder)((Business.QueryZhangOutOrder)obj).Clone();
                    para.顾客ID = Customer.顾客ID;

                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutOrderViewModel), para, "", true);
                });
            }
        }

        public ICommand AddGoods_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (!Is草稿票)
                        return;

                    if (Customer == null)
                    {
                        Toast("请先选择顾客");
                        return;
                    }

                    // The picker is set to sales-order mode for this customer; chosen rows come
                    // back through the SaveZhangOutOrder message sent by
                    // OrderSelectGoodsViewModel.
                    var 取选择商品参数 = new PiaoOutSelectGoodsViewModel.Initparameter();
                    取选择商品参数.选择商品类型 = PiaoOutSelectGoodsViewModel.SelectGoodsType.销售订单;
                    取选择商品参数.顾客ID = Customer.顾客ID;

                    await Service_界面跳转.ShowWindows(typeof(OrderSelectGoodsViewModel),
                        取选择商品参数, false, "选择商品");
                });
            }
        }

        public ICommand DeleteGoods_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (!Is草稿票)
                        return;

                    if (obj == null || obj.GetType() != typeof(Business.QueryZhangOutOrder))
                        return;

                    // The row is looked up by Guid in a List copy of the collection; the copy
                    // holds the same references, so the match can be removed from OutZhangInfos
                    // itself.
                    var 帐 = Business.Biz_所有业务.libOut_订单.get_By_GUID(new List<Business.QueryZhangOutOrder>(OutZhangInfos),
                        ((Business.QueryZhangOutOrder)obj).Guid);

                    // With no match the rows stay as they are, but the totals are still
                    // recomputed.
                    if (帐 != null)
                        OutZhangInfos.Remove(帐);

                    refresh_合计();
                });
            }
        }

        public ICommand DeletePiao_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (!Is草稿票)
                        return;

                    if (!await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消"))
                        return;

                    // Delete_票 returns true without calling the backend when nothing is stored
                    // yet, so deleting an unsaved draft only refreshes lists and closes.
                    var deleteResult = Delete_票();
                    // On failure Delete_票 has already shown a toast, and the page stays open.
                    if (deleteResult.Result_Data)
                    {
                        MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
                        await Service_界面跳转.CloseWindows();
                    }

                });
            }
        }

        public ICommand CancelAuditPiao_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    if (Is草稿票)
                        return;

                    // No order, or an ID of 0, means the order was never stored (or the page did not
                    // finish opening), so there is nothing to revert.
                    if (piaoOutOrder == null || piaoOutOrder.订单票ID == 0)
                    {
                        return;
                    }

                    if (!Business.Biz_所有业务.sys_操作员.isHaveRight_业务_单据反审核权())
                    {
                        Toast("没有单据反审核权,不能反审核");
                        return;
                    }

                    if (!await ShowConfirmAsync("确定反审核吗?", "提示", "确定", "取消"))
                        return;

                    // Reverts the stored order on the backend by its ID; this view model does not
                    // set Is草稿票 itself but sends both refresh messages and closes.
                    var fanshenhe_result = Business.Biz_所有业务.libOut_订单.FanShenHe_票(piaoOutOrder.订单票ID);
                    if (!string.IsNullOrEmpty(fanshenhe_result.ErrorMessage))
                    {
                        Toast(fanshenhe_result.ErrorMessage);
                        return;
                    }

                    MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
                    MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutOld");
                    this.ClosingWindows_Command.Execute(null);
                });
            }
        }

        public ICommand Menu_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    OnEvent_请求弹出菜单列表();
                });
            }
        }
        /// <summary>
        /// Order matters: employees must load before SwitchCustomer and showPiao pick a
        /// salesperson, and a failed employee or customer query returns early, leaving no message
        /// subscriptions and no draft state.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            IsEnabled日期 = Business.Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            var employeeQuery_result = Business.Biz_所有业务.doc_员工.Query_员工(Business.EmployeeType.普通员工);
            if (!string.IsNullOrEmpty(employeeQuery_result.ErrorMessage))
            {
                Toast(employeeQuery_result.ErrorMessage);
                return;
            }
            if (employeeQuery_result.Result_Data != null && employeeQuery_result.Result_Data.Count != 0)
            {
                Employes = new ObservableCollection<Business.Employee>(employeeQuery_result.Result_Data);
            }
            // EmployeNow defaults to the first employee; showPiao or SwitchCustomer may replace
            // it.
            if (Employes != null && Employes.Count != 0)
                EmployeNow = Employes[0];

            // Runs before the default customer is loaded below, so it changes the salesperson only
            // if Customer was already set.
            SwitchCustomer();

            var queryCustomer_result = Business.Biz_所有业务.doc_顾客.Query_默认顾客();
            if (!string.IsNullOrEmpty(queryCustomer_result.ErrorMessage))
            {
                Toast(queryCustomer_result.ErrorMessage);
                return;
            }
            // The default customer is set on every page and is replaced by the order's own
            // customer when a stored order is shown.
            Customer = queryCustomer_result.Result_Data;
            // The type must match exactly: a stored order opens with its menu shown and null
            // starts a new draft with the menu hidden; any other data takes neither branch,
            // leaving Is草稿票 false and piaoOutOrder null, so no command acts.
            if (navigationData != null && navigationData.GetType() == typeof(Business.Query_PiaoOutOrder_ByID))
            {
                Is_新增票 = false;
                foreach (var mb in MenubtnLists)
                    mb.Is_是否显示 = true;
                showPiao((Business.Query_PiaoOutOrder_ByID)navigationData);
            }
            else if (navigationData == null)
            {
                Is_新增票 = Is草稿票 = true;
                foreach (var mb in MenubtnLists)
                    mb.Is_是否显示 = false;
            }
            注册消息订阅();
        }

        /// <summary>
        /// Builds a fresh CustomerQuery with only ID and name, so the salesperson comes from the
        /// stored 经办人 rather than from SwitchCustomer.
        /// </summary>
        private void showPiao(Business.Query_PiaoOutOrder_ByID piaoOutOrderZhangOutOrder)
        {
            var piao = piaoOutOrderZhangOutOrder.piaoOutOrder;
            Customer = new Business.CustomerQuery();
            Customer.顾客ID = piaoOutOrderZhangOutOrder.customer.顾客ID;
            Customer.顾客名称 = piaoOutOrderZhangOutOrder.customer.顾客名称;
            if (Employes != null && Employes.Count != 0)
                EmployeNow = Business.Biz_所有业务.doc_员工.Query_员工(new List<Business.Employee>(Employes), piao.经办人);
            备注 = piao.备注;
            // Only the status text 草稿 counts as a draft; any other status opens read-only and also
            // locks the date.
            this.Is草稿票 = piao.状态 == "草稿" ? true : false;
            if (!this.Is草稿票)
                this.IsEnabled日期 = false;
            交货日期 = piao.交货日期;
            单据号 = piao.单据号;
            // Rows are copied into a new collection, and piaoOutOrder is set before the totals are
            // computed.
            OutZhangInfos = new ObservableCollection<Business.QueryZhangOutOrder>(piaoOutOrderZhangOutOrder.zhangOutOrder);
            this.piaoOutOrder = piao;
            refresh_合计();
        }

        /// <summary>
        /// Only drafts are persisted on close: a draft with no rows is deleted, which does nothing
        /// when it was never stored, and otherwise it is saved with the 退出后保存 type. Any failure
        /// returns false before 注销消息订阅 runs, so the handlers stay registered; an approved order
        /// only unsubscribes and returns true.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            if (Is草稿票)
            {
                if (OutZhangInfos == null || OutZhangInfos.Count == 0)
                {
                    var deleteResult = Delete_票();
                    if (!deleteResult.Result_Data)
                    {
                        return false;
                    }
                }
                else
                {
                    var save_result = Save(Business.Enum_SaveType.退出后保存, this.Is_新增票);
                    if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                    {
                        Toast(save_result.ErrorMessage);
                        return false;
                    }
                    if (save_result.Result_Data == 0)
                    {
                        Toast("保存草稿票失败");
                        return false;
                    }
                }
                MessagingCenter.Send<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
            }
            注销消息订阅();
            return true;
        }

        /// <summary>
        /// The sheet offers one action that matches the state, and each action runs a command that
        /// checks Is草稿票 again.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            if (Is草稿票)
            {
                Service_对话框.ActionSheet(GetType(), "", new ActionSheetOption[] { new ActionSheetOption("删除", new Action(async () =>
                {
                    DeletePiao_Command.Execute(null);
                })) });
            }
            else
            {
                Service_对话框.ActionSheet(GetType(), "", new ActionSheetOption[] { new ActionSheetOption("反审核", new Action(async () =>
                {
                    CancelAuditPiao_Command.Execute(null);
                })) });
            }
        }

        /// <summary>
        /// Takes the object from the customer dialog's close event as the new customer and picks
        /// the salesperson for it.
        /// </summary>
        private void Event_UpdateCustomer(object obj)
        {
            Customer = (Business.CustomerQuery)obj;
            SwitchCustomer();
        }

        /// <summary>
        /// The two SaveZhangOutOrder subscriptions share a name but differ in sender and argument
        /// types, and MessagingCenter matches on those types, so picker results and single-row
        /// edits reach different handlers.
        /// </summary>
        private void 注册消息订阅()
        {
            //添加明细信息
            MessagingCenter.Subscribe<OrderSelectGoodsViewModel, ObservableCollection<Business.QueryZhangOutOrder>>(this, "SaveZhangOutOrder", async (sender, arg) =>
            {
                if (arg == null)
                {
                    Toast("传入明细错误");
                    return;
                }
                ObservableCollection<Business.QueryZhangOutOrder> model = arg;
                if (model.Count < 1)
                    return;

                // Each picked row is appended when is包含 finds no match and overwrites its match
                // found by getIndex otherwise.
                foreach (var 帐 in model)
                {
                    //插入
                    if (OutZhangInfos == null || OutZhangInfos.Count == 0 ||
                        !Business.Biz_所有业务.libOut_订单.is包含(new List<Business.QueryZhangOutOrder>(OutZhangInfos), 帐))
                    {
                        if (OutZhangInfos == null)
                            OutZhangInfos = new ObservableCollection<Business.QueryZhangOutOrder>();
                        OutZhangInfos.Add(帐);
                    }
                    //覆盖
                    else
                    {
                        int index = Business.Biz_所有业务.libOut_订单.getIndex(OutZhangInfos, 帐);
                        if (index < 0)
                        {
                            // A failed lookup ends the whole handler, so rows already added stay
                            // but the totals are not recomputed.
                            Toast("获取更新帐信息失败");
                            return;
                        }
                        OutZhangInfos[index] = 帐;
                    }
                }
                refresh_合计();
            });

            //删除明细信息
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, Business.QueryZhangOutOrder>(this, "DeleteZhangOut", (sender, arg) =>
            {
                // With no rows there is nothing to delete; otherwise the row goes through
                // DeleteGoods_Command, which also requires a draft.
                if (OutZhangInfos == null)
                    return;

                if (arg == null || arg.GetType() != typeof(Business.QueryZhangOutOrder))
                {
                    Toast("传入参数失败");
                    return;
                }

                DeleteGoods_Command.Execute(arg);
            });


            //修改明细信息
            MessagingCenter.Subscribe<EditZhangOutOrderViewModel, Business.QueryZhangOutOrder>(this, "SaveZhangOutOrder", async (sender, arg) =>
            {
                if (arg == null || arg.GetType() != typeof(Business.QueryZhangOutOrder))
                {
                    Toast("传入参数失败");
                    return;
                }

                Business.QueryZhangOutOrder model = arg;

                // A single edited row replaces its match or is appended, and the collection is
                // created first when none exists yet.
                if (OutZhangInfos == null)
                    OutZhangInfos = new ObservableCollection<Business.QueryZhangOutOrder>();

                List<Business.QueryZhangOutOrder> list = new List<Business.QueryZhangOutOrder>();
                list.AddRange(OutZhangInfos);
                if (Business.Biz_所有业务.libOut_订单.is包含(new List<Business.QueryZhangOutOrder>(OutZhangInfos), model))
                {
                    int index = Business.Biz_所有业务.libOut_订单.getIndex(new List<Business.QueryZhangOutOrder>(OutZhangInfos), model);
                    if (index < 0)
                    {
                        Toast("保存销售明细失败");
                        return;
                    }
                    OutZhangInfos[index] = model;
                }
                else
                {
                    OutZhangInfos.Add(model);
                }
                refresh_合计();
            });
        }

        /// <summary>
        /// Must mirror 注册消息订阅 type for type, since MessagingCenter unsubscribes by the same sender
        /// type, argument type and message name; only OnEvent_关闭页 calls it.
        /// </summary>
        private void 注销消息订阅()
        {
            //添加明细信息
            MessagingCenter.Unsubscribe<OrderSelectGoodsViewModel, ObservableCollection<Business.QueryZhangOutOrder>>(this, "SaveZhangOutOrder");

            //删除明细信息
            MessagingCenter.Unsubscribe<EditZhangOutOrderViewModel, Business.QueryZhangOutOrder>(this, "DeleteZhangOut");

            //修改明细信息                    
            MessagingCenter.Unsubscribe<EditZhangOutOrderViewModel, Business.QueryZhangOutOrder>(this, "SaveZhangOutOrder");
        }

        private void ShenHe_票(int 票ID)
        {
            // Approval is keyed by the order ID and this machine's benJiHao, the same value that
            // is passed when saving and when clearing busy state.
            var Result = Business.Biz_所有业务.libOut_订单.ShenHe_票(票ID, Frame.global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(Result.ErrorMessage))
            {
                Toast(Result.ErrorMessage);
                return;
            }
            if (Result.Result_Data == false)
            {
                Toast("审核失败");
                return;
            }
            Toast("审核成功");
            // The order becomes read-only only after approval succeeds. Its busy state is then
            // cleared as the 销售订单 it was set as.
            this.Is草稿票 = false;

            Business.BizResult<bool> clear_result = Business.Biz_所有业务.sys_忙状态.Clear_票(Business.BusyStatePiaoType.销售订单, Frame.global_Set.Instance.benJiHao, 票ID);
            if (!string.IsNullOrEmpty(clear_result.ErrorMessage))
            {
                Toast(clear_result.ErrorMessage);
                return;
            }
        }

        /// <summary>
        /// Returns false with a message for a missing customer or for no rows; Save proceeds only
        /// on an empty message and a true result.
        /// </summary>
        private Business.BizResult<bool> isSave()
        {
            if (Customer == null)
            {
                return new Business.BizResult<bool>("请选择顾客", false);
            }
            if (OutZhangInfos == null || OutZhangInfos.Count == 0)
            {
                return new Business.BizResult<bool>("请添加销售订单明细", false);
            }
            return new Business.BizResult<bool>(true);
        }

        /// <summary>
        /// Example: a new draft with two rows sends 订单票ID 0 and is是否新增 true; if Save_票 returns 57,
        /// Is_新增票 becomes false and piaoOutOrder gets ID 57, so the next save sends 57 as an
        /// update.
        /// </summary>
        private Business.BizResult<int> Save(Business.Enum_SaveType savetype, bool is是否新增)
        {
            if (!Is草稿票)
            {
                return new Business.BizResult<int>("只读状态，不允许保存", 0);
            }

            var panduan = isSave();
            if (!string.IsNullOrEmpty(panduan.ErrorMessage))
            {
                Toast(panduan.ErrorMessage);
                return new Business.BizResult<int>(0);
            }
            if (panduan.Result_Data == false)
            {
                Toast("不能保存草稿单");
                return new Business.BizResult<int>(0);
            }
            Business.SavePiaoOutOrder savePiao = new Business.SavePiaoOutOrder();
            savePiao.订单票ID = piaoOutOrder == null ? 0 : piaoOutOrder.订单票ID;
            savePiao.顾客ID = Customer.顾客ID;
            savePiao.交货日期 = 交货日期;
            // 录入日期 is stamped with today's date on every save, not only the first.
            savePiao.录入日期 = DateTime.Now.Date;
            savePiao.品种数 = 品种数;
            savePiao.单据号 = 单据号;
            savePiao.备注 = 备注;

            savePiao.操作员 = Business.Biz_操作员和权限.Instance.nowOperator.姓名;
            savePiao.经办人 = EmployeNow == null ? "" : EmployeNow.姓名;

            IList<Business.SaveZhangOutOrder> models = new List<Business.SaveZhangOutOrder>();
            // Only these six fields are sent for each row; a row's 金额 and Guid are not part of the
            // save model.
            for (int i = 0; i < OutZhangInfos.Count; i++)
            {
                Business.QueryZhangOutOrder query = OutZhangInfos[i];
                Business.SaveZhangOutOrder save = new Business.SaveZhangOutOrder();
                save.订单帐ID = query.订单帐ID;
                save.商品ID = query.商品ID;
                save.售价 = query.售价;
                save.帐备注 = query.帐备注;
                save.数量 = query.数量;
                save.折扣 = query.折扣;

                models.Add(save);
            }
            Business.BizResult<int> save_result = Business.Biz_所有业务.libOut_订单.Save_票(savePiao, models, savetype, is是否新增, Frame.global_Set.Instance.benJiHao);
            // A failed save leaves the order new, so the next attempt is sent as an insert again.
            if (!string.IsNullOrEmpty(save_result.ErrorMessage) || save_result.Result_Data == 0)
                return save_result;
            Is_新增票 = false;
            foreach (var mb in MenubtnLists)
                mb.Is_是否显示 = true;
            // An existing header object is kept as it is; only a first save creates one, holding
            // just the returned ID.
            if (piaoOutOrder == null)
            {
                piaoOutOrder = new Business.PiaoOutOrder();
                piaoOutOrder.订单票ID = save_result.Result_Data;
            }
            return save_result;
        }

        /// <summary>
        /// Deletes the stored draft, then clears its busy state as a 销售草稿票, while approval clears
        /// it as 销售订单. Each failure is toasted and returned as false with no message, so callers
        /// test only Result_Data.
        /// </summary>
        private Business.BizResult<bool> Delete_票()
        {
            if (piaoOutOrder != null && piaoOutOrder.订单票ID != 0)
            {
                Business.BizResult<bool> deleteDraftPiao_result = Business.Biz_所有业务.libOut_订单.Delete_票(this.piaoOutOrder.订单票ID);
                if (!string.IsNullOrEmpty(deleteDraftPiao_result.ErrorMessage))
                {
                    Toast(deleteDraftPiao_result.ErrorMessage);
                    return new Business.BizResult<bool>(false);
                }
                if (deleteDraftPiao_result.Result_Data == false)
                {
                    Toast("删除草稿票失败");
                    return new Business.BizResult<bool>(false);
                }

                Business.BizResult<bool> result = Business.Biz_所有业务.sys_忙状态.Clear_票(Business.BusyStatePiaoType.销售草稿票, Frame.global_Set.Instance.benJiHao, piaoOutOrder.订单票ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    Toast(result.ErrorMessage);
                    return new Business.BizResult<bool>(false);
                }
                return new Business.BizResult<bool>(true);
            }
            return new Business.BizResult<bool>(true);
        }

        /// <summary>
        /// Totals are reset to zero, then filled from the library helpers over a List copy of the
        /// rows. Example: rows of 2 × 5.00 and 3 × 1.50 give 品种数 2.
        /// </summary>
        private void refresh_合计()
        {
            品种数 = 0;
            金额 = 0;
            总数量 = 0;
            if (OutZhangInfos != null)
            {
                品种数 = OutZhangInfos.Count;
                金额 = Business.Biz_所有业务.libOut_订单.get_总订单金额(new List<Business.QueryZhangOutOrder>(OutZhangInfos));
                总数量 = Business.Biz_所有业务.libOut_订单.get_总订单数量(new List<Business.QueryZhangOutOrder>(OutZhangInfos));
            }
            // Each row's 金额 is rewritten as quantity times price after the header totals have been
            // taken; in the example above the rows get 10.00 and 4.50.
            foreach (Business.QueryZhangOutOrder item in OutZhangInfos)
            {
                item.金额 = item.数量 * item.售价;
            }
        }

        /// <summary>
        /// Picks the employee whose name is the customer's 默认业务员; the customer named 默认顾客, or a
        /// name with no match, falls back to the first employee. Nothing changes while the customer
        /// or the employee list is missing.
        /// </summary>
        private void SwitchCustomer()
        {
            if (Customer == null || Employes == null || Employes.Count < 1)
                return;
            Business.Employee employee = Business.Biz_所有业务.doc_员工.get_员工_By_姓名(Employes, Customer.默认业务员);
            if (employee == null || Customer.顾客名称.Equals("默认顾客"))
            {
                EmployeNow = Employes[0];
            }
            else
                EmployeNow = employee;
        }
    }
}
