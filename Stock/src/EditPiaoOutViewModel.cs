/*
 * Backs an editing screen for one sales document: header fields (date, customer, employee,
 * warehouse, remark, document number) plus an observable list of ZhangOutQuery lines.
 * InitializeAsync loads employees, warehouses and the default customer, then either shows a
 * passed-in PiaoOutZhangOutCustomerQuery or starts a new draft, and subscribes to MessagingCenter
 * messages that child screens send to add, replace or delete lines; each line change ends in
 * refresh_合计. Is草稿票 splits the commands: draft commands edit lines, save, delete, or start an
 * audit that finishes when the payment screen replies with "AuditPiaoOut", while copy and
 * reverse-audit run only on non-drafts. Closing a draft saves it or deletes it, and the close,
 * delete and audit paths call do_注销消息 to drop the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Business.公共;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 类名：EditPiaoOutViewModel
    /// 描述：编辑所有销售票
    /// </summary>
    public class EditPiaoOutViewModel : ViewModelBase
    {
        #region 字段

        private DateTime _PiaoDate;                       //日期
        private CustomerQuery _customer;                 //顾客
        private ObservableCollection<Employee> _employes;     //员工
        private Employee _employeNow;                         //当前员工          
        private ObservableCollection<Lib> _libs;                   //仓库
        private Lib _libNow;                                  //当前仓库    

        /// <summary>
        /// Loaded from the stored document by show_票帐 and written back unchanged by Save.
        /// </summary>
        private string _单据号;
        private bool _Is草稿票;          //是否为草稿票
        private ObservableCollection<ZhangOutQuery> _outZhangInfos; //销售明细
        private decimal _总数量;     //明细数量
        /// <summary>
        /// Null on a new draft until the first successful Save creates a PiaoOut that holds only
        /// the returned 销售票ID; delete, copy, reverse-audit and the audit reply all work from its
        /// 销售票ID.
        /// </summary>
        private PiaoOut _outpiao;    //销售票
        private bool _IsEnabled日期;            //日期是否可编辑
        private bool _IsEnabled仓库;            //仓库是否可编辑
        private int _品种数;//品种数
        private decimal _金额;//总额

        private string _备注; //单据备注

        /// <summary>
        /// True only when the screen is opened with no navigation data; it is passed to Save as
        /// is是否新增 and cleared after the first successful save.
        /// </summary>
        private bool _Is_新增票;

        #endregion

        #region 绑定属性

        public DateTime PiaoDate
        {
            get { return _PiaoDate; }
            set
            {
                this._PiaoDate = value;
                this.OnPropertyChanged("PiaoDate");
            }
        }//日期

        public CustomerQuery Customer
        {
            get { return _customer; }
            set
            {
                this._customer = value;
                this.OnPropertyChanged("Customer");
            }
        }  //顾客

        public ObservableCollection<Employee> Employes
        {
            get { return _employes; }
            set
            {
                this._employes = value;
                this.OnPropertyChanged("Employes");
            }
        }   //员工

        public Employee EmployeNow
        {
            get { return _employeNow; }
            set
            {
                this._employeNow = value;
                this.OnPropertyChanged("EmployeNow");
            }
        }       //当前员工     

        public ObservableCollection<Lib> Libs
        {
            get { return _libs; }
            set
            {
                this._libs = value;
                this.OnPropertyChanged("Libs");
            }
        }    //仓库

        public Lib LibNow
        {
            get { return _libNow; }
            set
            {
                this._libNow = value;
                this.OnPropertyChanged("LibNow");
            }
        }       //当前仓库
        
        public string 单据号
        {
            get { return _单据号; }
            set
            {
                this._单据号 = value;
                this.OnPropertyChanged("单据号");
            }
        }//单据号 

        /// <summary>
        /// 是否为草稿票
        /// </summary>
        public bool Is草稿票
        {
            // Draft-only commands return at once when this is false, and copy and reverse-audit
            // return at once when it is true, so this flag chooses which half of the screen is
            // live.
            get { return _Is草稿票; }
            set
            {
                this._Is草稿票 = value;
                this.OnPropertyChanged("Is草稿票"); 
            }
        } 

        /// <summary>
        /// The setter only swaps the collection; it does not recompute totals, so callers that
        /// replace or change the list call refresh_合计 themselves.
        /// </summary>
        public ObservableCollection<ZhangOutQuery> OutZhangInfos
        {
            get { return _outZhangInfos; }
            set
            {
                this._outZhangInfos = value;
                this.OnPropertyChanged("OutZhangInfos");
            }
        }    //销售明细

        /// <summary>
        /// 数量汇总
        /// </summary>
        public decimal 总数量
        {
            get { return _总数量; }
            set
            {
                this._总数量 = value;
                this.OnPropertyChanged("总数量");
            }
        }

        /// <summary>
        /// 销售票
        /// </summary>
        public PiaoOut outpiao
        {
            get { return _outpiao; }
            set
            {
                this._outpiao = value;
                this.OnPropertyChanged("outpiao");
            }
        }//销售票

        /// <summary>
        /// 日期是否可编辑
        /// 有销售修改日期权限，始终可编辑日期，否则不可编辑
        /// </summary>
        public bool IsEnabled日期
        {
            get { return _IsEnabled日期; }
            set
            {
                this._IsEnabled日期 = value;
                this.OnPropertyChanged("IsEnabled日期"); 
            }
        }  

        /// <summary>
        /// 仓库是否可编辑
        /// 有销售修改仓库权限，始终可编辑仓库，否则不可编辑
        /// </summary>
        public bool IsEnabled仓库
        {
            get { return _IsEnabled仓库; }
            set
            {
                this._IsEnabled仓库 = value;
                this.OnPropertyChanged("IsEnabled仓库"); 
            }
        } 


        /// <summary>
        /// 品种数
        /// </summary>
        public int 品种数
        {
            // Set by refresh_合计 to the number of lines, so it counts lines, not distinct 商品ID
            // values.
            get { return _品种数; }
            set
            {
                this._品种数 = value;
                this.OnPropertyChanged("品种数"); 
            }
        }

        /// <summary>
        /// 总额
        /// </summary>
        public decimal 金额
        {
            get { return _金额; }
            set
            {
                this._金额 = value;
                this.OnPropertyChanged("金额");
            }
        }        

      
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set
            {
                this._备注 = value;
                this.OnPropertyChanged("备注"); 
            }
        }

        /// <summary>
        /// 是否为新增票
        /// </summary>
        public bool Is_新增票
        {
            get { return _Is_新增票; }
            set
            {
                this._Is_新增票 = value;
                this.OnPropertyChanged("Is_新增票"); 
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 菜单命令
        /// </summary>
        public ICommand Menu_Command => new Command(async obj =>
        {
            // Each read of an expression-bodied command property builds a new Command, so the menu
            // button keeps the instance it was given at initialization; this one defers to
            // OnEvent_请求弹出菜单列表, which picks options by draft state.
            OnEvent_请求弹出菜单列表();
            return;
        });//菜单命令

        /// <summary>
        /// 选择顾客命令
        /// </summary>
        public ICommand ChooseCustomer_Command => new Command(async obj =>
        {
            if (!Is草稿票) return;  //不是草稿票不允许切换顾客

            // Once any line exists the customer is locked, since the goods-selection and line-edit
            // screens were opened with the current Customer.顾客ID.
            if (OutZhangInfos != null && OutZhangInfos.Count!=0)
            {
                Toast("有销售明细不允许切换顾客");
                return;
            }

            // The selected object comes back through Event_CloseWindow, where Event_UpdateCustomer
            // casts it to CustomerQuery and re-picks the employee.
            Service_界面跳转.ShowDialog(TitleView, typeof(SelectCustomerViewModel), null, "", false).Event_CloseWindow += Event_UpdateCustomer;
        }); //选择顾客命令

        /// <summary>
        /// 审核销售票命令
        /// </summary>
        public ICommand AuditPiao_Command => new Command(async obj =>
        {
            if (!Is草稿票) return;  //不是草稿票不允许审核

            // The employee check comes before the permission check and the save, so a missing
            // employee stops the audit before anything is written.
            if (EmployeNow == null)
            {
                Toast("业务员未填写，无法审核");
                return;
            }

            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())  //是否有单据审核权
            {
                Toast("没有单据审核权，不能审核");
                return;
            }
            // The loading dialog is disposed by the using block inside the task, so every early
            // return inside it also hides the spinner.
            var progress = UserDialogs.Instance.Loading("加载中···", null, null, true, null);

            // The save, checks and reload run on a background task; only opening the payment
            // window is marshalled back to the main thread.
            var task = new Task(async () =>
            {
                using (progress)
                {                                      
                   
                    // The draft is saved with 提交保存 before the below-cost check, so the save stands
                    // even when that check then blocks the audit.
                    var result = Save(Enum_SaveType.提交保存, Is_新增票);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    // Save returns 0 for every failure it handles itself, including an empty line
                    // list, so 0 is treated as failure here as well.
                    if (result.Result_Data == 0)
                    {
                        Toast("保存草稿票失败");
                        return;
                    }
                    // Without the below-cost right, any non-gift line (赠品标志 not 1) whose 进价
                    // exceeds 卖价 blocks the audit; for example 进价 10 and 卖价 8 blocks, while the
                    // same prices on a gift line pass.
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_低于进价销售权())  //是否有低于进价销售权
                    {
                        foreach (var item in OutZhangInfos)
                        {
                            if (item.赠品标志 != 1 && item.进价 > item.卖价)
                            {
                                Toast("没有低于进价销售权," + item.品名 + "的进价低于售价,不允许审核收款!");
                                return;
                            }
                        }
                    }
                    // The document is reloaded by the saved ID so the screen and the payment
                    // figures use the stored values rather than the in-memory ones.
                    var bizresult = Biz_所有业务.libOut_查询.Query_一张销售单(result.Result_Data);
                    if (!string.IsNullOrEmpty(bizresult.ErrorMessage))
                    {
                        Toast(bizresult.ErrorMessage);
                        return;
                    }
                    //加载收款帐表                   

                    show_票帐(bizresult.Result_Data);

                    // The payment screen receives the customer, its prepaid balance (预收款) and one
                    // ticket whose amount equals the whole 销售金额, so the total due and the ticket
                    // amount are the same number.
                    收付款_窗口传参 付款实始化 = new 收付款_窗口传参();
                    付款实始化.关联单位ID = bizresult.Result_Data.piao.顾客ID;
                    付款实始化.单位名称 = bizresult.Result_Data.customer.顾客名称;
                    付款实始化.预收付金额 = bizresult.Result_Data.customer.预收款;
                    付款实始化.总应收付金额 = bizresult.Result_Data.piao.销售金额;
                    付款实始化.Add票(new 收付款_采购销售票
                    {                      
                        收付款金额 = bizresult.Result_Data.piao.销售金额,
                        票ID = bizresult.Result_Data.piao.销售票ID
                    });
                    //显示系统收款界面
                    Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        // PayOutLibViewModel later sends "AuditPiaoOut" with the collected
                        // payment, and the subscription registered at initialization completes the
                        // audit.
                        await Service_界面跳转.ShowWindows(typeof(PayOutLibViewModel), 付款实始化, false, "销售收款");
                    });

                }
            });        
            task.Start();     
        }); //审核销售票命令

        /// <summary>
        /// 修改商品命令
        /// </summary>
        public ICommand EditGoods_Command => new Command(async obj =>
        {
            if (!Is草稿票)
            {
                return;
            }

            // Only an exact ZhangOutQuery is accepted; GetType() equality rejects null and any
            // subclass.
            if (obj == null || obj.GetType() != typeof(ZhangOutQuery))
            {
                return;
            }

            EditZhangOutViewModel.EditZhangOutParameter editParameter = new EditZhangOutViewModel.EditZhangOutParameter();
            // The edit screen gets the result of Clone() rather than the listed object; the list
            // entry changes only when the "EditZhangOut" reply is matched back by Guid.
            editParameter.zhangOut = ((ZhangOutQuery)obj).Clone() as ZhangOutQuery;
            editParameter.顾客ID = Customer.顾客ID;
            Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutViewModel), editParameter, "", true);
        }); //修改商品命令

        /// <summary>
        /// 按序列号添加商品
        /// </summary>
        public ICommand AddGoods_ByXlh_Command => new Command(async obj =>
        {
            if (!Is草稿票)
            {
                return;
            }

            // Customer must be set first because its 顾客ID is handed to the selection screen.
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


            // The chosen line comes back as "EditZhangOut" from SelectGoodsByXLHViewModel, and
            // that handler appends it without a Guid check.
            Service_界面跳转.ShowDialog(TitleView, typeof(SelectGoodsByXLHViewModel), Customer.顾客ID, "", false);
        }); //按序列号添加商品

        /// <summary>
        /// 添加商品
        /// </summary>
        public ICommand AddGoods_Command => new Command(async obj =>
        {
            if (!Is草稿票)
            {
                return;
            }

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

            PiaoOutSelectGoodsViewModel.Initparameter 初始赋值 = new PiaoOutSelectGoodsViewModel.Initparameter();
            // LibNow may be the "(全部仓库)" entry, in which case 仓库ID 0 is passed.
            初始赋值.仓库ID = LibNow.仓库ID;
            初始赋值.顾客ID = Customer.顾客ID;
            初始赋值.选择商品类型 = PiaoOutSelectGoodsViewModel.SelectGoodsType.销售出库;

            // The chosen lines come back as a collection through "EditZhangOut" from
            // PiaoOutSelectGoodsViewModel and are merged by Guid.
            await Service_界面跳转.ShowWindows(typeof(PiaoOutSelectGoodsViewModel), 初始赋值, false, "选择商品");
        }); //添加商品

        /// <summary>
        /// 删除商品命令
        /// </summary>
        public ICommand DeleteGoods_Command => new Command(async obj =>
        {
            if (!Is草稿票)
            {
                return;
            }

            if (obj == null || obj.GetType() != typeof(ZhangOutQuery))
            {
                return;
            }

            // The line is found by Guid in a copy of the list and that list instance is removed,
            // because obj can be a different object with the same Guid, such as the clone sent
            // back by the line-edit screen's "DeleteZhangOut".
            ZhangOutQuery deleteZhang = Biz_所有业务.libOut_查询.Get_ZhangOutQuery(new List<ZhangOutQuery>(OutZhangInfos), ((ZhangOutQuery) obj).Guid);
            if (deleteZhang!=null)
            {
                OutZhangInfos.Remove(deleteZhang);
            }
            // Totals are recomputed even when no matching line was found.
            refresh_合计();
        }); //删除商品命令
       
        /// <summary>
        /// 删除票命令
        /// </summary>
        public ICommand DeletePiao_Command => new Command(async obj =>
        {
            if (!Is草稿票)
            {
                return;
            }
            if (! await ShowConfirmAsync("确认删除票吗?", "提示", "确认", "取消"))
            {
                return;
            }
       
            // Delete_票 also reports true for a draft that was never stored, so an unsaved draft
            // just closes.
            if (Delete_票().Result_Data)
            {
                MessagingCenter.Send(this, "RefreshPiaoOutNew");//新进销存
                // Subscriptions are dropped before closing so this instance no longer handles line
                // or audit messages.
                do_注销消息();//注销消息
                await Service_界面跳转.CloseWindows();
            }
           
        }); //删除票命令

        /// <summary>
        /// 复制票命令
        /// </summary>
        public ICommand CopyPiao_Command => new Command(async obj =>
        {
            if (Is草稿票)
            {
                return;
            }

            // An ID of 0 means nothing is stored yet, so there is nothing to copy.
            if (outpiao.销售票ID == 0)
            {
                return;
            }
            if (!await ShowConfirmAsync("确定复制当前票吗?", "提示", "确定", "取消"))
            {
                return;
            }

            // The copy is made by the current operator's 操作员ID; the list screen is told to refresh
            // and this page closes.
            var result = Biz_所有业务.libOut_编辑.Copy_票(outpiao.销售票ID, Biz_操作员和权限.Instance.nowOperator.操作员ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshPiaoOutNew");  //新进销存
            ClosingWindows_Command.Execute(null);//关闭当前页
        }); //复制票命令

        /// <summary>
        /// 反审核销售票命令
        /// </summary>
        public ICommand CancelAuditPiao_Command => new Command(async obj =>
        {
            if (Is草稿票)
            {
                return;
            }

            if (outpiao.销售票ID == 0)
            {
                return;
            }
            // The permission check comes before the confirmation, so users without the right never
            // see the prompt.
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据反审核权())
            {
                Toast("没有单据反审核权,不能反审核");
                return;
            }
            if (!await ShowConfirmAsync("确定反审核吗?", "提示", "确定", "取消"))
            {
                return;
            }

            var result = Biz_所有业务.libOut_编辑.FanShenHe_票(outpiao.销售票ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // Three refresh messages go out, one for the main screen and one for each sales list,
            // before the page closes.
            MessagingCenter.Send(this, "RefreshMainFromPiaoOut");      //新进销存
            MessagingCenter.Send(this, "RefreshPiaoOutNew");  //新进销存
            MessagingCenter.Send(this, "RefreshPiaoOutOld");//老进销存

            ClosingWindows_Command.Execute(null);//关闭当前页
        }); //反审核销售票命令

        /// <summary>
        /// 打印命令
        /// </summary>
        public ICommand Print_Command => new Command(async obj =>
        {
            // Printing needs a loaded document with lines, so a new draft that has never been
            // saved or loaded cannot print.
            if (outpiao == null || OutZhangInfos == null || OutZhangInfos.Count == 0)
            {
                Toast("销售票帐错误，不能打印");
                return;
            }
            if (global_Set.Instance.printerConfig == null)
            {
                Toast("请先设置打印机");
                return;
            }

            // Change is cash taken minus amount due; for example 收银 100 and 收款额 86.5 give 找零 13.5.
            decimal 找零 = outpiao.收银 - outpiao.收款额;
            DataType date=new DataType();

            Business.公共.PrintUtil print = null;
            print = new Business.公共.PrintUtil(global_Set.Instance.printerConfig);   
            print.addItem("日期", outpiao.日期.ToString());
            print.addItem("票号", outpiao.票号);
            if (global_Set.Instance.printerConfig.是否显示顾客名称)
            {
                print.addItem("顾客", Customer.顾客名称);
            }
            if (global_Set.Instance.printerConfig.是否显示顾客电话)
            {
                print.addItem("顾客电话", Customer.联系电话);
            }
            if (global_Set.Instance.printerConfig.是否显示顾客地址)
            {
                print.addItem("顾客地址", Customer.顾客地址);
            }
            foreach (ZhangOutQuery item in OutZhangInfos)
            {
                ZhangOutQuery zhang = item;
                // zhang refers to the same object as the list entry, since ZhangOutQuery is a
                // reference type, so a null 条码 is overwritten with "无" on the line itself, not
                // only on the printout.
                if (zhang.条码==null)
                {
                    zhang.条码 = "无";
                }
                print.addItem(zhang.品名, zhang.卖价, zhang.数量, zhang.单位,zhang.条码);
            }          
            // Totals lines put two label/value pairs on one row; amounts are formatted by
            // DataType.string_from_decimal and suffixed with 元, except the points value.
            print.addItem("合计", date.string_from_decimal(outpiao.销售金额)+"元", "抹零", date.string_from_decimal(outpiao.优惠额)+"元");
            print.addItem("应收", date.string_from_decimal(outpiao.收款额)+"元", "实收", date.string_from_decimal(outpiao.收银)+"元");
            print.addItem("找零", date.string_from_decimal(找零) + "元", "积分", date.string_from_decimal(outpiao.本次积分));
            if (global_Set.Instance.printerConfig.是否显示付款方式)
            {
                print.addItem("付款方式", outpiao.付款方式, "", "");
            }
            if (global_Set.Instance.printerConfig.是否显示单据备注)
            {
                print.addItem("备注", outpiao.备注, "", "");
            }
            Toast("正在打印请稍等...");
            // Print builds the output and returns a string that is handed, together with the
            // printer config, to the IDevice implementation for sending.
            string address = print.Print();
            
            var blueTooth = ToolHepler.Get_接口对应的实例<IDevice>();
            // When no IDevice instance is returned, the content is built but nothing is sent.
            if (blueTooth != null)
               await blueTooth.GetBlueList(global_Set.Instance.printerConfig,address);
        }); //打印命令

        #endregion

        #region 方法

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="navigationData"></param>
        public override void InitializeAsync(object navigationData)
        {
            // A single menu button is bound to the Menu_Command instance read here.
            MenubtnLists.Add(new Menubtn("liebiao.png", true, Menu_Command)); 
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权() ? true : false;//日期可编辑权限
            IsEnabled仓库 = true;
            //初始员工
            BizResult<IList<Employee>> listEmployes = Biz_所有业务.doc_员工.Query_员工(EmployeeType.员工);
            if (!string.IsNullOrEmpty(listEmployes.ErrorMessage))
            {
                Toast(listEmployes.ErrorMessage);
                return;
            }
            if (listEmployes.Result_Data != null && listEmployes.Result_Data.Count != 0)
            {
                Employes = new ObservableCollection<Employee>(listEmployes.Result_Data);
            }
            if (Employes != null && Employes.Count != 0)
            {
                // The first employee is the default until a customer's default employee replaces
                // it.
                EmployeNow = Employes[0];    //默认第一个员工
            }
            // Customer is assigned only further down from Query_默认顾客, so unless it was already
            // set, this call returns at its null check.
            SwitchCustomer();//加载一下默认客户
            //初始仓库
            Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(Biz_缓存资料.libList));
            if (Libs == null)
            {
                Libs = new ObservableCollection<Lib>();
            }
            //连锁
            Libs.Add(new Lib
            {
                仓库名称 = "(全部仓库)",
                仓库ID = 0
            });
            // The "(全部仓库)" entry with 仓库ID 0 was just appended last, so it becomes the default
            // selection.
            if (Libs != null && Libs.Count != 0)
            {
                LibNow = Libs[Libs.Count - 1];    //默认最后一个仓库(全部仓库)
            }

            // In chain mode the warehouse is fixed to ChainModeLibID and the picker is locked;
            // Save also sends this ID as 强制仓库ID.
            if (global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                LibNow = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }


            // Date-only value for today, so the time part is midnight.
            PiaoDate = DateTime.Now.Date;
            //初始默认顾客
            BizResult<CustomerQuery> bizresult = Biz_所有业务.doc_顾客.Query_默认顾客();
            if (!string.IsNullOrEmpty(bizresult.ErrorMessage))
            {
                Toast(bizresult.ErrorMessage);
                return;
            }
            Customer = bizresult.Result_Data;

            //判断传入的参数，如果有传入销售单，则显示在界面上
            if (navigationData != null && navigationData.GetType() == typeof(PiaoOutZhangOutCustomerQuery))
            {
                // An existing document shows all menu buttons; show_票帐 then sets the draft flag
                // from the stored 票状态.
                Is_新增票 = false;
                foreach (Menubtn tt in MenubtnLists)
                {
                    tt.Is_是否显示 = true;
                }
                show_票帐((PiaoOutZhangOutCustomerQuery)navigationData);
            }
            else if (navigationData == null)
            {
                // A new document starts as an unsaved draft with the menu hidden; Save shows the
                // buttons after the first successful save. Any other non-null argument matches
                // neither branch and leaves Is草稿票 false.
                Is_新增票 = Is草稿票 = true;
                foreach (Menubtn tt in MenubtnLists)
                {
                    tt.Is_是否显示 = false;
                }
            }
            

            //注册消息
            do_接收消息_选择供应商_删除帐_保存帐_审核收款();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // Drafts offer print and delete; stored documents offer copy, print and reverse-audit.
            if (Is草稿票)  //草稿票菜单
            {
                Service_对话框.ActionSheetNew(TitleView, GetType(), "", new ActionSheetOption("打印", async () =>
                {
                    Print_Command.Execute(null);
                }),
                new ActionSheetOption("删除草稿", async () =>
                {
                    DeletePiao_Command.Execute(null);
                }));
                
            }
            else   //已保存的票
            {
                Service_对话框.ActionSheetNew(TitleView, GetType(), "", new ActionSheetOption("复制票", async () =>
                {
                    CopyPiao_Command.Execute(null);
                }),
                            new ActionSheetOption("打印", async () =>
                            {
                                Print_Command.Execute(null);
                            }),
                            new ActionSheetOption("反审核", async () =>
                            {
                                CancelAuditPiao_Command.Execute(null);
                            }));
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            // A non-draft just unsubscribes and closes; a draft with no lines is deleted from
            // storage, and a draft with lines is saved with 保存退出.
            if (Is草稿票)
            {
                if (OutZhangInfos == null || OutZhangInfos.Count == 0)
                {
                    var bizResult = Delete_票();
                    if (!bizResult.Result_Data)
                    {
                        // Returning false skips do_注销消息, so the subscriptions stay registered
                        // while the page remains.
                        return false;
                    }
                }
                else
                {
                    var result = Save(Enum_SaveType.保存退出, Is_新增票);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return false;
                    }
                    if (result.Result_Data == 0)
                    {
                        Toast("保存草稿票失败");
                        return false;
                    }
                }
                //刷新草稿票界面
                MessagingCenter.Send(this, "RefreshPiaoOutNew");
            }

            do_注销消息();
            return true;
        }

        /// <summary>
        /// 显示票帐
        /// </summary>
        /// <param name="piaoOutZhangOut"></param>
        /// <returns></returns>
        private bool show_票帐(PiaoOutZhangOutCustomerQuery piaoOutZhangOut)
        {
            // The customer is rebuilt from four fields only, so other CustomerQuery fields such as
            // 默认业务员 keep their default values.
            PiaoOut piao = piaoOutZhangOut.piao;
            Customer = new CustomerQuery();
            Customer.顾客ID = piaoOutZhangOut.customer.顾客ID;
            Customer.顾客名称 = piaoOutZhangOut.customer.顾客名称;
            Customer.顾客地址 = piaoOutZhangOut.customer.顾客地址;
            Customer.联系电话 = piaoOutZhangOut.customer.联系电话;

            if (Employes != null && Employes.Count != 0)
            {
                // The employee is matched by the name stored on the document.
                EmployeNow = Biz_所有业务.doc_员工.get_员工_By_姓名(new List<Employee>(Employes), piao.业务员);
            }
            Lib lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(new List<Lib>(Libs), piao.仓库ID);
            // When the stored warehouse ID is not in Libs, the current selection is kept.
            if (lib != null)
            {
                LibNow = lib;
            }
            备注 = piao.备注;
            // Only the status text "草稿" makes the document editable; any other status locks the
            // date and warehouse pickers, while drafts keep the values set at initialization.
            Is草稿票 = (piao.票状态 == "草稿" ? true : false);
            if (!Is草稿票)
            {
                IsEnabled日期 = false;
                IsEnabled仓库 = false;
            }
            PiaoDate = piao.日期;
            单据号 = piao.单据号;
            // The lines are copied into a new collection, and totals are recomputed after outpiao
            // is set.
            OutZhangInfos = new ObservableCollection<ZhangOutQuery>(piaoOutZhangOut.zhang);
            outpiao = piao;
            refresh_合计();
            return true;
        }

        /// <summary>
        /// 删除票的方法
        /// </summary>
        /// <returns></returns>
        private BizResult<bool> Delete_票()
        {
            //销售票ID存在则删除草稿票
            if (outpiao != null && outpiao.销售票ID != 0)
            {
                // Deletion only happens when the document has a stored ID; an unsaved draft falls
                // through to the success result at the end.
                var bizresult = Biz_所有业务.libOut_编辑.Delete_票(outpiao.销售票ID);
                if (!string.IsNullOrEmpty(bizresult.ErrorMessage))
                {
                    Toast(bizresult.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                if (!bizresult.Result_Data)
                {
                    Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }

                //清除忙状态
                BizResult<bool> resultBusyState = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, outpiao.销售票ID);
                if (!string.IsNullOrEmpty(resultBusyState.ErrorMessage))
                {
                    Toast(resultBusyState.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                return new BizResult<bool>(true);
            }
            return new BizResult<bool>(true);
        }

        /// <summary>
        /// 是否能保存的判断方法
        /// </summary>
        /// <returns></returns>
        private BizResult<bool> isSave()
        {
            // Checks run in order and the first failure's message is returned; a DateTime.MinValue
            // date means no date was chosen.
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

        //保存销售票
        private BizResult<int> Save(Enum_SaveType savetype, bool is是否新增)
        {
            // An empty line list returns 0 with no ErrorMessage, so callers that check
            // ErrorMessage first go on to treat the 0 as failure and show their own message.
            if (OutZhangInfos == null || OutZhangInfos.Count == 0)
            {
                Toast("请添加商品");
                return new BizResult<int>(0);
            }

            if (!Is草稿票)
            {
                return new BizResult<int>("只读状态，不允许保存", 0);
            }
            
            // A failed check returns 0 after its message has been shown, again with no
            // ErrorMessage on the result.
            var bizResult = isSave();
            if (!string.IsNullOrEmpty(bizResult.ErrorMessage))
            {
                Toast(bizResult.ErrorMessage);
                return new BizResult<int>(0);
            }
            if (!bizResult.Result_Data)
            {
                Toast("不能保存草稿单");
                return new BizResult<int>(0);
            }
            
            SavePiaoOut outPiao = new SavePiaoOut();//销售票对象
            //销售票信息
            outPiao.销售票ID = outpiao == null ? 0 : outpiao.销售票ID;
            outPiao.销售方式 = "销售出库";
            outPiao.日期 = PiaoDate;
            outPiao.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;
            // A missing employee is saved as an empty name.
            outPiao.业务员 = EmployeNow == null ? "" : EmployeNow.姓名;
            outPiao.备注 = 备注;
            outPiao.单据号 = 单据号;
            outPiao.仓库ID = LibNow.仓库ID;
            // 0 when not in chain mode.
            outPiao.强制仓库ID = global_Set.Instance.ChainModeLibID;

            outPiao.顾客ID = Customer.顾客ID;
            // 品种数 is the line count, as in refresh_合计.
            outPiao.品种数 = OutZhangInfos.Count;
            //销售帐数据
            IList<SaveZhangOut> 销售帐集合 = new List<SaveZhangOut>();
            foreach (ZhangOutQuery outZhang in OutZhangInfos)
            {
                SaveZhangOut saveZhang = new SaveZhangOut();
                saveZhang.销售帐ID = outZhang.销售帐ID;
                saveZhang.仓库ID = outZhang.仓库ID;
                saveZhang.利润 = outZhang.利润;
                saveZhang.卖价 = outZhang.卖价;
                saveZhang.商品ID = outZhang.商品ID;
                saveZhang.帐备注 = outZhang.帐备注;
                saveZhang.序列号 = outZhang.序列号;
                saveZhang.成本金额 = outZhang.成本金额;
                saveZhang.批号 = outZhang.批号;
                saveZhang.折扣 = outZhang.折扣;
                saveZhang.数量 = outZhang.数量;
                saveZhang.有效期 = outZhang.有效期;
                saveZhang.赠品标志 = outZhang.赠品标志;
                saveZhang.进价 = outZhang.进价;
                // The line's 零售价 is stored as the pre-discount price 折前售价.
                saveZhang.折前售价 = outZhang.零售价;
                saveZhang.销售金额 = outZhang.销售金额;
                saveZhang.帐供应商ID = outZhang.帐供应商ID;
                销售帐集合.Add(saveZhang);
            }
            int 判断 = 0;
            // 判断 is set through ref by Save_票; a value of 0 is treated as failure before
            // ErrorMessage is examined.
            BizResult<int> bizResult1 = Biz_所有业务.libOut_编辑.Save_票(outPiao, 销售帐集合, savetype, is是否新增, global_Set.Instance.benJiHao ,ref 判断 );
            if (判断==0)
            {
                Toast("保存失败");
                return new BizResult<int>(0);
            }
            if (!string.IsNullOrEmpty(bizResult1.ErrorMessage))
            {
                Toast(bizResult1.ErrorMessage);
                // After an error from the store, the window is closed as well as the error shown.
                Service_界面跳转.CloseWindows();
                return new BizResult<int>(0);
            }
            // After the first successful save the document is no longer new, and the hidden menu
            // buttons become visible.
            Is_新增票 = false;
            foreach (Menubtn tt in MenubtnLists)
            {
                tt.Is_是否显示 = true;
            }

            // A new draft gets a PiaoOut holding only the returned ID, so later delete and audit
            // calls have a stored ID to use.
            if (outpiao == null)
            {
                outpiao = new PiaoOut();
                outpiao.销售票ID = bizResult1.Result_Data;
            }
            return bizResult1;
        }

        /// <summary>
        /// 画面注消消息
        /// </summary>
        private void do_注销消息()
        {
            // MessagingCenter keys subscriptions by sender type, argument type and message name,
            // so the two "EditZhangOut" registrations listed here are removed separately.
            MessagingCenter.Unsubscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "DeleteZhangOut");
            MessagingCenter.Unsubscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "EditZhangOut");
            MessagingCenter.Unsubscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<ZhangOutQuery>>(this, "EditZhangOut");
            MessagingCenter.Unsubscribe<PayOutLibViewModel, Sale_ShouKuan>(this, "AuditPiaoOut");
        }

        /// <summary>
        /// 选择顾客消息（选择顾客）
        /// </summary>
        /// <param name="obj"></param>
        private void Event_UpdateCustomer(object obj)
        {
            // The cast assumes the dialog closes with a CustomerQuery.
            Customer = (CustomerQuery)obj;
            SwitchCustomer();//根据顾客切换业务员
        }

        /// <summary>
        /// 接收消息
        /// </summary>
        private void do_接收消息_选择供应商_删除帐_保存帐_审核收款()
        {
            //删除销售明细
            MessagingCenter.Subscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "DeleteZhangOut",
                (sender, arg) =>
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
                    // Routed through the delete command, so the removal happens only while the
                    // document is a draft and is matched by Guid.
                    DeleteGoods_Command.Execute(arg);  //删除销售明细
                }, null);
            //按序列号添加销售明细
            MessagingCenter.Subscribe<SelectGoodsByXLHViewModel, ZhangOutQuery>(this, "EditZhangOut",
                async (sender, arg) =>
                {
                    if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                    {
                        Toast("传入参数失败");
                        return;
                    }
                    // Lines from serial-number selection are always appended, even when the same
                    // Guid is already listed.
                    ZhangOutQuery outZhang = arg;
                    if (OutZhangInfos == null)
                    {
                        OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                    }
                    OutZhangInfos.Add(outZhang);
                    refresh_合计();
                }, null);
            //修改销售明细
            MessagingCenter.Subscribe<EditZhangOutViewModel, ZhangOutQuery>(this, "EditZhangOut",
                async (sender, arg) =>
                {
                    if (arg == null || arg.GetType() != typeof(ZhangOutQuery))
                    {
                        Toast("传入参数失败");
                        return;
                    }
                    ZhangOutQuery outZhang = arg;
                    if (OutZhangInfos == null)
                    {
                        OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                    }
                    // A returned line whose Guid is already listed replaces that entry at the
                    // found index; otherwise it is appended.
                    if (Biz_所有业务.libOut_查询.Is包含(new List<ZhangOutQuery>(OutZhangInfos), outZhang.Guid))
                    {
                        int indexZhang = Biz_所有业务.libOut_查询.GetIndex(new List<ZhangOutQuery>(OutZhangInfos), outZhang);
                        if (indexZhang < 0)
                        {
                            Toast("保存销售明细失败");
                            return;
                        }
                        // Replacing by index raises a replace notification on the observable
                        // collection, so the bound row updates in place.
                        OutZhangInfos[indexZhang] = outZhang;
                    }
                    else
                    {
                        OutZhangInfos.Add(outZhang);
                    }
                    
                    refresh_合计();
                }, null);   

            //新增销售明细
            MessagingCenter.Subscribe<PiaoOutSelectGoodsViewModel, ObservableCollection<ZhangOutQuery>>(this, "EditZhangOut",
                async (sender, arg) =>
                {
                    if (arg == null)
                    {
                        Toast("传入明细错误");
                        return;
                    }
                    ObservableCollection<ZhangOutQuery> outZhangInfos = arg;
                    // An empty selection changes nothing and skips the totals refresh.
                    if (outZhangInfos.Count < 1)
                    {
                        return;
                    }
                    foreach (var item in outZhangInfos)
                    {
                        // Each selected item is appended when its Guid is new and replaces the
                        // existing entry otherwise.
                        if (OutZhangInfos==null || OutZhangInfos.Count==0 || ! Biz_所有业务.libOut_查询.Is包含(OutZhangInfos.ToList(), item.Guid))
                        {
                            if (OutZhangInfos == null)
                            {
                                OutZhangInfos = new ObservableCollection<ZhangOutQuery>();
                            }
                            OutZhangInfos.Add(item);
                        }
                        else
                        {
                            int indexZhang = Biz_所有业务.libOut_查询.GetIndex(OutZhangInfos, item);
                            if (indexZhang < 0)
                            {
                                Toast("获取更新帐信息失败");
                                // A failed index lookup returns mid-loop: earlier items stay
                                // applied, later ones are dropped and totals are not refreshed;
                                // with three items where the second fails, only the first is
                                // merged.
                                return;
                            }
                            OutZhangInfos[indexZhang] = item;
                        }
                    }
                    refresh_合计();
                }, null);
           

            //审核销售票
            MessagingCenter.Subscribe<PayOutLibViewModel, Sale_ShouKuan>(this, "AuditPiaoOut",
                async (sender, arg) =>
                {
                    if (arg == null || arg.GetType() != typeof(Sale_ShouKuan))
                    {
                        return;
                    }
                    Sale_ShouKuan 审核收付款 = arg;

                    
                    // The payment record takes the document date shown on screen, overriding
                    // whatever date it came with.
                    审核收付款.日期 = PiaoDate;

                    var progress = UserDialogs.Instance.Loading("加载中···", null, null, true, null);

                    var task = new Task(async () =>
                    {
                        using (progress)
                        {
                            //审核票
                            var result = Biz_所有业务.libOut_编辑.ShenHe_票(outpiao.销售票ID, 审核收付款, global_Set.Instance.benJiHao );
                            if (!string.IsNullOrEmpty(result.ErrorMessage))
                            {
                                Toast(result.ErrorMessage);
                                return;
                            }
                            if (!result.Result_Data)
                            {
                                Toast("审核销售单失败");
                                return;
                            }
                            Toast("审核销售票成功");
                            // Leaving draft state before cleanup means a later close neither saves
                            // nor deletes this document.
                            Is草稿票 = false;
                            //清除忙状态
                            BizResult<bool> resultBusyState = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.销售票, global_Set.Instance.benJiHao, outpiao.销售票ID);
                            if (!string.IsNullOrEmpty(resultBusyState.ErrorMessage))
                            {
                                Toast(resultBusyState.ErrorMessage);
                                return;
                            }
                            if (!resultBusyState.Result_Data)
                            {
                                Toast("取消忙状态失败");
                                return;
                            }
                            MessagingCenter.Send(this, "RefreshMainFromPiaoOut");    //新进销存
                            MessagingCenter.Send(this, "RefreshPiaoOutNew");  //新进销存
                            MessagingCenter.Send(this, "RefreshPiaoOutOld");//老进销存
                            // Subscriptions are removed before the window closes on the main
                            // thread.
                            do_注销消息();
                            //关闭
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                                Service_界面跳转.CloseWindows();
                            });
                        }
                    });
                    task.Start();
                }, null);
        }

        /// <summary>
        /// 根据顾客切换业务员
        /// </summary>
        private void SwitchCustomer()
        {
            if (Customer == null || Employes == null || Employes.Count<1)
            {
                return;
            }
            // The customer's default employee is matched by name; the customer named "默认顾客", or no
            // match, falls back to the first employee, so a customer whose 默认业务员 is not listed
            // still gets Employes[0].
            Employee employe = Biz_所有业务.doc_员工.get_员工_By_姓名(new List<Employee>(Employes), Customer.默认业务员);
            if (employe == null || Customer.顾客名称.Equals("默认顾客"))
            {
                EmployeNow = Employes[0];
            }
            else
            {
                EmployeNow = employe;
            }
        }
                     
        #region 画面显示信息汇总

        /// <summary>
        /// 界面上金额、品种数显示信息及其他汇总
        /// </summary>
        private void refresh_合计()
        {
            // Totals are zeroed first so a null list shows 0 for count, amount and quantity.
            品种数 = 0;
            金额 = 0;
            总数量 = 0;
            if (OutZhangInfos!=null)
            {
                品种数 = OutZhangInfos.Count;
                // Amount and quantity are summed by the business layer from a copy of the lines.
                金额 = Biz_所有业务.libOut_查询.get_总销售额(new List<ZhangOutQuery>(OutZhangInfos));
                总数量 = Biz_所有业务.libOut_查询.get_总销售数量(new List<ZhangOutQuery>(OutZhangInfos));               
            }
           
        }
        #endregion
        #endregion
    }
}
