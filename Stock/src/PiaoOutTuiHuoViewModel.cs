/*
 * Backs a page with two paged lists of PiaoOutQuery rows filtered by PiaoOut_XiaoShouFangShi.销售退货.
 * Piaoinfo_News is filled from Query_草稿单, and Piaoinfo_Olds from Query_审核单 for the day held in
 * QueryDateTime_old. Each refresh command either restarts at page 1 or appends the next page, and
 * it advances its page counter only when rows come back. EditPiao_Command checks the ticket
 * through sys_忙状态 and loads the full record before opening EditPiaoOutTuiHuoViewModel, whose
 * MessagingCenter messages later trigger a scroll-to-top message and a list reload.
 * InitializeAsync sets the page numbers and subscriptions before any refresh, and OnEvent_关闭页
 * removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Stock
{
    class PiaoOutTuiHuoViewModel : ViewModelBase
    {

        /// <summary>
        /// Null until the first non-empty page arrives, and set back to null on a reset, so
        /// bindings see null rather than an empty collection when nothing has loaded.
        /// </summary>
        ObservableCollection<PiaoOutQuery> _piaoinfo_News;
        ObservableCollection<PiaoOutQuery> _piaoinfo_Olds;
        /// <summary>
        /// The next page to request: it starts at 1 and is incremented after each non-empty page,
        /// so after pages 1 and 2 have loaded it holds 3.
        /// </summary>
        int _pageNumber_News;
        int _pageNumber_Olds;
        /// <summary>
        /// The day passed to Query_审核单, set to DateTime.Now at init and then moved one day at a
        /// time by the two date commands.
        /// </summary>
        DateTime _queryDateTime_old;

        public ICommand AddPiao_Command
        {
            get
            {
                // Opens the editor with null navigation data, the same window type that
                // EditPiao_Command opens with a loaded record.
                return new Command<string>(async msg =>
                {
                    await Service_界面跳转.ShowWindows(typeof(EditPiaoOutTuiHuoViewModel), null, false, "销售退货");
                });
            }
        }
        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Any parameter that is null or not exactly a PiaoOutQuery is ignored without
                    // a message.
                    if (obj != null && obj.GetType() == typeof(PiaoOutQuery))
                    {
                        PiaoOutQuery queryModel = (PiaoOutQuery)obj;
                        BizResult<PiaoOutZhangOutCustomerQuery> result_读取单张销售单 = null;
                        //如果是草稿单，先读取单据，再设置忙状态
                        if (queryModel.票状态.Equals(PiaoOut_ZhuangTai.草稿.ToString()))
                        {
                            // Because the read comes first, a failed read returns before any busy
                            // flag has been set for this ticket.
                            result_读取单张销售单 = Biz_所有业务.libOut_查询.Query_一张销售单(queryModel.销售票ID);
                            if (!string.IsNullOrEmpty(result_读取单张销售单.ErrorMessage))
                            {
                                Toast(result_读取单张销售单.ErrorMessage);
                                return;
                            }
                            // The flag is set for this machine's benJiHao; either an ErrorMessage
                            // or a false Result_Data aborts, so the editor opens only once the
                            // flag is set.
                            var result_设置忙状态 = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售, global_Set.Instance.benJiHao, queryModel.销售票ID);
                            if (!string.IsNullOrEmpty(result_设置忙状态.ErrorMessage))
                            {
                                Toast(result_设置忙状态.ErrorMessage);
                                return;
                            }
                            if (!result_设置忙状态.Result_Data)
                            {
                                Toast("设置忙状态失败");
                                return;
                            }
                        }

                        //如果是审核单，就查询这张销售票的状态，查看是否已经被其他机器打开

                        if (queryModel.票状态.Equals(PiaoOut_ZhuangTai.已收款.ToString()))
                        {
                            // For this status the check comes before the read: a false Result_Data
                            // from Set_票是否被打开 stops with a toast, and no record is loaded.
                            var result_是否复核完成 = Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.销售, global_Set.Instance.benJiHao, queryModel.销售票ID);
                            if (!string.IsNullOrEmpty(result_是否复核完成.ErrorMessage))
                            {
                                Toast(result_是否复核完成.ErrorMessage);
                                return;
                            }
                            if (!result_是否复核完成.Result_Data)
                            {
                                Toast("这张票已经被打开");
                                return;
                            }

                            result_读取单张销售单 = Biz_所有业务.libOut_查询.Query_一张销售单(queryModel.销售票ID);
                            if (!string.IsNullOrEmpty(result_读取单张销售单.ErrorMessage))
                            {
                                Toast(result_读取单张销售单.ErrorMessage);
                                return;
                            }

                        }

                        // The loaded record's Result_Data becomes the navigation data, with the
                        // same "销售退货" title as a new ticket.
                        await Service_界面跳转.ShowWindows(typeof(EditPiaoOutTuiHuoViewModel), result_读取单张销售单.Result_Data, false, "销售退货");

                    }
                });
            }
        }

        public ObservableCollection<PiaoOutQuery> Piaoinfo_News
        {
            get { return _piaoinfo_News; }
            // Each setter raises PropertyChanged with a literal name, so renaming a property also
            // requires changing its string.
            set { _piaoinfo_News = value; OnPropertyChanged("Piaoinfo_News"); }
        }
        public ObservableCollection<PiaoOutQuery> Piaoinfo_Olds
        {
            get { return _piaoinfo_Olds; }
            set { _piaoinfo_Olds = value; OnPropertyChanged("Piaoinfo_Olds"); }
        }
        public int PageNumber_News
        {
            get { return _pageNumber_News; }
            set { _pageNumber_News = value; OnPropertyChanged("PageNumber_News"); }
        }
        public int PageNumber_Olds
        {
            get { return _pageNumber_Olds; }
            set { _pageNumber_Olds = value; OnPropertyChanged("PageNumber_Olds"); }
        }
        public DateTime QueryDateTime_old
        {
            get { return _queryDateTime_old; }
            set { _queryDateTime_old = value; OnPropertyChanged("QueryDateTime_old"); }
        }




        /// <summary>
        /// Drops the message subscriptions before delegating, then passes base's return value
        /// through.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }
        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();
        }


        /// <summary>
        /// The old list is not loaded here. The new list is, and even though Execute gets true,
        /// PageNumber_News is 1, so the list is cleared and page 1 is fetched.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            QueryDateTime_old = DateTime.Now;
            PageNumber_News = 1;
            PageNumber_Olds = 1;

            do_注册消息订阅();
            RefreshPiaoNew_Command.Execute(true);
            do_注册消息订阅();
            // Sends "InitEvent" from this instance after a 3000 ms sleep on a thread-pool task, so
            // the send happens off the UI thread.
            new System.Threading.Tasks.Task(() =>
            {
                System.Threading.Thread.Sleep(3000);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();
        }

        /// <summary>
        /// Removes only the two EditPiaoOutTuiHuoViewModel messages that do_注册消息订阅 registers.
        /// </summary>
        void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutOld");
            MessagingCenter.Unsubscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutNew");
        }
        void do_注册消息订阅()
        {
            //确认完成 或作废完成
            MessagingCenter.Subscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutNew", (sender) => {
                // The scroll message goes out before the reload, so the view is back at the top as
                // the list restarts from page 1.
                MessagingCenter.Send(this, "NewScrollTop");
                RefreshPiaoNew_Command.Execute(false);
            });
            //确认取消 或撤销完成
            MessagingCenter.Subscribe<EditPiaoOutTuiHuoViewModel>(this, "RefreshPiaoOutOld", (sender) => {
                MessagingCenter.Send(this, "OldScrollTop");
                RefreshPiaoOld_Command.Execute(false);
            });



        }

        /// <summary>
        /// Reloads both lists from page 1.
        /// </summary>
        void Vm_event_refreshPiaoTuiHuo()
        {
            RefreshPiaoNew_Command.Execute(false);
            RefreshPiaoOld_Command.Execute(false);
        }
        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                // A parameter of false restarts from page 1 with an emptied list, and true appends
                // the page held in PageNumber_Olds.
                return new Command<bool>(async (is_读取下一个分页的数据) =>
                {


                    if (is_读取下一个分页的数据 == false)
                    {
                        // The list is nulled immediately, so the view empties before the query
                        // returns.
                        PageNumber_Olds = 1; ;//页数重置
                        Piaoinfo_Olds = null;
                    }
                    // The query runs synchronously on the caller's thread; the lambda only awaits
                    // an already completed task at the end.
                    var response = Biz_所有业务.libOut_查询.Query_审核单(QueryDateTime_old, 0, PiaoOut_XiaoShouFangShi.销售退货, PageNumber_Olds);
                    if (response.ErrorMessage != "")
                    {
                        Toast(response.ErrorMessage);
                        return;
                    }
                    IList<PiaoOutQuery> piaoinfo = response.Result_Data;
                    if (piaoinfo != null)
                    {
                        // An empty page leaves the counter unchanged, so repeated load-more calls
                        // at the end keep asking for the same page number.
                        if (piaoinfo.Count > 0)
                        {
                            if (Piaoinfo_Olds == null)
                            {
                                Piaoinfo_Olds = new ObservableCollection<PiaoOutQuery>();
                            }
                            Piaoinfo_Olds.AddRange(piaoinfo);
                            // For example, after a reset, a non-empty page 1 moves the counter to
                            // 2.
                            PageNumber_Olds++; //增加页数
                        }

                    }

                    await Task.FromResult(true);
                });
            }
        }
        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Command<bool>(async (is_读取下一个分页的数据) =>
                {



                    if (is_读取下一个分页的数据 == false)
                    {
                        PageNumber_News = 1;
                    }

                    // The clear depends on the page number, not the flag, so a load-more call made
                    // before any page has arrived also clears the list and fetches page 1.
                    if (PageNumber_News == 1)
                    {
                        Piaoinfo_News = null;
                    }
                    // Unlike the old list, this query takes no date, only the sale type and page.
                    var response = Biz_所有业务.libOut_查询.Query_草稿单(0, PiaoOut_XiaoShouFangShi.销售退货, PageNumber_News);
                    if (!string.IsNullOrEmpty(response.ErrorMessage))
                    {
                        Toast(response.ErrorMessage);
                        return;
                    }
                    IList<PiaoOutQuery> piaoinfo = response.Result_Data;
                    if (piaoinfo != null)
                    {
                        if (piaoinfo.Count > 0)
                        {
                            if (Piaoinfo_News == null)
                            {
                                Piaoinfo_News = new ObservableCollection<PiaoOutQuery>();
                            }
                            Piaoinfo_News.AddRange(piaoinfo);
                            PageNumber_News++; //增加页数
                        }

                    }


                    await Task.FromResult(true);
                });
            }
        }

        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<Object>(async (obj) =>
                {
                    // Only moves the date forward; Piaoinfo_Olds keeps its rows until
                    // RefreshPiaoOld_Command is run again.
                    QueryDateTime_old = QueryDateTime_old.AddDays(1);
                    await Task.FromResult(true);
                });
            }
        }
        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<Object>(async (obj) =>
                {
                    // Moves the date back one day, with the same need for a separate refresh.
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                    await Task.FromResult(true);
                });
            }
        }
    }
}
