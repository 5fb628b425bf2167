/*
 * Backs a page that creates or edits one PiaoIn record and its Query_ZhangIn line items.
 * InitializeAsync fills the pickers with defaults. It then either loads an existing record passed
 * as a Query_PiaoIn_ByID or starts a new draft when given null, and subscribes to MessagingCenter
 * messages that the goods-picker, line-editor and payment windows use to send results back.
 * Editing commands run only while Is草稿票 is true, and each change to InZhangInfos is followed by
 * do_刷新下方合计信息 so the totals match the rows. Saving goes through do_检查票帐_保存票帐_更新绑定属性, both when the
 * page closes and before auditing. The payment window's AuditPiaoIn reply completes the audit and
 * closes the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Frame;
using Business;
using Xamarin.Forms;
using Acr.UserDialogs;
using Xamarin.Essentials;

namespace Stock
{
    public class EditPiaoViewModel : ViewModelBase
    {
        private string _单据号;

        private SupplierQuery  _supplier;
        private Employee _employeNow;
        private ObservableCollection<Employee> _employes;

        private Lib _lib;
        private ObservableCollection<Lib> _libs;

        private DateTime _piaoDate;

        /// <summary>
        /// Replaced wholesale by Do_更新界面_公共属性 and edited in place by the message handlers and
        /// DeleteZhangIn_Command; every one of those paths then recomputes the totals.
        /// </summary>
        private ObservableCollection<Query_ZhangIn> _inZhangInfos;

        //合计
        private decimal _品种数=0;
        /// <summary>
        /// These totals, with _品种数, are written only by do_刷新下方合计信息 and are derived from
        /// InZhangInfos, never entered directly.
        /// </summary>
        private decimal _总数量=0;
        private decimal _入库金额=0;

        /// <summary>
        /// Stays null until a record is loaded or first saved; its 入库票ID decides whether a save
        /// targets an existing record and whether do_删除票帐 has anything to delete.
        /// </summary>
        private PiaoIn _inPiaoInfo;

        //权限控制
        private bool _IsEnabled日期=false;
        /// <summary>
        /// Both flags are set in InitializeAsync and forced to false by Do_更新界面_公共属性 when the
        /// loaded record is not a draft.
        /// </summary>
        private bool _IsEnabled仓库=false;

        //票帐编辑锁控制
        private bool _Is草稿票 = false;
        /// <summary>
        /// _Is草稿票 starts false, so a page opened with a navigation argument that is neither null
        /// nor a Query_PiaoIn_ByID stays read-only; _Is_新增票 is passed to Save_票 as is是否新增.
        /// </summary>
        private bool _Is_新增票 = false;


        /// <summary>
        /// Opens the supplier picker as a dialog and attaches Event_UpdateSupplier to the returned
        /// object's Event_CloseWindow, so the choice arrives through that event rather than through
        /// MessagingCenter.
        /// </summary>
        public ICommand ChooseSupplier_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (Is草稿票 == false)
                    {
                        this.Toast("只有草稿才允许编辑");
                        return;
                    }

                    Service_界面跳转.ShowDialog(
                        TitleView
                        , typeof(SelectSupplierViewModel)
                        , null
                        , "选择供应商"
                        ).Event_CloseWindow += Event_UpdateSupplier;
                });
            }
        }
        /// <summary>
        /// Warehouse and supplier are required because both go to the goods picker in
        /// InLibInitparameter; the picked rows come back through the SelectGoodsViewModel
        /// "SaveZhangIn" subscription, not through the awaited call.
        /// </summary>
        public ICommand AddGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (Is草稿票 == false)
                    {
                        this.Toast("只有草稿才允许编辑");
                        return;
                    }

                    if (Lib == null)
                    {
                        this.Toast("请选择仓库");
                        return;
                    }

                    if(Supplier==null)
                    {
                        this.Toast("请选择供应商");
                        return;
                    }

                    SelectGoodsViewModel.InLibInitparameter inPara = new SelectGoodsViewModel.InLibInitparameter();

                    inPara.仓库ID = Lib.仓库ID;
                    inPara.供应商 = Supplier;


                    await Service_界面跳转.ShowWindows(typeof(SelectGoodsViewModel), inPara,false ,"选择商品"); 
               });
            }
        } //新增商品
        /// <summary>
        /// Auditing is two-phase: this command saves and reloads the draft, then opens the payment
        /// window; the audit itself runs when that window sends "AuditPiaoIn".
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (Is草稿票 == false)
                    {
                        this.Toast("只有草稿才允许编辑");
                        return;
                    }

                    if (EmployeNow == null)
                    {
                        this.Toast("采购员未填写，无法审核");
                        return;
                    }

                    // Checked after the local checks, so a missing 采购员 is reported before a
                    // missing audit right.
                    if(Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权()==false)
                    {
                        this.Toast("没有单据审核权，不能审核");
                        return;
                    }


                    // The loading dialog is disposed by the using block inside the task, on every
                    // exit path including the early returns.
                    IProgressDialog progress = UserDialogs.Instance.Loading("加载中···", null, null, true);

                    Task task = new Task(async () =>
                    {
                        using (progress)
                        {
                            //保存票信息
                            BizResult<int> resultSave = do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType.草稿, Is_新增票);

                            // The draft is saved with Enum_SaveType.草稿 before anything else, so
                            // the re-query below reads what is currently on screen; Result_Data
                            // carries the saved record's id.
                            if (string.IsNullOrEmpty(resultSave.ErrorMessage) == false)
                            {
                                this.Toast(resultSave.ErrorMessage);
                                return;
                            }


                            //查询票信息 和 供应商信息
                            BizResult<Query_PiaoIn_ByID> resultQuery = Biz_所有业务.libIn_查询.Query_一张采购票(resultSave.Result_Data);
                            if (string.IsNullOrEmpty(resultQuery.ErrorMessage) == false)
                            {
                                this.Toast(resultQuery.ErrorMessage);
                                return;
                            }

                            PiaoIn piao = resultQuery.Result_Data.piao;
                            // Reloading replaces inPiaoInfo and InZhangInfos with the stored
                            // versions, so later saves or deletes use the stored 入库票ID.
                            this.Do_更新界面_公共属性(resultQuery.Result_Data);


                            //初始付款
                            收付款_窗口传参 付款实始化 = new 收付款_窗口传参();

                            付款实始化.关联单位ID = resultQuery.Result_Data.supplier.供应商ID;
                            付款实始化.单位名称 = resultQuery.Result_Data.supplier.名称;
                            // 预收付金额 carries the supplier's 预付款 balance into the payment window.
                            付款实始化.预收付金额 = resultQuery.Result_Data.supplier.预付款;


                            // The whole 入库金额 is both the total due and the single ticket entry's
                            // amount; for example, a record of 1200 gives 总应收付金额 1200 and one
                            // entry of 1200 for its 票ID.
                            付款实始化.总应收付金额 = piao.入库金额;

                            付款实始化.Add票(new 收付款_采购销售票() { 收付款金额 = piao.入库金额, 票ID = piao.入库票ID });

                       
                            // Navigation is marshalled back to the main thread because this code
                            // runs inside a background Task.
                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                await Service_界面跳转.ShowWindows(typeof(PayInLibViewModel), 付款实始化, false, "采购付款");
                            });
                        }
                    });
                    task.Start();
                });
            }
        } // 审核单据

        public ICommand EditZhangIn_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (Is草稿票 == false)
                    {
                        this.Toast("只有草稿才允许编辑");
                        return;
                    }


                    // The row is passed through Clone() rather than directly; the edited result
                    // returns through the EditZhangInViewModel "SaveZhangIn" message, which puts
                    // it back at the index getIndex finds.
                    Query_ZhangIn inZhang =(Query_ZhangIn)((Query_ZhangIn)obj).Clone() ;
                    if(inZhang==null)
                    {
                        this.Toast("编辑帐失败,传参为空?");
                        return;
                    }


                    Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangInViewModel), inZhang, "采购商品编辑");
                });
            }
        } //编辑明细
        /// <summary>
        /// Also reached from the "DeleteZhangIn" message, so both paths share the draft check and
        /// the totals refresh.
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    if (Is草稿票 == false)
                    {
                        this.Toast("只有草稿才允许删除");
                        return;
                    }

                    Query_ZhangIn zhang = obj as Query_ZhangIn;
                    if(zhang!=null)
                    {
                        // getIndex is given a List copy in the same order as InZhangInfos, so the
                        // returned index is valid for RemoveAt; a negative index (row not found)
                        // changes nothing.
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(this.InZhangInfos), zhang);
                        if (index >= 0)
                        {
                            InZhangInfos.RemoveAt(index);
                            //刷新界面
                            do_刷新下方合计信息();
                        }
                    }

                });
            }
        } //删除单条明细
        /// <summary>
        /// Bound to the single menu button added in the constructor; it only opens the action
        /// sheet, and the deletion itself happens there.
        /// </summary>
        public ICommand DeletePiaoIn_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    this.OnEvent_请求弹出菜单列表();
                });
            }
        } // 删除票


        public string 单据号
        {
            get { return _单据号; }
            set
            {
                _单据号 = value;
                OnPropertyChanged("单据号");
            }
        }
        public SupplierQuery  Supplier
        {
            get { return _supplier; }
            set
            {
                _supplier = value;
                OnPropertyChanged("Supplier");
            }
        }
        public Employee EmployeNow
        {
            get { return _employeNow; }
            set
            {
                _employeNow = value;
                OnPropertyChanged("EmployeNow");
            }
        }
        public ObservableCollection<Employee> Employes
        {
            get { return _employes; }
            set
            {
                _employes = value;
                OnPropertyChanged("Employes");
            }
        }

        public Lib Lib
        {
            get { return _lib; }
            set
            {
                _lib = value;
                OnPropertyChanged("Lib");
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

        public DateTime PiaoDate
        {
            get { return _piaoDate; }
            set
            {
                _piaoDate = value;
                OnPropertyChanged("PiaoDate");
            }
        }

        //入库商品
        public ObservableCollection<Query_ZhangIn> InZhangInfos
        {
            get { return _inZhangInfos; }
            set
            {
                _inZhangInfos = value;
                OnPropertyChanged("InZhangInfos");
            }
        }
  
        public decimal 品种数
        {
            get { return _品种数; }
            set
            {
                _品种数 = value;
                OnPropertyChanged("品种数");
            }
        }
        public decimal 总数量
        {
            get { return _总数量; }
            set
            {
                _总数量 = value;
                OnPropertyChanged("总数量");
            }
        }
        public decimal 入库金额
        {
            get { return _入库金额; }
            set
            {
                _入库金额 = value;
                OnPropertyChanged("入库金额");
            }
        }
    
        public PiaoIn inPiaoInfo
        {
            get { return _inPiaoInfo; }
            set
            {
                _inPiaoInfo = value;
                OnPropertyChanged("inPiaoInfo");
            }
        }

        //权限控制
        public bool IsEnabled日期
        {
            get { return _IsEnabled日期; }
            set
            {
                _IsEnabled日期 = value;
                OnPropertyChanged("IsEnabled日期");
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


        public bool Is草稿票
        {
            get { return _Is草稿票; }
            set
            {
                _Is草稿票 = value;
                OnPropertyChanged("Is草稿票");
            }
        }
        public bool Is_新增票
        {
            get { return _Is_新增票; }
            set
            {
                _Is_新增票 = value;
                OnPropertyChanged("Is_新增票");
            }
        }

        




        /// <summary>
        /// MenubtnLists gets one button running DeletePiaoIn_Command; its visibility is set later
        /// from the draft state by InitializeAsync and Do_更新界面_公共属性.
        /// </summary>
        public EditPiaoViewModel()
        {
            this.MenubtnLists.Add(new Menubtn("liebiao.png", true, this.DeletePiaoIn_Command));
        }

        /// <summary>
        /// Steps run in order: rights, supplier, buyers, warehouses, date, then the loaded or new
        /// record, and finally the message subscriptions, which are the last step.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            #region 权限控制...
            // The date picker follows the operator's date-change right, while the warehouse picker
            // starts enabled and may be locked below.
            this.IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            this.IsEnabled仓库 = true;
            #endregion

            #region 供应商默认值...
            BizResult<SupplierChoose> result_supplier = Biz_所有业务.doc_供应商.Query_默认供应商();
            // An error here or in the employee query returns early, which skips every later
            // default and also the message subscriptions at the end.
            if (string.IsNullOrEmpty(result_supplier.ErrorMessage) == false)
            {
                this.Toast(result_supplier.ErrorMessage);
                return;
            }
            if (result_supplier.Result_Data != null)
            {
                this.Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierQuery(result_supplier.Result_Data);
            }

            #endregion
            #region 员工默认值...
            BizResult<IList<Employee>> resultEmployee = Biz_所有业务.doc_员工.Query_员工(EmployeeType.采购员);
            if (string.IsNullOrEmpty(resultEmployee.ErrorMessage) == false)
            {
                this.Toast(resultEmployee.ErrorMessage);
                return;
            }
            

            // With no buyers returned, Employes stays null and EmployeNow stays unset, which later
            // blocks AuditPiao_Command.
            if (resultEmployee.Result_Data != null && resultEmployee.Result_Data.Count > 0)
            {
                Employes = new ObservableCollection<Employee>(resultEmployee.Result_Data);
            }
            if (Employes != null && Employes.Count > 0)
            {
                this.EmployeNow = Employes[0];
            }
            #endregion
            #region 仓库默认值...
            this.Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(Biz_缓存资料.libList));
            if (Libs != null && Libs.Count > 0)
            {
                Lib = Libs[0];
            }
            // A non-zero ChainModeLibID locks the warehouse. For example, with ChainModeLibID 3,
            // Lib becomes the Libs entry whose 仓库ID is 3 instead of Libs[0], and the picker is
            // disabled.
            if (global_Set.Instance.ChainModeLibID != 0)
            {
                this.IsEnabled仓库 = false;
                Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }
            #endregion
            #region 日期默认值...
            DateTime now = DateTime.Now;
            // Only the date part is kept, so the time of day is dropped.
            this.PiaoDate = now.Date;
            #endregion

            #region 编辑票帐初始化...
            // The exact type match means a subclass of Query_PiaoIn_ByID falls through both
            // branches.
            if (navigationData != null && navigationData.GetType() == typeof(Query_PiaoIn_ByID))
            {
                // Is草稿票 is not set here; Do_更新界面_公共属性 derives it from the stored status and also
                // overwrites the button visibility set in the loop.
                this.Is_新增票 = false;

                foreach (Menubtn btn in this.MenubtnLists)
                {
                    btn.Is_是否显示 = true;
                }


                Query_PiaoIn_ByID allInfo = (Query_PiaoIn_ByID)navigationData;

                this.Do_更新界面_公共属性(allInfo);
            }
            else if (navigationData == null) //新增票.
            {
                // A new record starts as an editable draft with the delete menu hidden, since
                // nothing is stored yet to delete.
                this.Is_新增票 = this.Is草稿票 = true;

                foreach (Menubtn btn in this.MenubtnLists)
                {
                    btn.Is_是否显示 = false;
                }
            }
            #endregion

            // Paired with do_注销消息_选中供应商_删除帐_更新帐_审核收款, which runs on page close and after a
            // successful audit.
            do_接收消息_选中供应商_删除帐_更新帐_审核收款();
        }
        public override void OnEvent_请求弹出菜单列表()
        {
            // The confirmation is asked before the draft check, so a non-draft record still shows
            // the prompt and is refused only afterwards.
            Service_对话框.ActionSheet(this.GetType(),
               ""
               , new Acr.UserDialogs.ActionSheetOption("删除草稿票", async () =>
               {
                   if (await this.ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消") == false)
                   {
                       return;
                   }

                   if (Is草稿票 == false)
                   {
                       this.Toast("已审核的票不允许删除");
                       return;
                   }

                   string mes = do_删除票帐();
                   if (string.IsNullOrEmpty(mes) == false)
                   {
                       this.Toast(mes);
                       return;
                   }

                   // After a successful delete the window closes and "RefreshPiaoInNew" is sent so
                   // subscribers can reload.
                   await Service_界面跳转.CloseWindows();
                   MessagingCenter.Send<EditPiaoViewModel>(this, "RefreshPiaoInNew");
               }));
        }
        /// <summary>
        /// For a draft, a background task deletes or saves the record; the method does not wait for
        /// that task, ignores its bool result, removes the subscriptions right away and always
        /// returns true.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            try
            {
                if (Is草稿票)
                {
                    IProgressDialog progress = UserDialogs.Instance.Loading("加载中···", null, null, true);

                    Task<bool> task = new Task<bool>(() =>
                    {
                        using (progress)
                        {
                            //区分是编辑还是新增
                            if (this.InZhangInfos == null || this.InZhangInfos.Count == 0)
                            {
                                // With no rows the draft is deleted rather than saved, since the
                                // save would reject an empty list; an unsaved new draft has no
                                // 入库票ID, so do_删除票帐 does nothing.
                                string mes = do_删除票帐();
                                if (string.IsNullOrEmpty(mes) == false)
                                {
                                    this.Toast(mes);
                                    return false;
                                }
                                return true;
                            }


                            //保存票信息...

                            BizResult<int> resultSave = do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType.退出, Is_新增票);
                            // Saved with Enum_SaveType.退出 and the current Is_新增票; on failure the
                            // message is toasted and "RefreshPiaoInNew" is not sent.
                            if (string.IsNullOrEmpty(resultSave.ErrorMessage) == false)
                            {
                                this.Toast(resultSave.ErrorMessage);
                                return false;
                            }
                            MessagingCenter.Send<EditPiaoViewModel>(this, "RefreshPiaoInNew");
                            return true;
                        }
                    });
                    task.Start();
                }


                do_注销消息_选中供应商_删除帐_更新帐_审核收款();
            }
            catch(Exception ex)
            {
                AppLog.Write("关闭采购单编辑窗口出错:"+ex.Message);
            }
            finally
            {
                // Reset in finally so the busy flag clears even when the close logic throws.
                this.IsBusy = false;
            }

            return true; 
        }

        //数据...
        private void Do_更新界面_公共属性(Query_PiaoIn_ByID allInfo)
        {

            // Used both for the initial load and after the pre-audit save; everything shown on the
            // page is refreshed from allInfo.
            inPiaoInfo = allInfo.piao;

            // The rows are copied into a new collection, so the bound list is a fresh instance on
            // every load.
            InZhangInfos = new ObservableCollection<Query_ZhangIn>(new List<Query_ZhangIn>(allInfo.zhang));


            Supplier = allInfo.supplier;
            if(Employes!=null && Employes.Count>0)
            {
                // The buyer is matched by name against the loaded Employes, because the record
                // stores only the 采购员 name string.
                EmployeNow = Biz_所有业务.doc_员工.get_员工_By_姓名(new List<Employee>(Employes), inPiaoInfo.采购员);
            }
            Lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Libs, inPiaoInfo.仓库ID);

            PiaoDate = inPiaoInfo.日期;
            单据号 = inPiaoInfo.单据号;

            // Compared as strings against the enum member's name, because 票状态 is stored as text.
            Is草稿票 = inPiaoInfo.票状态 == Enum_PiaoZhuangTai.草稿.ToString() ? true : false;
            
            foreach (Menubtn btn in this.MenubtnLists)
            {
                btn.Is_是否显示 = this.Is草稿票;
            }

            // A non-draft record also locks the date and warehouse pickers regardless of the
            // operator's rights.
            if(Is草稿票==false)
            {
                this.IsEnabled日期 = false;
                this.IsEnabled仓库 = false;
            }
            

            //刷新界面
            do_刷新下方合计信息();
        } //更新界面所以属性
        /// <summary>
        /// Requires InZhangInfos to be non-null; every caller sets or fills it first.
        /// </summary>
        private void do_刷新下方合计信息()
        {
            // Counts rows, so three rows give 品种数 3; amount and quantity sums come from libIn_查询
            // over a copy of the rows.
            this.品种数 = this.InZhangInfos.Count;
            this.入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(this.InZhangInfos));
            this.总数量 = Biz_所有业务.libIn_查询.get_总入库数量(new List<Query_ZhangIn>(this.InZhangInfos));    
        }
        /// <summary>
        /// Must mirror the four subscriptions; the two "SaveZhangIn" registrations are told apart
        /// by sender and argument type, so each is removed separately.
        /// </summary>
        private void do_注销消息_选中供应商_删除帐_更新帐_审核收款()
        {
            MessagingCenter.Unsubscribe<EditZhangInViewModel, Query_ZhangIn>(this, "DeleteZhangIn");
            MessagingCenter.Unsubscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangIn");
            MessagingCenter.Unsubscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn");
            MessagingCenter.Unsubscribe<PayInLibViewModel, 审核收付款>(this, "AuditPiaoIn");

        }

        //事件...
        private void Event_UpdateSupplier(object obj)
        {
            // A null result is ignored and the current supplier is kept.
            if (obj == null)
            {
                return;
            }
            SupplierChoose item = (SupplierChoose)obj;

            // The supplier is reloaded by 供应商ID rather than taken from the picked item, then
            // converted to the SupplierQuery shape the page binds to.
            BizResult< SupplierAndType> result = Biz_所有业务.doc_供应商.Query_Supplier_byID(item.供应商ID);
            if (string.IsNullOrEmpty(result.ErrorMessage) == false)
            {
                Service_对话框.Toast(result.ErrorMessage);
                return;
            }

            this.Supplier = Biz_所有业务.doc_供应商.ConvertToSupplierQuery(result.Result_Data.supplier);
        }
    
    
        /// <summary>
        /// Four subscriptions: a row deletion and a single-row save from EditZhangInViewModel, a
        /// multi-row save from SelectGoodsViewModel, and the audit confirmation from
        /// PayInLibViewModel.
        /// </summary>
        private void do_接收消息_选中供应商_删除帐_更新帐_审核收款()
        {
            MessagingCenter.Subscribe<EditZhangInViewModel, Query_ZhangIn>(this, "DeleteZhangIn", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入采购明细错误");
                    return;
                }


                // Routed through the command so the draft check, index lookup and totals refresh
                // are shared with the on-screen delete.
                DeleteZhangIn_Command.Execute(arg);
  
            });  //接收 删除明细
            MessagingCenter.Subscribe<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangIn", async (sender, arg) =>
            {
                if (arg == null || arg.GetType() != typeof(Query_ZhangIn))
                {
                    this.Toast("传入参数失败");
                    return;
                }

                Query_ZhangIn zhangGoods = arg;

                if (this.InZhangInfos == null)
                {
                    this.InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                }

                List<Query_ZhangIn> inList = new List<Query_ZhangIn>();
                inList.AddRange(this.InZhangInfos);

                // is帐存在列表中 decides between replacing the matching row in place and appending the
                // row as new.
                if (Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(this.InZhangInfos), zhangGoods) == true)
                {
                    int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(this.InZhangInfos), zhangGoods);
                    if (index < 0)
                    {
                        this.Toast("保存采购明细失败");
                        return;
                    }

                    this.InZhangInfos[index] = zhangGoods;
                }
                else
                {
                    this.InZhangInfos.Add(zhangGoods);
                }

                //刷新界面
                do_刷新下方合计信息();
            });  //保存 单条明细
            MessagingCenter.Subscribe<SelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangIn", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入采购明细错误");
                    return;
                }

                ObservableCollection<Query_ZhangIn> zhangGoodsList = arg;
                // An empty selection returns early and leaves the list and totals untouched.
                if (zhangGoodsList.Count < 1)
                {
                    return;
                }


                // Each picked item is either appended or replaces its match; if an index lookup
                // fails, the loop stops with earlier items already applied and the totals not
                // refreshed.
                foreach (Query_ZhangIn item in zhangGoodsList)
                {
                    if (this.InZhangInfos == null 
                        || this.InZhangInfos.Count == 0
                        || Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(this.InZhangInfos), item) == false)
                    {
                        if (this.InZhangInfos == null)
                        {
                            this.InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                        }

                        this.InZhangInfos.Add(item);
                    }    
                    else
                    {
                        int index = Biz_所有业务.libIn_查询.getIndex(this.InZhangInfos, item);
                        if (index < 0)
                        {
                            this.Toast("获取更新帐信息失败");
                            return;
                        }

                        this.InZhangInfos[index] = item;
                    }
                }

                //刷新界面
                do_刷新下方合计信息();
            });  //保存 明细集合
            // Finishes the audit started by AuditPiao_Command, using the payment details entered
            // in PayInLibViewModel.
            MessagingCenter.Subscribe<PayInLibViewModel, 审核收付款>(this, "AuditPiaoIn", async (sender, arg) =>
            {
                if (arg == null || arg.GetType() != typeof(审核收付款))
                {
                    this.Toast("审核参数错误");
                    return;
                }

                IProgressDialog progress = UserDialogs.Instance.Loading("加载中···", null, null, true);


                Task task = new Task(async () =>
                {
                    using (progress)
                    {

                        审核收付款 参数 = arg;
                        // Exactly one ticket entry is accepted, matching the single entry
                        // AuditPiao_Command adds to 付款实始化.
                        if (参数.票付款明细 == null || 参数.票付款明细.Length != 1)//新仓库系统,只有1张票 自动匹配
                        {
                            this.Toast("审核参数错误");
                            return;
                        }

                        // The payment record reuses the argument's amount and discount at both
                        // header and detail level, with a single detail line.
                        Buy_ShouFuKuan 付款单 = new Buy_ShouFuKuan();
                        付款单.总金额 = 参数.金额;
                        付款单.优惠额 = 参数.优惠额;
                        付款单.备注 = 参数.备注;
                        付款单.日期 = 参数.日期;
                        付款单.收款人 = 参数.付款人;
                        付款单.付款人 = 参数.付款人;

                        ShouFuKuan_MingXi mingxi = new ShouFuKuan_MingXi();
                        mingxi.付款方式 = 参数.付款方式;
                        mingxi.资产分类ID = 参数.资产分类ID;
                        mingxi.金额 = 参数.金额;
                        mingxi.优惠额 = 参数.优惠额;
                        // 使用预付款 is true when the chosen payment asset is one that is供应商预付款
                        // recognises from its name and 资产分类ID.
                        mingxi.使用预付款 = Biz_所有业务.finance_资金管理.is供应商预付款(new FinanceZiChan() { 名称 = mingxi.付款方式, 资产分类ID = mingxi.资产分类ID });

                        付款单.Add_收付款明细(mingxi);

                        // The audit is keyed by the one ticket entry's 票ID and the local benJiHao.
                        BizResult<bool> resultAudit = Biz_所有业务.libIn_编辑.ShenHe_票(参数.票付款明细[0].票ID, 付款单, global_Set.Instance.benJiHao);
                        if (string.IsNullOrEmpty(resultAudit.ErrorMessage) == false)
                        {
                            this.Toast(resultAudit.ErrorMessage);
                            return;
                        }
                        // Success needs both an empty ErrorMessage and a true result.
                        if (resultAudit.Result_Data == false)
                        {
                            this.Toast("审核采购票失败");
                            return;
                        }

                        // Clearing the draft flag makes the page read-only, so the close handler
                        // will not save or delete again.
                        Is草稿票 = false;

                        // After success the busy state for this 票ID under benJiHao is cleared; if
                        // that fails, the refresh messages and the window close are skipped.
                        this.Toast("审核采购票成功");

                        //清除忙状态
                        BizResult<bool> result = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.采, global_Set.Instance.benJiHao, 参数.票付款明细[0].票ID);
                        if (string.IsNullOrEmpty(result.ErrorMessage) == false)
                        {
                            this.Toast(result.ErrorMessage);
                            return;
                        }

                        // Both refresh messages are sent so subscribers of either one can reload.
                        MessagingCenter.Send<EditPiaoViewModel>(this, "RefreshPiaoInNew");
                        MessagingCenter.Send<EditPiaoViewModel>(this, "RefreshPiaoInOld");

                        // Subscriptions are removed before the window closes; the close handler
                        // removes them again.
                        do_注销消息_选中供应商_删除帐_更新帐_审核收款();

                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await Service_界面跳转.CloseWindows();
                        });
                    }
                });
                task.Start();
            });  //采购确定审核
        }


        //动作..
        private string do_删除票帐()
        {
            // Only a stored record (non-zero 入库票ID) is deleted; callers treat the returned empty
            // string as success.
            if (inPiaoInfo != null && inPiaoInfo.入库票ID != 0)
            {
                BizResult<bool> resultD = Biz_所有业务.libIn_编辑.Delete_票(inPiaoInfo.入库票ID);
                if (string.IsNullOrEmpty(resultD.ErrorMessage) == false)
                {
                    return resultD.ErrorMessage;
                }
                if (resultD.Result_Data != true)
                {
                    return "删除草稿票失败";
                }
            }

            return "";
        }
        /// <summary>
        /// Validates the page, maps it to SavePiaoIn and SaveZhangIn, and calls Save_票; the
        /// returned BizResult holds either an error message or the saved record's id.
        /// </summary>
        private BizResult<int> do_检查票帐_保存票帐_更新绑定属性(Enum_SaveType savetype, bool is是否新增)
        {
            #region 检查基本数据...
            // Non-drafts are refused here too, so every caller goes through the same read-only
            // rule.
            if (this.Is草稿票 == false)
            {
                return new BizResult<int>("只读状态，不允许保存");
            }

            if (Supplier == null)
            {
                return new BizResult<int>("请选择供应商");
            }
            if (Lib == null)
            {
                return new BizResult<int>("请选择仓库");
            }
            if (InZhangInfos == null || InZhangInfos.Count == 0)
            {
                return new BizResult<int>("没有采购商品");
            }
            #endregion

            #region 保存采购信息...
            SavePiaoIn inPiao = new SavePiaoIn();
            // An id of 0 marks a record not yet stored.
            inPiao.入库票ID = inPiaoInfo == null ? 0 : inPiaoInfo.入库票ID;
            inPiao.供应商ID = Supplier.供应商ID;
            inPiao.入库方式 = Enum_PiaoIn入库方式.采购入库.ToString();
            inPiao.仓库ID = Lib.仓库ID;
            inPiao.日期 = PiaoDate;
            inPiao.单据号 = 单据号;
            // The operator comes from the current login, not from the page.
            inPiao.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;
            // An unset buyer is saved as an empty string.
            inPiao.采购员 = this.EmployeNow == null ? "" : EmployeNow.姓名;
            inPiao.品种数 = InZhangInfos.Count;
            // 品种数 and 入库金额 are computed the same way as the on-screen totals.
            inPiao.入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(InZhangInfos));


            IList<SaveZhangIn> zhangList = new List<SaveZhangIn>();
            foreach (Query_ZhangIn item in InZhangInfos)
            {
                SaveZhangIn inZhang = new SaveZhangIn();
                inZhang.入库帐ID = item.入库帐ID;
                inZhang.商品ID = item.商品ID;
                inZhang.数量 = item.数量;
                inZhang.进价 = item.进价;
                inZhang.金额 = item.金额;
                inZhang.批号 = item.批号;
                // The 9999-01-01 value stands for no expiry and is saved as null; for example, a
                // row with 有效期 9999-01-01 gets inZhang.有效期 = null, while any other date passes
                // through unchanged.
                inZhang.有效期 = item.有效期== new DateTime(9999, 1, 1) ? new DateTime?() :item.有效期;
                inZhang.帐备注 = item.帐备注;

                zhangList.Add(inZhang);
            }

            int returnid = 0;
            // returnid is filled through ref; a zero value is treated as failure before
            // ErrorMessage is consulted.
            BizResult<int> result = Biz_所有业务.libIn_编辑.Save_票(inPiao, zhangList, savetype, is是否新增, global_Set.Instance.benJiHao, ref returnid);
            if (returnid == 0)
            {
                return new BizResult<int>("保存失败");
            }
            if (string.IsNullOrEmpty(result.ErrorMessage) == false)
            {
                return new BizResult<int>(result.ErrorMessage);
            }

            // After the first successful save, a minimal PiaoIn holding the new id is created, so
            // later saves update that record and do_删除票帐 can delete it.
            if (this.inPiaoInfo == null)
            {
                inPiaoInfo = new PiaoIn();
                this.inPiaoInfo.入库票ID = result.Result_Data;
            }
            #endregion

            // The result is rewrapped so callers receive only the id.
            return new BizResult<int>(result.Result_Data);
        }   
    }
}
