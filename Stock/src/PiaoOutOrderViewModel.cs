/*
 * Backs a page that lists sales orders in two paged collections: Piaoinfo_News, filled from
 * Query_销售订单_草稿, and Piaoinfo_Olds, filled from Query_销售订单_审核 for the date in QueryDateTime_old.
 * Each refresh command either restarts at page 1 or appends the next page, and the page counters
 * record which page to fetch next. EditPiao_Command marks an order busy and loads its details
 * before opening EditPiaoOutOrderViewModel. That editor later asks this view model through
 * MessagingCenter to reload a list. InitializeAsync must run first to set the counters and
 * subscriptions, and OnEvent_关闭页 removes those subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    class PiaoOutOrderViewModel : ViewModelBase
    {
        private System.Collections.ObjectModel.ObservableCollection<Query_PiaoOutOrder> _piaoinfo_News;
        private System.Collections.ObjectModel.ObservableCollection<Query_PiaoOutOrder> _piaoinfo_Olds;
        /// <summary>
        /// Both page counters hold the number of the next page to request: they start at 1 and rise
        /// by one only after a query returns at least one row.
        /// </summary>
        private int _pageNumber_News;
        private int _pageNumber_Olds;
        /// <summary>
        /// Date passed to the 审核 query; the two date-shift commands move it by whole days.
        /// </summary>
        private DateTime _queryDateTime_old;

        #region 属性
        /// <summary>
        /// 草稿
        /// </summary>
        public ICommand AddPiao_Command
        {
            get
            {
                return new Xamarin.Forms.Command<string>(async (string msg) =>
                {
                    // Opens the editor with null navigation data, unlike EditPiao_Command, which
                    // passes the loaded order; the msg parameter is ignored.
                    await Service_界面跳转.ShowWindows(typeof(EditPiaoOutOrderViewModel), null, false, "销售订单");
                });
            }
        }

        /// <summary>
        /// 打开
        /// </summary>
        public ICommand EditPiao_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (object obj) =>
                {
                    // Only an object whose runtime type is exactly Query_PiaoOutOrder is handled;
                    // null, other types and subclasses are ignored without a message.
                    if (obj != null && obj.GetType() == typeof(Query_PiaoOutOrder))
                    {
                        var item = (Query_PiaoOutOrder)obj;
                        BizResult<Query_PiaoOutOrder_ByID> bret_订单 = null;
                        // For a 审核 order the details are loaded before the busy flag is set, so a
                        // failed load leaves the order unmarked; an error message or a false
                        // Result_Data stops the command before the editor opens.
                        if (item.状态.Equals(PiaoOutOrderState.审核.ToString()))
                        {//查询票详细信息
                            bret_订单 = Biz_所有业务.libOut_订单.Query_一张销售订单(item.订单票ID);
                            if (!string.IsNullOrEmpty(bret_订单.ErrorMessage))
                            {
                                base.Toast(bret_订单.ErrorMessage);
                                return;
                            }

                            //把忙状态设为忙
                            BizResult<bool> bret_忙 = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售订单, global_Set.Instance.benJiHao, item.订单票ID);
                            if (!string.IsNullOrEmpty(bret_忙.ErrorMessage))
                            {
                                base.Toast(bret_忙.ErrorMessage);
                                return;
                            }
                            if (!bret_忙.Result_Data)
                            {
                                base.Toast("设置忙状态失败");
                                return;
                            }
                        }

                        // For a 草稿 order the order of steps is reversed: Set_票是否被打开 runs first,
                        // and a false result means the order is already open, so the user is told
                        // and nothing is loaded.
                        if (item.状态.Equals(PiaoOutOrderState.草稿.ToString()))
                        {

                            //将忙状态设为忙
                            BizResult<bool> bret_忙 = Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.销售订单, global_Set.Instance.benJiHao, item.订单票ID);
                            if (!string.IsNullOrEmpty(bret_忙.ErrorMessage))
                            {
                                base.Toast(bret_忙.ErrorMessage);
                                return;
                            }
                            if (!bret_忙.Result_Data)
                            {
                                base.Toast("这张票已经被打开");
                                return;
                            }
                            //查询票详细信息
                            bret_订单 = Biz_所有业务.libOut_订单.Query_一张销售订单(item.订单票ID);
                            if (!string.IsNullOrEmpty(bret_订单.ErrorMessage))
                            {
                                base.Toast(bret_订单.ErrorMessage);
                                return;
                            }
                        }
                        // The loaded order details become the editor's navigation data.
                        await Service_界面跳转.ShowWindows(typeof(EditPiaoOutOrderViewModel), bret_订单.Result_Data, false, "销售订单");
                    }
                });
            }
        }

        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                return new Xamarin.Forms.Command<bool>(async (bool is_读取下一个分页的数据) =>
                {
                    // A fresh load (false) resets to page 1 and drops the current list; true
                    // appends the page held in PageNumber_Olds.
                    if (!is_读取下一个分页的数据)
                    {
                        PageNumber_Olds = 1;
                        Piaoinfo_Olds = null;
                    }

                    // Stops paging when the first page came back short. Example with 页长 20: page 1
                    // returns 12 rows, PageNumber_Olds becomes 2, and the next append request sees
                    // 12 < 20 and returns without querying. Past page 2, paging ends only when a
                    // query returns no rows, which leaves the counter unchanged.
                    if (PageNumber_Olds == 2 && Piaoinfo_Olds != null && Piaoinfo_Olds.Count < global_Set.Instance.页长)
                    {
                        return;
                    }

                    // Requests page PageNumber_Olds, of 页长 rows, for the date in
                    // QueryDateTime_old.
                    var bret = Biz_所有业务.libOut_订单.Query_销售订单_审核(QueryDateTime_old, 0, PageNumber_Olds, global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(bret.ErrorMessage))
                    {
                        base.Toast(bret.ErrorMessage);
                        return;
                    }
                    var li = bret.Result_Data;

                    if (li != null && li.Count > 0)
                    {
                        // The collection is created only once rows arrive, so after a fresh load
                        // with no results Piaoinfo_Olds stays null rather than empty.
                        if (Piaoinfo_Olds == null)
                            Piaoinfo_Olds = new System.Collections.ObjectModel.ObservableCollection<Query_PiaoOutOrder>();
                        ToolHepler.AddRange(Piaoinfo_Olds, li);

                        PageNumber_Olds++;
                    }

                });
            }
        }

        /// <summary>
        /// 草稿、审核、完成 都算是最新的。
        /// </summary>
        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Xamarin.Forms.Command<bool>(async (bool is_读取下一个分页的数据) =>
                {
                    // Same paging rules as RefreshPiaoOld_Command; the second test repeats the
                    // reset condition, so together they clear Piaoinfo_News only on a fresh load.
                    if (!is_读取下一个分页的数据)
                    {
                        PageNumber_News = 1;
                    }

                    if (PageNumber_News == 1 && !is_读取下一个分页的数据)
                    {
                        Piaoinfo_News = null;
                    }

                    if (PageNumber_News == 2 && Piaoinfo_News != null && Piaoinfo_News.Count < global_Set.Instance.页长)
                    {
                        return;
                    }

                    // Unlike the old-list query, this one takes no date.
                    var bret = Biz_所有业务.libOut_订单.Query_销售订单_草稿(0, PageNumber_News, global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(bret.ErrorMessage))
                    {
                        base.Toast(bret.ErrorMessage);
                        return;
                    }
                    var li = bret.Result_Data;

                    if (li != null && li.Count > 0)
                    {
                        if (Piaoinfo_News == null)
                            Piaoinfo_News = new System.Collections.ObjectModel.ObservableCollection<Query_PiaoOutOrder>();
                        ToolHepler.AddRange(Piaoinfo_News, li);

                        PageNumber_News++;
                    }

                });
            }
        }


        /// <summary>
        /// 查询日期，向后偏移一天
        /// </summary>
        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    // Only the date changes here; Piaoinfo_Olds keeps its rows until
                    // RefreshPiaoOld_Command runs again.
                    QueryDateTime_old = QueryDateTime_old.AddDays(1);
                });
            }
        }

        /// <summary>
        /// 查询日期，向前偏移一天
        /// </summary>
        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                // Moves the date one day back; as with the next-day command, the list is not
                // reloaded here.
                return new Xamarin.Forms.Command(async () =>
                {
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                });
               
            }
        }

        /// <summary>
        /// 销售订单票 查最新的
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Query_PiaoOutOrder> Piaoinfo_News
        {
            get { return _piaoinfo_News; }
            // Setting null or a new collection raises PropertyChanged so bound views rebind; the
            // refresh commands clear the list this way.
            set { _piaoinfo_News = value; this.OnPropertyChanged("Piaoinfo_News"); }
        }

        /// <summary>
        /// 销售订单票 单据日期旧的票
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Query_PiaoOutOrder> Piaoinfo_Olds
        {
            get { return _piaoinfo_Olds; }
            set { _piaoinfo_Olds = value; this.OnPropertyChanged("Piaoinfo_Olds"); }
        }

        /// <summary>
        /// 最新的页码
        /// </summary>
        public int PageNumber_News
        {
            get { return _pageNumber_News; }
            set { _pageNumber_News = value; this.OnPropertyChanged("PageNumber_News"); }
        }

        /// <summary>
        /// 旧的票据的页码
        /// </summary>
        public int PageNumber_Olds
        {
            get { return _pageNumber_Olds; }
            set { _pageNumber_Olds = value; this.OnPropertyChanged("PageNumber_Olds"); }
        }

        /// <summary>
        /// 旧的单据的查询日期
        /// </summary>
        public DateTime QueryDateTime_old
        {
            get { return _queryDateTime_old; }
            set
            {
                _queryDateTime_old = value;
                this.OnPropertyChanged("QueryDateTime_old");
            }
        }
        #endregion




        /// <summary>
        /// Sets the query date to now and both counters to 1, subscribes to editor messages, then
        /// loads Piaoinfo_News in append mode with the counter at 1, so page 1 is requested without
        /// clearing the list. Piaoinfo_Olds is not loaded here.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            QueryDateTime_old = DateTime.Now;
            PageNumber_News = 1;
            PageNumber_Olds = 1;
            do_注册消息订阅();
            RefreshPiaoNew_Command.Execute(true);

            // After a two-second sleep on a worker task, sends "InitEvent" from that task's thread
            // rather than the caller's thread.
            Task task = new Task(() =>
            {
                Thread.Sleep(2000);
                MessagingCenter.Send<PiaoOutOrderViewModel>(this, "InitEvent");
            });
            task.Start();
        }


        #region 事件
        /// <summary>
        /// 返回
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
            // Unsubscribes before the base close logic so the editor's refresh messages no longer
            // reach this instance.
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        /// <summary>
        /// Adds nothing to the base menu handling.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            base.OnEvent_请求弹出菜单列表();

        }


        private void do_注册消息订阅()
        {
            // When the editor sends "RefreshPiaoOutNew", the view is first asked to scroll the new
            // list to the top, then the list reloads from page 1.
            MessagingCenter.Subscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew", (sender) =>
            {
                //请求新流水扫顶
                MessagingCenter.Send<PiaoOutOrderViewModel>(this, "NewScrollTop");
                RefreshPiaoNew_Command.Execute(false);
            });

            // Same pattern for the old list, driven by "RefreshPiaoOutOld"; the reload uses
            // whatever date QueryDateTime_old holds at that moment.
            MessagingCenter.Subscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutOld", (sender) =>
            {
                //请求回向流水扫顶
                MessagingCenter.Send<PiaoOutOrderViewModel>(this, "OldScrollTop");
                RefreshPiaoOld_Command.Execute(false);
            });


        }

        private void do_注销消息订阅()
        {
            // Must name the same sender type and message names as do_注册消息订阅 for the subscriptions
            // to be removed.
            MessagingCenter.Unsubscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutOld");
            MessagingCenter.Unsubscribe<EditPiaoOutOrderViewModel>(this, "RefreshPiaoOutNew");
        }
        #endregion
    }


}
