/*
 * Backs the page that edits one 报损 ticket and its rows through data binding. InitializeAsync loads
 * the warehouse list and then either an existing ticket (a Query_LossOverflow_ByID argument) or a
 * blank new one. After that it subscribes to MessagingCenter messages from
 * LossOverFlowSelectGoodsViewModel and EditZhangLossViewModel, which add, replace or remove rows;
 * OnEvent_关闭页 removes those subscriptions. Every row change refreshes the totals and whether the
 * warehouse may still be changed. Save turns the bound header and rows into save objects; auditing
 * saves first and then audits, and closing the page saves a draft that has rows or deletes one
 * that has none.
 */
using Business;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Holds the ticket header, row list and totals for binding. InitializeAsync must run first,
    /// because it fills Libs and registers the message handlers the commands rely on.
    /// </summary>
    public class EditLossViewModel : Frame.ViewModelBase
    {
        /// <summary>
        /// True until the first successful Save. It is passed to Save_票 as is是否新增 to choose between
        /// inserting and updating.
        /// </summary>
        private bool _Is_新增票;
        private Lib _lib;
        private ObservableCollection<Lib> _libs;
        private DateTime _piaoDate;
        private ObservableCollection<Query_ZhangIn> _inZhangInfos;
        private int _品种数;
        private decimal _入库金额;
        private PiaoIn _inPiaoInfo;
        /// <summary>
        /// False once the ticket has been audited, or when a loaded ticket is not a draft. Save,
        /// the command checks and the close path all treat false as read-only.
        /// </summary>
        private bool _Is草稿票;
        private bool _IsEnabled日期;
        private bool _IsEnabled仓库;
        #region 命令
        /// <summary>
        /// 加商品
        /// </summary>
        public ICommand AddGoods_Command
        {
            get
            {
                // Each read of the property builds a new Command, so a binding and a later Execute
                // call get separate instances that share no state.
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    if (!this.Is草稿票)
                    {
                        this.Toast("只有草稿才允许编辑");
                        return;
                    }

                    // A warehouse is required because the goods picker is limited to this 仓库ID.
                    if (this.Lib == null)
                    {
                        this.Toast("请选择仓库");
                        return;
                    }

                    LossOverFlowSelectGoodsViewModel.LossOverFlowparameter param = new LossOverFlowSelectGoodsViewModel.LossOverFlowparameter();
                    param.仓库ID = this.Lib.仓库ID;
                    param.选择商品类型 = Choose_GoodsState.报损;
                    // The picked rows do not come back from this call. They arrive later as the
                    // "SaveZhangLossAndSplillover" message handled in do_接收消息_选中供应商_删除帐_更新帐_审核收款.
                    await Frame.Service_界面跳转.ShowWindows(typeof(LossOverFlowSelectGoodsViewModel), param, false, "选择商品");
                });
            }
        }

        /// <summary>
        /// 审核
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    if (!this.Is草稿票)
                    {
                        return;
                    }


                    // Auditing needs the operator's audit right; without it nothing is saved.
                    if (Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权() == false)
                    {
                        this.Toast("没有单据审核权，不能审核");
                        return;
                    }

                    // The ticket is saved before the confirmation prompt so that it has a ticket
                    // ID to audit. Cancelling at the prompt therefore still leaves the saved draft
                    // on the server.
                    BizResult<int> save_result = Save(Enum_SaveType.审核直接入库, Is_新增票);
                    if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                    {
                        this.Toast(save_result.ErrorMessage);
                        return;
                    }
                    else
                    {
                        // Result_Data is the saved ticket ID, and 0 means no ticket exists to
                        // audit.
                        if (save_result.Result_Data == 0)
                        {
                            this.Toast("保存草稿票失败");
                            return;
                        }
                    }
                    if (!await this.ShowConfirmAsync("确定审核吗?"))
                    {
                        return;
                    }

                    // ShenHe_票 reports success or failure only by toast and by setting Is草稿票. The
                    // command then sends the refresh message and closes the window in either case.
                    this.ShenHe_票(save_result.Result_Data);

                    MessagingCenter.Send(this, "RefreshLossNew");
                    await Frame.Service_界面跳转.CloseWindows();
                });
            }
        }



        /// <summary>
        /// 编辑帐
        /// </summary>
        public ICommand EditZhangIn_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    if (!this.Is草稿票)
                    {
                        this.Toast("只有草稿才允许编辑");
                        return;
                    }

                    // The dialog edits a clone, so the row in the list is left untouched until the
                    // dialog sends the edited copy back as "SaveZhangLoss". The handler then puts
                    // that copy in place of the old row.
                    Query_ZhangIn param = (obj as Query_ZhangIn).Clone() as Query_ZhangIn;
                    if (param == null)
                    {
                        this.Toast("编辑帐失败,传参为空?");
                        return;
                    }

                    // The dialog answers through the "SaveZhangLoss" or "DeleteZhangLoss" message,
                    // not through a return value.
                    Frame.Service_界面跳转.ShowDialog(this.TitleView, typeof(EditZhangLossViewModel), param, "商品编辑", false);
                });
            }
        }

        /// <summary>
        /// 删除帐
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    if (!this.Is草稿票)
                    {
                        this.Toast("只有草稿才允许删除");
                        return;
                    }

                    Query_ZhangIn zhang = obj as Query_ZhangIn;
                    if (zhang != null)
                    {
                        // The row's position is found by Biz_所有业务.libIn_查询.getIndex over a copy of
                        // the list. A row that cannot be matched gives a negative index and is
                        // left alone.
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(InZhangInfos), zhang);
                        if (index >= 0)
                        {
                            InZhangInfos.RemoveAt(index);
                            do_刷新下方合计信息();
                        }
                    }

                    // The warehouse is re-evaluated even when nothing was removed. Deleting the
                    // last row, for example going from 1 row to 0, makes the warehouse selectable
                    // again.
                    this.IsEnabled仓库 = this.is允许编辑仓库();

                });
            }
        }

        public ICommand DeletePiao_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async (obj) =>
                {
                    // The draft check runs only when the user picks the single action-sheet
                    // option, not when the sheet opens.
                    Frame.Service_对话框.ActionSheet(this.GetType(), "", new Acr.UserDialogs.ActionSheetOption("删除草稿票", async () =>
                     {
                         if (!this.Is草稿票)
                         {
                             this.Toast("已审核的票不允许删除");
                             return;
                         }

                         if (!await this.ShowConfirmAsync("确定删除吗?"))
                         {
                             return;
                         }

                         // An empty string means success. A ticket that was never saved (no 入库票ID)
                         // has nothing on the server to delete, so the page simply closes.
                         string error = do_删除票帐();
                         if (!string.IsNullOrEmpty(error))
                         {
                             this.Toast(error);
                             return;
                         }


                         // The window is closed before the list page is told to refresh.
                         await Frame.Service_界面跳转.CloseWindows();
                         Xamarin.Forms.MessagingCenter.Send(this, "RefreshLossNew");
                     }));
                });
            }
        }


        #endregion

        #region 绑定属性
        /// <summary>
        /// 是否新增票，否则为修改票
        /// </summary>
        public bool Is_新增票
        {
            get
            {
                return _Is_新增票;
            }
            set
            {
                _Is_新增票 = value;
                this.OnPropertyChanged("Is_新增票");
            }
        }

        /// <summary>
        /// 仓库
        /// </summary>
        public Lib Lib
        {
            get
            {
                return _lib;
            }
            set
            {
                _lib = value;
                this.OnPropertyChanged("Lib");
            }
        }

        /// <summary>
        /// 仓库列表
        /// </summary>
        public ObservableCollection<Lib> Libs
        {
            get
            {
                return _libs;
            }
            set
            {
                _libs = value;
                this.OnPropertyChanged("Libs");
            }
        }

        /// <summary>
        /// 票日期
        /// </summary>
        public DateTime PiaoDate
        {
            get
            {
                return _piaoDate;
            }
            set
            {
                _piaoDate = value;
                this.OnPropertyChanged("PiaoDate");
            }
        }


        /// <summary>
        /// 明细
        /// </summary>
        public ObservableCollection<Business.Query_ZhangIn> InZhangInfos
        {
            get
            {
                return _inZhangInfos;
            }
            set
            {
                _inZhangInfos = value;
                this.OnPropertyChanged("InZhangInfos");
            }
        }


        /// <summary>
        /// 品种数
        /// </summary>
        public int 品种数
        {
            get
            {
                return _品种数;
            }
            set
            {
                _品种数 = value;
                this.OnPropertyChanged("品种数");
            }
        }

        /// <summary>
        /// 入库金额
        /// </summary>
        public decimal 入库金额
        {
            get
            {
                return _入库金额;
            }
            set
            {
                _入库金额 = value;
                this.OnPropertyChanged("入库金额");
            }
        }

        /// <summary>
        /// 报损报溢票
        /// </summary>
        public PiaoIn inPiaoInfo
        {
            // Null for a new ticket until the first successful Save, which then creates a PiaoIn
            // holding only 入库票ID.
            get
            {
                return _inPiaoInfo;
            }
            set
            {
                _inPiaoInfo = value;
                this.OnPropertyChanged("inPiaoInfo");
            }
        }

        /// <summary>
        /// 是否是草稿票
        /// </summary>
        public bool Is草稿票
        {
            get
            {
                return _Is草稿票;
            }
            set
            {
                _Is草稿票 = value;
                this.OnPropertyChanged("Is草稿票");
            }
        }


        /// <summary>
        /// 日期可否编辑
        /// </summary>
        public bool IsEnabled日期
        {
            get
            {
                return _IsEnabled日期;
            }
            set
            {
                _IsEnabled日期 = value;
                this.OnPropertyChanged("IsEnabled日期");
            }
        }


        /// <summary>
        /// 仓库可否编辑
        /// </summary>
        public bool IsEnabled仓库
        {
            get
            {
                return _IsEnabled仓库;
            }
            set
            {
                _IsEnabled仓库 = value;
                this.OnPropertyChanged("IsEnabled仓库");
            }
        }
        #endregion

        public override void InitializeAsync(object obj)
        {
            // The delete menu button is added here. Its visibility is then set by the load branch,
            // by Do_更新界面_公共属性 and by Save.
            MenubtnLists.Add(new Frame.Menubtn("whitedelete.png", true, this.DeletePiao_Command));
            // Whether the date may be changed depends only on the operator's date-edit right,
            // unless a loaded ticket turns out not to be a draft.
            this.IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            this.IsEnabled仓库 = true;
            this.Is草稿票 = true;
            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
            // The loading work runs on a separate Task. The using block disposes the loading
            // indicator when the lambda finishes.
            Task t1 = new Task(
                async () =>
                {
                    using (progress)
                    {
                        //加载仓库
                        this.Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(Biz_缓存资料.libList));
                        // The first active warehouse is the default when the list is not empty.
                        if (this.Libs != null && this.Libs.Count != 0)
                        {
                            this.Lib = this.Libs[0];
                        }

                        // A non-zero ChainModeLibID overrides the default warehouse and locks the
                        // picker.
                        if (Frame.global_Set.Instance.ChainModeLibID != 0)
                        {
                            this.IsEnabled仓库 = false;
                            this.Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(this.Libs, Frame.global_Set.Instance.ChainModeLibID);
                        }

                        //设置日期为当前日期
                        this.PiaoDate = DateTime.Now.Date;

                        // Only a Query_LossOverflow_ByID loads an existing ticket. Any other
                        // non-null argument matches neither branch, which leaves Is_新增票 at its
                        // default false and the menu buttons unchanged.
                        if (obj != null && obj.GetType() == typeof(Query_LossOverflow_ByID))
                        {
                            this.Is_新增票 = false;
                            foreach (var item in this.MenubtnLists)
                            {
                                item.Is_是否显示 = true;
                            }
                            this.Do_更新界面_公共属性((Query_LossOverflow_ByID)obj);
                        }
                        else if (obj == null)
                        {
                            this.Is_新增票 = this.Is草稿票 = true;

                            foreach (var item in this.MenubtnLists)
                            {
                                item.Is_是否显示 = false;
                            }
                        }
                        // The message handlers are registered only after the ticket and rows are
                        // loaded, so incoming rows are applied on top of the loaded list.
                        this.do_接收消息_选中供应商_删除帐_更新帐_审核收款();
                    }
                });
            t1.Start();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
        }

        /// <summary>
        /// Returns false when the delete or save fails. In that case the handlers are not
        /// unsubscribed.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            if (this.Is草稿票)
            {
                // A draft with no rows is deleted rather than saved, because isSave rejects an
                // empty row list.
                if (InZhangInfos == null || InZhangInfos.Count == 0)//没有帐需要删除票
                {
                    if (Delete_票().Result_Data == false)
                    {
                        return false;
                    }
                }
                else
                {
                    // Saves as a plain draft. Is_新增票 decides whether Save_票 inserts or updates.
                    BizResult<int> save_result = Save(Enum_SaveType.保存草稿票, Is_新增票);
                    if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                    {
                        this.Toast(save_result.ErrorMessage);
                        return false;
                    }
                    else
                    {
                        if (save_result.Result_Data == 0)
                        {
                            this.Toast("保存草稿票失败");
                            return false;
                        }
                    }
                }

                MessagingCenter.Send(this, "RefreshLossNew");
            }
            // Removes the three subscriptions made in InitializeAsync. This runs for audited
            // tickets too, which skip the save and delete block.
            this.do_注销消息_选中供应商_删除帐_更新帐_审核收款();
            return true;
        }


        #region Methods 公共方法
        /// <summary>
        /// The warehouse stays selectable only while the list is null or empty, since rows are
        /// picked against the current 仓库ID.
        /// </summary>
        public bool is允许编辑仓库()
        {
            if (InZhangInfos == null || InZhangInfos.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 更新界面 公共属性
        /// </summary>
        private void Do_更新界面_公共属性(Query_LossOverflow_ByID allInfo)
        {
            this.inPiaoInfo = allInfo.piao;
            this.InZhangInfos = new ObservableCollection<Query_ZhangIn>(allInfo.zhang);
            this.IsEnabled仓库 = is允许编辑仓库();
            // Looks up the ticket's warehouse in Libs, which InitializeAsync fills before calling
            // this method.
            this.Lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(this.Libs, this.inPiaoInfo.仓库ID);
            this.PiaoDate = this.inPiaoInfo.日期;
            // Draft status requires 票状态 to equal exactly "草稿". The menu visibility and the locks
            // below both follow from it, so it must be set before them.
            this.Is草稿票 = inPiaoInfo.票状态 == "草稿"; //串行逻辑关系
            foreach (var item in this.MenubtnLists)
            {
                item.Is_是否显示 = this.Is草稿票;
            }
            // A non-draft ticket locks the date and the warehouse, overriding the values set
            // earlier in this method.
            if (!this.Is草稿票)
            {
                this.IsEnabled日期 = false;
                this.IsEnabled仓库 = false;
            }

            this.do_刷新下方合计信息();
        }

        /// <summary>
        /// 刷新底下合计信息
        /// </summary>
        private void do_刷新下方合计信息()
        {
            // 品种数 is the number of rows in the list, and 入库金额 comes from get_总入库金额 over a copy of
            // it. Save reads both values, so they must be refreshed after every list change.
            this.品种数 = this.InZhangInfos.Count();
            this.入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(this.InZhangInfos));
        }

        /// <summary>
        /// 解除订阅事件
        /// </summary>
        private void do_注销消息_选中供应商_删除帐_更新帐_审核收款()
        {
            // Each Unsubscribe must match its Subscribe exactly in sender type, argument type and
            // message name, or that handler stays registered.
            MessagingCenter.Unsubscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "DeleteZhangLoss");
            MessagingCenter.Unsubscribe<EditZhangLossViewModel, Query_ZhangIn>(this, "SaveZhangLoss");
            MessagingCenter.Unsubscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Business.Query_ZhangIn>>(this, "SaveZhangLossAndSplillover");
        }

        /// <summary>
        /// 接收消息
        /// </summary>
        private void do_接收消息_选中供应商_删除帐_更新帐_审核收款()
        {
            //添加明细
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Business.Query_ZhangIn>>
               (this, "SaveZhangLossAndSplillover", async (sender, arg) =>
               {
                   // A null payload is rejected with a toast. An empty collection is ignored
                   // silently.
                   if (arg == null)
                   {
                       this.Toast("传入采购明细错误");
                       return;
                   }
                   ObservableCollection<Query_ZhangIn> zhangInfos_Save = arg;
                   if (zhangInfos_Save.Count < 1)
                   {
                       return;
                   }

                   // Each incoming row is appended when is帐存在列表中 finds no match, and otherwise
                   // replaces the matching row at the index from getIndex. For example, a list A,
                   // B receiving B', C becomes A, B', C, so 3 rows.
                   foreach (var item in zhangInfos_Save)
                   {
                       if (this.InZhangInfos == null || this.InZhangInfos.Count == 0 ||
                           Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(this.InZhangInfos), item) == false)
                       {
                           // The list may still be null on a new ticket, so it is created on the
                           // first append.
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

                   // Adding rows locks the warehouse.
                   this.IsEnabled仓库 = is允许编辑仓库();

                   this.do_刷新下方合计信息();
               });


            //删除帐
            MessagingCenter.Subscribe<EditZhangLossViewModel, Query_ZhangIn>
                (this, "DeleteZhangLoss", async (sender, arg) =>
                {
                    if (arg == null)
                    {
                        this.Toast("传入商品明细错误");
                        return;
                    }

                    // Delegates to DeleteZhangIn_Command, so removal goes through the same draft
                    // check, totals refresh and warehouse re-check.
                    this.DeleteZhangIn_Command.Execute(arg);
                });


            //更新帐
            MessagingCenter.Subscribe<EditZhangLossViewModel, Query_ZhangIn>
                (this, "SaveZhangLoss", async (sender, arg) =>
                {
                    if (arg == null)
                    {
                        this.Toast("传入商品明细错误");
                        return;
                    }

                    Query_ZhangIn zhang = arg;
                    // The amount is recalculated from price and quantity before the row is stored.
                    // For example, 进价 2.50 and 数量 4 give 金额 10.00.
                    zhang.金额 = zhang.进价 * zhang.数量;

                    // The row is matched and either added or replaced using the same rule as the
                    // goods-selection handler.
                    if (this.InZhangInfos == null || this.InZhangInfos.Count == 0 ||
                      Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(this.InZhangInfos), zhang) == false)
                    {
                        if (this.InZhangInfos == null)
                        {
                            this.InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                        }
                        this.InZhangInfos.Add(zhang);
                    }
                    else
                    {
                        int index = Biz_所有业务.libIn_查询.getIndex(this.InZhangInfos, zhang);
                        if (index < 0)
                        {
                            this.Toast("获取更新帐信息失败");
                            return;
                        }
                        this.InZhangInfos[index] = zhang;
                    }

                    this.IsEnabled仓库 = is允许编辑仓库();

                    this.do_刷新下方合计信息();
                });


        }
        #endregion

        #region Methods 有关保存的
        /// <summary>
        /// 删除票帐
        /// </summary>
        private BizResult<bool> Delete_票()
        {
            // Only a ticket with a server ID is deleted. An unsaved one returns true without
            // calling the server.
            if (this.inPiaoInfo != null && this.inPiaoInfo.入库票ID != 0)
            {
                var result = Biz_所有业务.nowLib_报损报溢.Delete_票(this.inPiaoInfo.入库票ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    base.Toast(result.ErrorMessage);
                    return new BizResult<bool>(false);
                }
               if (result.Result_Data == false)
                {
                    base.Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }
                // After deletion, the busy-state record for this ticket on this machine (benJiHao)
                // is cleared. A failure here still returns false even though the ticket itself was
                // deleted.
                var clear_result= Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.报损报溢入库票, Frame.global_Set.Instance.benJiHao, this.inPiaoInfo.入库票ID);
                if (!string.IsNullOrEmpty(clear_result.ErrorMessage))
                {
                    base.Toast(clear_result.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                return new BizResult<bool>(true);
            }
            return new BizResult<bool>(true);
        }

        /// <summary>
        /// 删除票帐 只提示失败原因
        /// </summary>
        private string do_删除票帐()
        {

            if (this.inPiaoInfo != null && this.inPiaoInfo.入库票ID != 0)
            {
                var result = Biz_所有业务.nowLib_报损报溢.Delete_票(this.inPiaoInfo.入库票ID);
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    return result.ErrorMessage;
                }
                if (result.Result_Data == false)
                {
                    return "删除草稿票失败";
                }
            }

            return "";
        }

        /// <summary>
        /// 判断能否进行草稿保存
        /// </summary>
        /// <returns></returns>
        private BizResult<bool> isSave()
        {
            // The only save rule checked here is that at least one row exists.
            if (this.InZhangInfos == null || this.InZhangInfos.Count == 0)
            {
                return new BizResult<bool>("请添加商品", false);
            }

            return new BizResult<bool>(true);
        }

        /// <summary>
        /// 保存和草稿保存的功能，由savetype决定保存方式
        /// </summary>
        /// <param name="savetype"></param>
        /// <param name="is是否新增"></param>
        private BizResult<int> Save(Business.Enum_SaveType savetype, bool is是否新增)
        {
            // A read-only ticket is refused with an error message and ID 0, and the caller shows
            // the message.
            if (!this.Is草稿票)
            {
                return new BizResult<int>("只读状态，不允许保存", 0);
            }

            // A validation failure is shown here and returned with no message and ID 0. Callers
            // then add their own "save failed" toast.
            BizResult<bool> is_result = this.isSave();
            if (!string.IsNullOrEmpty(is_result.ErrorMessage))
            {
                base.Toast(is_result.ErrorMessage);
                return new BizResult<int>(0);
            }
            else
            {
                if (is_result.Result_Data == false)
                {
                    base.Toast("不能保存草稿单");
                    return new BizResult<int>(0);
                }
            }

            Business.SaveLossOverflowPiao save_piao = new SaveLossOverflowPiao();
            // 入库票ID 0 marks a ticket that has never been saved.
            save_piao.入库票ID = this.inPiaoInfo == null ? 0 : this.inPiaoInfo.入库票ID;
            save_piao.仓库ID = this.Lib.仓库ID;
            save_piao.入库方式 = Business.Enum_PiaoIn入库方式.报损.ToString();
            save_piao.日期 = this.PiaoDate;
            // The totals are taken from the bound properties rather than recomputed, so they rely
            // on do_刷新下方合计信息 having run after the last row change.
            save_piao.品种数 = this.品种数;
            save_piao.入库金额 = this.入库金额;
            save_piao.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;


            // Each row is copied field by field into a SaveLossOverflowZhang in list order. An
            // existing 入库帐ID is kept so that Save_票 can match rows already stored.
            IList<Business.SaveLossOverflowZhang> zhangList = new List<Business.SaveLossOverflowZhang>();
            for (int i = 0; i < this.InZhangInfos.Count; i++)
            {
                Business.Query_ZhangIn zhangIn = this.InZhangInfos[i];
                Business.SaveLossOverflowZhang save_zhang = new SaveLossOverflowZhang();
                save_zhang.入库帐ID = zhangIn.入库帐ID;
                save_zhang.商品ID = zhangIn.商品ID;
                save_zhang.帐供应商ID = zhangIn.帐供应商ID;
                save_zhang.帐备注 = zhangIn.帐备注;
                save_zhang.数量 = zhangIn.数量;
                save_zhang.批号 = zhangIn.批号;
                save_zhang.有效期 = zhangIn.有效期;
                save_zhang.进价 = zhangIn.进价;
                save_zhang.金额 = zhangIn.金额;
                zhangList.Add(save_zhang);
            }
            // Result_Data is the ticket ID, which is new on an insert.
            Business.BizResult<int> save_result = Biz_所有业务.nowLib_报损报溢.Save_票(save_piao, zhangList, savetype, is是否新增, Frame.global_Set.Instance.benJiHao);
            // After the first successful save the ticket counts as existing, so later saves update
            // it and the delete menu becomes visible.
            if (!string.IsNullOrEmpty(save_result.ErrorMessage) || save_result.Result_Data == 0)
                return save_result;
            this.Is_新增票 = false;
            foreach (var item in this.MenubtnLists)
            {
                item.Is_是否显示 = true;
            }

            // Only the ID is recorded on the first save. Later saves, deletes and the audit need
            // nothing else from inPiaoInfo.
            if (this.inPiaoInfo == null)
            {
                //第一次保存赋值
                this.inPiaoInfo = new PiaoIn();
                this.inPiaoInfo.入库票ID = save_result.Result_Data;
            }

            return save_result;
        }

        /// <summary>
        /// 审核票
        /// </summary>
        private void ShenHe_票(int 票ID)
        {
            // Audits the ticket by ID, passing this machine's number.
            var result = Business.Biz_所有业务.nowLib_报损报溢.ShenHe_票(票ID, Frame.global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }
            else
            {
                if (result.Result_Data == false)
                {
                    this.Toast("审核失败");
                    return;
                }
            }
            base.Toast("审核成功！");
            // Once audited the page becomes read-only: Save refuses, and closing the page neither
            // saves nor deletes. The busy-state record is then cleared, and a failure there is
            // reported only by toast.
            this.Is草稿票 = false;
            var clear_result=Biz_所有业务.sys_忙状态.Clear_票( BusyStatePiaoType.报损报溢入库票, Frame.global_Set.Instance.benJiHao, 票ID);
            if (!string.IsNullOrEmpty(clear_result.ErrorMessage))
            {
                this.Toast(clear_result.ErrorMessage);
                return;
            }
        }
        #endregion

    }

}
