/*
 * A view model for editing one 报溢 ticket (a PiaoIn header plus its Query_ZhangIn lines in
 * InZhangInfos), saving it as a draft and auditing it. InitializeAsync sets the warehouse, the
 * date and the edit flags, loads an existing ticket when given a Query_LossOverflow_ByID, and
 * subscribes to MessagingCenter. Lines are added, replaced or removed only through messages from
 * LossOverFlowSelectGoodsViewModel and EditZhangSpilloverViewModel, and each change recomputes 品种数
 * and 入库金额. Save maps the header and lines into save objects for nowLib_报损报溢.Save_票. OnEvent_关闭页
 * saves or deletes the draft and then removes the subscriptions that InitializeAsync added.
 */
using Acr.UserDialogs;
using Business;
using Frame;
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
   /// Is草稿票 gates every editing command and Save. Is_新增票 is passed to Save_票. inPiaoInfo carries
   /// the stored ticket ID used by Save and both delete paths.
   /// </summary>
   public class EditSpilloverViewModel : ViewModelBase
    {
        /// <summary>
        /// The selected warehouse. Its 仓库ID goes into the goods-selection parameter and into the
        /// saved header.
        /// </summary>
        Lib _lib;
        public Lib Lib
        {
            get
            {
                return _lib;
            }
            set
            {
                _lib = value;
                OnPropertyChanged("Lib");
            }
        }

        /// <summary>
        /// Filled once in InitializeAsync from the non-stopped entries of the cached warehouse
        /// list. Lib is looked up from it by ID.
        /// </summary>
        ObservableCollection<Lib> _libs;
        public ObservableCollection<Lib> Libs
        {
            get
            {
                return _libs;
            }
            set
            {
                _libs = value;
                OnPropertyChanged("Libs");
            }
        }


        /// <summary>
        /// Defaults to today with the time part dropped, and is copied into 日期 on save.
        /// </summary>
        private DateTime _piaoDate;
        public DateTime PiaoDate
        {
            get
            {
                return _piaoDate;
            }
            set
            {
                _piaoDate = value;
                OnPropertyChanged("PiaoDate");
            }
        }

        /// <summary>
        /// Stays null for a new ticket until the first message adds a line. Whether it is empty
        /// decides delete-versus-save on close, and whether the warehouse can still be changed.
        /// </summary>
        ObservableCollection<Query_ZhangIn> _inZhangInfos;
        public ObservableCollection<Query_ZhangIn> InZhangInfos
        {
            get
            {
                return _inZhangInfos;
            }
            set
            {
                _inZhangInfos = value;
                OnPropertyChanged("InZhangInfos");
            }
        }

        /// <summary>
        /// Set to InZhangInfos.Count by do_刷新下方合计信息, so three lines give 3. Save copies it as is,
        /// so it is only current after that refresh has run.
        /// </summary>
        private int _品种数;
        public int 品种数
        {
            get
            {
                return _品种数;
            }
            set
            {
                _品种数 = value;
                OnPropertyChanged("品种数");
            }
        }

        /// <summary>
        /// The total returned by get_总入库金额 over a snapshot of the lines. It is sent unchanged as
        /// the header amount.
        /// </summary>
        private decimal _入库金额;
        public decimal 入库金额
        {
            get
            {
                return _入库金额;
            }
            set
            {
                _入库金额 = value;
                OnPropertyChanged("入库金额");
            }
        }


        /// <summary>
        /// Null for a new ticket until the first successful Save creates one holding the returned
        /// ID. A nonzero 入库票ID makes Save update that ticket, and makes the delete paths call the
        /// service.
        /// </summary>
        PiaoIn _inPiaoInfo;
        public PiaoIn inPiaoInfo
        {
            get
            {
                return _inPiaoInfo;
            }
            set
            {
                _inPiaoInfo = value;
                OnPropertyChanged("inPiaoInfo");
            }
        }


        /// <summary>
        /// The checks run in order: draft first, then a chosen warehouse. The picked lines do not
        /// come back as a return value; they arrive later through the SaveZhangLossAndSplillover
        /// message.
        /// </summary>
        public ICommand AddGoods_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async obj =>
                {
                    if (!Is草稿票)
                    {
                        Toast("只有草稿才允许编辑");
                        return;
                    }

                    if (Lib == null)
                    {
                        Toast("请选择仓库");
                        return;
                    }

                    LossOverFlowSelectGoodsViewModel.LossOverFlowparameter param = new LossOverFlowSelectGoodsViewModel.LossOverFlowparameter();
                    param.仓库ID = Lib.仓库ID;
                    param.选择商品类型 = Choose_GoodsState.分记录;
                    await Service_界面跳转.ShowWindows(typeof(LossOverFlowSelectGoodsViewModel), param, false, "选择商品");
                });
            }
        }
        /// <summary>
        /// Becomes false after a successful audit, or when a loaded ticket's 票状态 is not "草稿". From
        /// then on commands only toast and Save refuses.
        /// </summary>
        bool _Is草稿票;
        public bool Is草稿票
        {
            get
            {
                return _Is草稿票;
            }
            set
            {
                _Is草稿票 = value;
                OnPropertyChanged("Is草稿票");
            }
        }

        /// <summary>
        /// Sent as is是否新增 to Save_票. It is cleared after the first successful save so later saves
        /// of the same page are not flagged as new.
        /// </summary>
        bool _Is_新增票;
        public bool Is_新增票
        {
            get
            {
                return _Is_新增票;
            }
            set
            {
                _Is_新增票 = value;
                OnPropertyChanged("Is_新增票");
            }
        }



        /// <summary>
        /// The ticket is saved with Enum_SaveType.审核 before auditing, so the audit applies to the
        /// lines on screen. ShenHe_票 uses the ID returned by that save.
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async obj =>
                {
                    if (!this.Is草稿票)
                    {
                        return;
                    }
                    // A non-draft ticket returns silently, but a missing audit right is reported
                    // by a toast.
                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_单据审核权())
                    {
                        this.Toast("没有单据审核权，不能审核");
                        return;
                    }
                    BizResult<int> save_result = Save(Enum_SaveType.审核, this.Is_新增票);

                    if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                    {
                        this.Toast(save_result.ErrorMessage);
                        return;
                    }
                    // A save that reports no error but returns ID 0 is treated as a failure.
                    if (save_result.Result_Data == 0)
                    {
                        this.Toast("保存草稿票失败");
                        return;
                    }

                    // The confirmation comes after the save, so choosing cancel leaves the draft
                    // already stored with its current lines.
                    if (!await this.ShowConfirmAsync("确定审核吗?", "提示", "确定", "取消"))
                    {
                        return;
                    }

                    ShenHe_票(save_result.Result_Data);
                    // Other pages listening for RefreshSpilloverNew reload their lists before this
                    // window closes.
                    MessagingCenter.Send<EditSpilloverViewModel>(this, "RefreshSpilloverNew");
                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        /// <summary>
        /// Opens the line editor as a dialog. The edited item returns through SaveZhangSpillover
        /// and replaces the matching entry found by getIndex.
        /// </summary>
        public ICommand EditZhangIn_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async obj =>
                {
                    if (!Is草稿票)
                    {
                        Toast("只有草稿才允许编辑");
                        return;
                    }

                    // The dialog is given the result of Clone rather than the list entry itself.
                    Query_ZhangIn sl = (Query_ZhangIn)((Query_ZhangIn)obj).Clone();
                    if (sl == null)
                    {
                        this.Toast("编辑帐失败,传参为空?");
                        return;
                    }
                    Service_界面跳转.ShowDialog(base.TitleView, typeof(EditZhangSpilloverViewModel), sl, "商品编辑", false);
                });
            }
        }

        /// <summary>
        /// Also run by the DeleteZhangSpillover handler. When getIndex finds no match (-1), nothing
        /// is removed. The warehouse lock is still recomputed afterwards.
        /// </summary>
        public ICommand DeleteZhangIn_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async obj =>
                {
                    if (!Is草稿票)
                    {
                        Toast("只有草稿才允许删除");
                        return;
                    }

                    Query_ZhangIn sl = obj as Query_ZhangIn;
                    if (sl != null)
                    {
                        // getIndex searches a List snapshot of the collection, and the returned
                        // position is then applied to the collection itself.
                        int index = Biz_所有业务.libIn_查询.getIndex(new List<Query_ZhangIn>(this.InZhangInfos), sl);
                        if (index >= 0)
                        {
                            this.InZhangInfos.RemoveAt(index);
                            await this.do_刷新下方合计信息();
                        }
                    }
                    IsEnabled仓库 = is允许编辑仓库();
                });
            }
        }

        /// <summary>
        /// Bound to the delete menu button that Do_更新界面_公共属性 adds. It runs the same action-sheet
        /// flow as OnEvent_请求弹出菜单列表.
        /// </summary>
        public ICommand DeletePiao_Command
        {
            get
            {
                return new Xamarin.Forms.Command(obj =>
                {
                    Service_对话框.ActionSheet(this.GetType(), "",
                        new ActionSheetOption("删除草稿票", async () =>
                        {
                            if (!Is草稿票)
                            {
                                Toast("已审核的票不允许删除");
                                return;
                            }
                            // An empty string means the delete worked or there was no stored
                            // ticket. Otherwise the returned text is shown.
                            string msg = do_删除票帐();
                            if (!string.IsNullOrEmpty(msg))
                            {
                                Toast(msg);
                                return;
                            }
                            await Service_界面跳转.CloseWindows();
                            MessagingCenter.Send<EditSpilloverViewModel>(this, "RefreshSpilloverNew");
                        }));
                });
            }
        }

        /// <summary>
        /// Comes from the operator's 日期修改权 right, and is forced false for an audited ticket.
        /// </summary>
        private bool _IsEnabled日期;
        public bool IsEnabled日期
        {
            get
            {
                return _IsEnabled日期;
            }
            set
            {
                _IsEnabled日期 = value;
                OnPropertyChanged("IsEnabled日期");
            }
        }

        /// <summary>
        /// True only while there are no lines. It is set false for chain mode and for an audited
        /// ticket.
        /// </summary>
        bool _IsEnabled仓库;
        public bool IsEnabled仓库
        {
            get
            {
                return _IsEnabled仓库;
            }
            set
            {
                _IsEnabled仓库 = value;
                OnPropertyChanged("IsEnabled仓库");
            }
        }

        /// <summary>
        /// With a null obj the page starts a new ticket and hides the menu buttons. With a
        /// Query_LossOverflow_ByID it loads that ticket. The subscriptions are made last in both
        /// cases, and IsBusy is reset in finally even if a step throws.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            try
            {
                this.IsBusy = true;

                IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();// 是否允许修改日期
                IsEnabled仓库 = true;
                Is草稿票 =  true;

                // The first warehouse becomes the default, but only when at least one is returned.
                Libs = new ObservableCollection<Lib>(Biz_所有业务.doc_仓库.Query_非停用(Biz_缓存资料.libList));
                if (Libs != null && Libs.Count > 0)
                {
                    Lib = Libs[0];
                }
               


                // A nonzero ChainModeLibID replaces the default warehouse with that ID and locks
                // the choice.
                if (global_Set.Instance.ChainModeLibID != 0)
                {
                    IsEnabled仓库 = false;
                    Lib = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(Libs, global_Set.Instance.ChainModeLibID);
                }

                // Overwritten by the ticket's own date when an existing ticket is loaded.
                PiaoDate = DateTime.Now.Date;

                // The exact type is compared, so a subclass of Query_LossOverflow_ByID would match
                // neither branch.
                if (obj != null && obj.GetType() == typeof(Query_LossOverflow_ByID))
                {
                    Is_新增票 = false;
                    // Made visible here, then set again by Do_更新界面_公共属性 to match Is草稿票.
                    foreach (Frame.Menubtn item in this.MenubtnLists)
                    {
                        item.Is_是否显示 = true;
                    }

                    Do_更新界面_公共属性((Query_LossOverflow_ByID)obj);
                }
                else if (obj == null)
                {
                    Is_新增票 = true;
                    Is草稿票 = true;
                    foreach (Frame.Menubtn item in this.MenubtnLists)
                    {
                        item.Is_是否显示 = false;
                    }
                }

                // Must be paired with the unsubscribe in OnEvent_关闭页, which uses the same three
                // keys and sender types.
                this.do_接收消息_选中供应商_删除帐_更新帐_审核收款();
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Returns true for a null or empty list. Once a line exists, its goods were chosen for the
        /// current warehouse, so the warehouse stays fixed.
        /// </summary>
        public bool is允许编辑仓库()
        {
            if (InZhangInfos == null || InZhangInfos.Count == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// One option, 删除草稿票. It refuses for an audited ticket, deletes the stored ticket if there
        /// is one, then closes and broadcasts RefreshSpilloverNew.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "",
                new ActionSheetOption("删除草稿票", async () =>
                {
                    if (!Is草稿票)
                    {
                        Toast("已审核的票不允许删除");
                        return;
                    }
                    string msg = do_删除票帐();
                    if (!string.IsNullOrEmpty(msg))
                    {
                        Toast(msg);
                        return;
                    }
                    await Service_界面跳转.CloseWindows();
                    MessagingCenter.Send<EditSpilloverViewModel>(this, "RefreshSpilloverNew");
                }));
        }

        /// <summary>
        /// For a draft with no lines, the stored ticket is deleted. For a draft with lines, it is
        /// saved with Enum_SaveType.保存. A failure returns false before the unsubscribe step, so the
        /// handlers stay registered. An audited ticket only unsubscribes and returns true.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            if (Is草稿票)//有编辑草稿控件
            {
                if (InZhangInfos == null || InZhangInfos.Count == 0)//没有帐-删除
                {
                    BizResult<bool> result = Delete_票();
                    // Delete_票 has already toasted any error, so only Result_Data is checked.
                    if (!result.Result_Data)
                    {
                        return false;
                    }
                }
                else//有帐-保存
                {
                    BizResult<int> save_result = Save(Enum_SaveType.保存, this.Is_新增票);

                    if (!string.IsNullOrEmpty(save_result.ErrorMessage))
                    {
                        this.Toast(save_result.ErrorMessage);
                        return false;
                    }
                    if (save_result.Result_Data == 0)
                    {
                        this.Toast("保存草稿票失败");
                        return false;
                    }
                }
                MessagingCenter.Send<EditSpilloverViewModel>(this, "RefreshSpilloverNew");
            }

            this.do_注销消息_选中供应商_删除帐_更新帐_审核收款();

            return true;
        }

        /// <summary>
        /// The delete button is added before the visibility loop, so it is shown or hidden together
        /// with the others according to Is草稿票.
        /// </summary>
        private void Do_更新界面_公共属性(Query_LossOverflow_ByID allInfo)
        {
            base.MenubtnLists.Add(new Menubtn("whitedelete.png", true, DeletePiao_Command));

            inPiaoInfo = allInfo.piao;

            // A new collection is built from allInfo.zhang, so adding or removing lines does not
            // change that source list.
            InZhangInfos = new ObservableCollection<Query_ZhangIn>(new List<Query_ZhangIn>(allInfo.zhang));
            IsEnabled仓库 = is允许编辑仓库();
            // Finds the ticket's warehouse in Libs by 仓库ID. This overrides the default or
            // chain-mode warehouse set earlier.
            Lib = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(this.Libs, inPiaoInfo.仓库ID);

            PiaoDate = inPiaoInfo.日期;

            // Only the exact status "草稿" counts as a draft. Any other value makes the page
            // read-only and locks the date and warehouse.
            Is草稿票 = (inPiaoInfo.票状态 == "草稿") ? true : false;
            foreach (Frame.Menubtn item in this.MenubtnLists)
            {
                item.Is_是否显示 = Is草稿票;
            }
            if (!Is草稿票)
            {
                IsEnabled日期 = false;
                IsEnabled仓库 = false;
            }

            
            do_刷新下方合计信息();
        }

        /// <summary>
        /// Requires InZhangInfos to be non-null, and every caller runs it only after the collection
        /// exists. Task.FromResult is already complete, so the method finishes synchronously.
        /// </summary>
        private async Task do_刷新下方合计信息()
        {
            品种数 = this.InZhangInfos.Count;
            入库金额 = Biz_所有业务.libIn_查询.get_总入库金额(new List<Query_ZhangIn>(this.InZhangInfos));
            await Task.FromResult(true);
        }

        /// <summary>
        /// Each Unsubscribe must use the same sender type, argument type and key as the matching
        /// Subscribe, or the handler stays registered.
        /// </summary>
        private void do_注销消息_选中供应商_删除帐_更新帐_审核收款()
        {
            MessagingCenter.Unsubscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "DeleteZhangSpillover");
            MessagingCenter.Unsubscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangSpillover");
            MessagingCenter.Unsubscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangLossAndSplillover");
        }


        //添加或更新消息，选中供应商
        private void do_接收消息_选中供应商_删除帐_更新帐_审核收款()
        {
            //删除、添加或更新消息，采购明细
            MessagingCenter.Subscribe<LossOverFlowSelectGoodsViewModel, ObservableCollection<Query_ZhangIn>>(this, "SaveZhangLossAndSplillover", async (sender, arg) =>
            {
                // Receives the batch picked on the selection screen. A null batch is toasted, and
                // an empty one is ignored.
                if (arg == null)
                {
                    this.Toast("传入采购明细错误");
                    return;
                }
                ObservableCollection<Query_ZhangIn> zhang_List = arg;

                if (zhang_List.Count < 1)
                {
                    return;
                }

                // Each item is either appended, when it is not found by is帐存在列表中, or written over
                // the match at its getIndex position.
                foreach (var item in zhang_List)
                {
                    //不存在帐     新增加帐
                    if (InZhangInfos == null || InZhangInfos.Count == 0 || !Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(this.InZhangInfos), item))
                    {
                        if (InZhangInfos == null)
                        {
                            InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                        }
                        InZhangInfos.Add(item);
                    }
                    else
                    {
                        int index = Biz_所有业务.libIn_查询.getIndex(this.InZhangInfos, item);
                        if (index < 0)
                        {
                            this.Toast("获取更新帐信息失败");
                            // Returning here leaves the earlier items of the batch applied, but
                            // skips the lock and total refresh.
                            return;
                        }
                        InZhangInfos[index] = item;
                    }
                }
                IsEnabled仓库 = is允许编辑仓库();
                await this.do_刷新下方合计信息();
            });

            //删除、添加或更新消息，采购明细
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "DeleteZhangSpillover", async (sender, arg) =>
            {
                // Forwards to DeleteZhangIn_Command, which checks the draft state again.
                if (arg == null)
                {
                    this.Toast("传入商品明细错误");
                    return;
                }
                this.DeleteZhangIn_Command.Execute(arg);
            });

            //删除、添加或更新消息，采购明细
            MessagingCenter.Subscribe<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangSpillover", async (sender, arg) =>
            {
                // Receives one line saved in the line editor. It is added, or it replaces the
                // matching entry, by the same rules as the batch handler.
                if (arg == null)
                {
                    this.Toast("传入商品明细错误");
                    return;
                }
                Query_ZhangIn sl = arg;

                // The amount is recomputed from price and quantity before storing, so 进价 2.5 with
                // 数量 4 gives 金额 10.
                sl.金额 = sl.进价 * sl.数量;

                //不存在帐     新增加帐
                if (InZhangInfos == null || InZhangInfos.Count == 0 || !Biz_所有业务.libIn_查询.is帐存在列表中(new List<Query_ZhangIn>(this.InZhangInfos), sl))
                {
                    if (InZhangInfos == null)
                    {
                        InZhangInfos = new ObservableCollection<Query_ZhangIn>();
                    }
                    InZhangInfos.Add(sl);
                }
                else
                {
                    int index = Biz_所有业务.libIn_查询.getIndex(this.InZhangInfos, sl);
                    if (index < 0)
                    {
                        this.Toast("获取更新帐信息失败");
                        return;
                    }
                    InZhangInfos[index] = sl;
                }
                IsEnabled仓库 = is允许编辑仓库();
                await this.do_刷新下方合计信息();
            });

        }



        /// <summary>
        /// With no stored ticket (null inPiaoInfo or ID 0) it returns true without calling the
        /// service. After a successful delete it also clears the ticket's busy state for this
        /// machine's benJiHao. Errors are toasted here.
        /// </summary>
        private BizResult<bool> Delete_票()
        {
            if (inPiaoInfo != null && inPiaoInfo.入库票ID != 0)
            {
                BizResult<bool> delete_piao_result = Biz_所有业务.nowLib_报损报溢.Delete_票(inPiaoInfo.入库票ID);

                if (!string.IsNullOrEmpty(delete_piao_result.ErrorMessage))
                {
                    this.Toast(delete_piao_result.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                if (!delete_piao_result.Result_Data)
                {
                    this.Toast("删除草稿票失败");
                    return new BizResult<bool>(false);
                }

                BizResult<bool> result_clear_piao = Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.报损报溢, global_Set.Instance.benJiHao, inPiaoInfo.入库票ID);
                if (!string.IsNullOrEmpty(result_clear_piao.ErrorMessage))
                {
                    this.Toast(result_clear_piao.ErrorMessage);
                    return new BizResult<bool>(false);
                }
                return new BizResult<bool>(true);
            }
            return new BizResult<bool>(true);
        }

        /// <summary>
        /// Returns the error text instead of toasting it, and empty on success. Unlike Delete_票, it
        /// makes no Clear_票 call.
        /// </summary>
        private string do_删除票帐()
        {
            if (inPiaoInfo != null && inPiaoInfo.入库票ID != 0)
            {
                BizResult<bool> delete_piao_result = Biz_所有业务.nowLib_报损报溢.Delete_票(inPiaoInfo.入库票ID);

                if (!string.IsNullOrEmpty(delete_piao_result.ErrorMessage))
                {
                    return delete_piao_result.ErrorMessage;
                }
                if (!delete_piao_result.Result_Data)
                {
                    return "删除草稿票失败";
                }
            }
            return "";
        }

        /// <summary>
        /// Having no lines is the only failing case, and it reports that through ErrorMessage.
        /// </summary>
        private BizResult<bool> isSave()
        {
            if (InZhangInfos == null || InZhangInfos.Count == 0)
            {
                return new BizResult<bool>("请添加商品", false);
            }
            return new BizResult<bool>(true);
        }

        /// <summary>
        /// Returns ID 0 when nothing was saved. The read-only case returns a message for the caller
        /// to show. The no-lines case is toasted here and returns no message, so callers then show
        /// their own generic failure.
        /// </summary>
        private BizResult<int> Save(Enum_SaveType savetype, bool is是否新增)
        {
            if (!Is草稿票)
            {
                return new BizResult<int>("只读状态，不允许保存", 0);
            }
            BizResult<bool> isSaveResult = isSave();
            if (!string.IsNullOrEmpty(isSaveResult.ErrorMessage))
            {
                this.Toast(isSaveResult.ErrorMessage);
                return new BizResult<int>(0);
            }
            if (!isSaveResult.Result_Data)
            {
                this.Toast(@"不能保存草稿单");
                return new BizResult<int>(0);
            }

            SaveLossOverflowPiao inPiao = new SaveLossOverflowPiao();
            // ID 0 marks a ticket that has not yet been stored.
            inPiao.入库票ID = this.inPiaoInfo == null ? 0 : inPiaoInfo.入库票ID;
            inPiao.仓库ID = this.Lib.仓库ID;
            // The mode is stored as the enum member's name text.
            inPiao.入库方式 = Enum_PiaoIn入库方式.报溢.ToString();
            inPiao.日期 = this.PiaoDate;
            // These totals are taken from the properties rather than recomputed, so they reflect
            // the last do_刷新下方合计信息 call.
            inPiao.品种数 = 品种数;
            inPiao.入库金额 = 入库金额;
            inPiao.操作员 = Biz_操作员和权限.Instance.nowOperator.姓名;

            IList<SaveLossOverflowZhang> inZhangs = new List<SaveLossOverflowZhang>();
            // Lines are mapped field by field in list order. Only the fields listed are sent.
            for (int i = 0; i < InZhangInfos.Count; i++)
            {
                Query_ZhangIn sl = this.InZhangInfos[i];

                SaveLossOverflowZhang inZhang = new SaveLossOverflowZhang();

                inZhang.入库帐ID = sl.入库帐ID;
                inZhang.商品ID = sl.商品ID;
                inZhang.帐供应商ID = sl.帐供应商ID;
                inZhang.帐备注 = sl.帐备注;
                inZhang.数量 = sl.数量;
                inZhang.批号 = sl.批号;
                inZhang.有效期 = sl.有效期;
                inZhang.进价 = sl.进价;
                inZhang.金额 = sl.金额;

                inZhangs.Add(inZhang);
            }

            BizResult<int> save_result = Biz_所有业务.nowLib_报损报溢.Save_票(inPiao, inZhangs, savetype, is是否新增, global_Set.Instance.benJiHao);

            // After a successful save the ticket is treated as existing and the menu buttons are
            // shown.
            if (!string.IsNullOrEmpty(save_result.ErrorMessage) || save_result.Result_Data == 0)
                return save_result;
            Is_新增票 = false;
            foreach (Frame.Menubtn item in this.MenubtnLists)
            {
                item.Is_是否显示 = true;
            }
            // Only a ticket that had no piao object takes the returned ID. A later Save or
            // Delete_票 then targets that ID instead of inserting again.
            if (inPiaoInfo == null)
            {
                inPiaoInfo = new PiaoIn();
                inPiaoInfo.入库票ID = save_result.Result_Data;
            }
           
            return save_result;             
        }



        /// <summary>
        /// Audits the ticket for this machine's benJiHao. An error message or a false result is
        /// toasted and leaves Is草稿票 unchanged. On success the page becomes read-only and the
        /// ticket's busy state is cleared.
        /// </summary>
        private void ShenHe_票(int 票ID)
        {
            BizResult<bool> result = Biz_所有业务.nowLib_报损报溢.ShenHe_票(票ID, global_Set.Instance.benJiHao);

            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }
            if (!result.Result_Data)
            {
                this.Toast("审核失败");
                return;
            }
            this.Toast("审核成功！");
            Is草稿票 = false;
            //清除忙状态
            Biz_所有业务.sys_忙状态.Clear_票(BusyStatePiaoType.报损报溢, global_Set.Instance.benJiHao, 票ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }
        }
    }
}
