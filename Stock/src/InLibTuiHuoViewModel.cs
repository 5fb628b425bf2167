/*
 * Drives a purchase-return list screen with two paged lists of inbound tickets: drafts (the "new"
 * list) and audited tickets for one chosen day (the "old" list). Both refresh commands work the
 * same way. A boolean chooses between reloading from page 1 and appending the next page, rows are
 * added to an observable collection, and the page counter advances only when rows arrive. Opening
 * a row first sets or checks the ticket's busy state, then loads the ticket and navigates to the
 * edit view. InitializeAsync sets up state, loads the first draft page and subscribes to reload
 * messages, which OnEvent_关闭页 removes again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using SkiaSharp;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class InLibTuiHuoViewModel : ViewModelBase
    {
        #region Command implementations

        /// <summary>
        /// Each read of a command property builds a new Command, so the bound view and the Execute
        /// calls in InitializeAsync use separate instances. This one opens the edit view with no
        /// ticket data, unlike EditPiao_Command, which passes a loaded ticket.
        /// </summary>
        public ICommand AddPiao_Command
        {
            get
            {
                return new Command<string>(
                    async (string msg) =>
                    {
                        await Service_界面跳转.ShowWindows(typeof(EditPiaoInTuiHuoViewModel), null, false, "采购退货");
                    });
            }
        }

        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(
                    async (object obj) =>
                    {
                        // The parameter must be a Query_PiaoIn; any other type throws here, and a
                        // null one fails on the status read below.
                        Query_PiaoIn info = (Query_PiaoIn)obj;
                        // A draft is first marked busy for this machine number. An error message
                        // or a false result shows a toast and stops before anything is loaded.
                        if (info.票状态 == "草稿")
                        {
                            BizResult<bool> biz = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.单据入库单, global_Set.Instance.benJiHao, info.入库票ID);
                            if (false == string.IsNullOrEmpty(biz.ErrorMessage))
                            {
                                Toast(biz.ErrorMessage);
                                return;
                            }

                            if (false == biz.Result_Data)
                            {
                                Toast("设置忙状态失败");
                                return;
                            }
                        }

                        // An already-stocked ticket is not marked busy; the call only checks
                        // whether it is open elsewhere, and a false result stops with a toast.
                        // Tickets in any other status skip both checks.
                        if (info.票状态 == "已入库")
                        {
                            BizResult<bool> biz = Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.单据入库单, global_Set.Instance.benJiHao, info.入库票ID);
                            if (false == string.IsNullOrEmpty(biz.ErrorMessage))
                            {
                                Toast(biz.ErrorMessage);
                                return;
                            }

                            if (false == biz.Result_Data)
                            {
                                Toast("这张票已经被别人打开");
                                return;
                            }
                        }

                        // The row itself is not passed on. The ticket is fetched again by its ID,
                        // and its Result_Data becomes the edit view's navigation data.
                        var biz_数据 = Biz_所有业务.libIn_查询.Query_一张采购票(info.入库票ID);
                        if (false == string.IsNullOrEmpty(biz_数据.ErrorMessage))
                        {
                            Toast(biz_数据.ErrorMessage);
                            return;
                        }

                        await Service_界面跳转.ShowWindows(typeof(EditPiaoInTuiHuoViewModel), biz_数据.Result_Data, false, "采购退货");
                    });
            }
        }

        /// <summary>
        /// Loads audited tickets for QueryDateTime_old. With false it restarts at page 1 and clears
        /// the list. With true it fetches PageNumber_old, which names the next page not yet read.
        /// </summary>
        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                return new Command<bool>(
                    async (bool is_追加读取一个分页的数据) =>
                    {

                        if (false == is_追加读取一个分页的数据)
                        {
                            PageNumber_old = 1;
                        }


                        // Page 1 always clears the collection, so a full reload never mixes rows
                        // from an earlier date or query.
                        if (PageNumber_old == 1)
                        {
                            PiaoInfos_old = null;
                        }

                        // This stops an append when the first page came back short. With a page
                        // length of 20, a first page of 8 rows leaves the count at 8 < 20, so
                        // nothing more is fetched. A full first page of 20 lets page 2 be queried.
                        // From page 3 on there is no such check, and an empty result just leaves
                        // the list and counter unchanged.
                        if (PageNumber_old == 2)
                        {
                            if (PiaoInfos_old != null)
                            {
                                if (PiaoInfos_old.Count < global_Set.Instance.页长)
                                {
                                    //木意义
                                    return;
                                }
                            }
                        }


                        //读数据
                        BizResult<IList<Query_PiaoIn>> biz_票据 = Biz_所有业务.libIn_查询.Query_审核单(libID, PageNumber_old, global_Set.Instance.页长, Enum_PiaoIn入库方式.Stock_客户送货, QueryDateTime_old);
                        // On a query error the list and the page counter stay as they were, so the
                        // same page is requested on the next append.
                        if (false == string.IsNullOrEmpty(biz_票据.ErrorMessage))
                        {
                            Toast(biz_票据.ErrorMessage);
                            return;
                        }

                        IList<Query_PiaoIn> datas_票据 = biz_票据.Result_Data;
                        // A null or empty result creates no collection, so the list stays null
                        // when the day has no tickets.
                        if (datas_票据 != null)
                        {
                            if (datas_票据.Count > 0)
                            {
                                if (PiaoInfos_old == null)
                                {
                                    PiaoInfos_old = new ObservableCollection<Query_PiaoIn>();
                                }

                                //循环显示数据
                                ToolHepler.AddRange(PiaoInfos_old, datas_票据);

                                //翻页
                                PageNumber_old++;
                            }
                        }

                        // The queries above run synchronously on the calling thread. Awaiting an
                        // already completed task only gives the async lambda an await.
                        await Task.FromResult(true);
                    });
            }
        }

        /// <summary>
        /// Same paging scheme as RefreshPiaoOld_Command, for drafts. There is no date filter, and
        /// the page and page length are passed after the entry type.
        /// </summary>
        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Command<bool>(
                    async (bool is_追加读取一个分页的数据) =>
                    {

                        if (false == is_追加读取一个分页的数据)
                        {
                            PageNumber_new = 1;
                        }


                        // Unlike the old list, an append call while still on page 1 keeps the
                        // current collection; this happens, for example, after an empty first
                        // page.
                        if (PageNumber_new == 1)
                        {
                            if (false == is_追加读取一个分页的数据)
                            {
                                PiaoInfos_new = null;
                            }
                        }

                        if (PageNumber_new == 2)
                        {
                            if (PiaoInfos_new != null)
                            {
                                if (PiaoInfos_new.Count < global_Set.Instance.页长)
                                {
                                    //木意义
                                    return;
                                }
                            }
                        }

                        //读数据
                        BizResult<IList<Query_PiaoIn>> biz_票据 = Biz_所有业务.libIn_查询.Query_草稿单(libID, Enum_PiaoIn入库方式.Stock_客户送货, _pageNumber_new, global_Set.Instance.页长);
                        // On a query error nothing changes and the toast shows the business
                        // layer's message.
                        if (false == string.IsNullOrEmpty(biz_票据.ErrorMessage))
                        {
                            Toast(biz_票据.ErrorMessage);
                            return;
                        }

                        IList<Query_PiaoIn> datas_票据 = biz_票据.Result_Data;
                        if (datas_票据 != null)
                        {
                            if (datas_票据.Count > 0)
                            {

                                if (PiaoInfos_new == null)
                                {
                                    PiaoInfos_new = new ObservableCollection<Query_PiaoIn>();
                                }

                                //循环显示数据
                                ToolHepler.AddRange(PiaoInfos_new, datas_票据);

                                //翻页
                                PageNumber_new++;
                            }
                        }


                        await Task.FromResult(true);
                    });
            }
        }

        /// <summary>
        /// Moves the audited-list date back one day. The list is not reloaded here, so a
        /// RefreshPiaoOld_Command call with false must follow to show that day's tickets.
        /// </summary>
        public ICommand setOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<object>(
                    async (object info) =>
                    {
                        //日期
                        QueryDateTime_old = QueryDateTime_old.AddDays(-1);

                        await Task.FromResult(true);
                    });
            }
        }

        /// <summary>
        /// Moves the audited-list date forward one day; as with the previous-day command, the old
        /// list still shows the earlier day until it is refreshed.
        /// </summary>
        public ICommand setOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<object>(
                    async (object info) =>
                    {
                        //日期
                        QueryDateTime_old = QueryDateTime_old.AddDays(1);

                        await Task.FromResult(true);
                    });
            }
        }

        #endregion


        #region 属性

        /// <summary>
        /// Each collection stays null until a query returns rows. The page counters are set to 1 by
        /// InitializeAsync and afterwards changed only by the refresh commands.
        /// </summary>
        private ObservableCollection<Query_PiaoIn> _piaoInfos_new;
        private int _pageNumber_new;
        private ObservableCollection<Query_PiaoIn> _piaoInfos_old;
        private int _pageNumber_old;
        private DateTime _queryDateTime_old;
        private int _libID;


        /// <summary>
        /// Each setter raises OnPropertyChanged with the property's name as a string, so bindings
        /// see whole-collection replacements, including setting it to null. Renaming a property
        /// without changing the string would silently break its binding.
        /// </summary>
        public ObservableCollection<Query_PiaoIn> PiaoInfos_new
        {
            set
            {
                _piaoInfos_new = value;
                this.OnPropertyChanged("PiaoInfos_new");
            }
            get
            {
                return _piaoInfos_new;
            }
        }

        public int PageNumber_new
        {
            set
            {
                _pageNumber_new = value;
                this.OnPropertyChanged("PageNumber_new");
            }
            get
            {
                return _pageNumber_new;
            }
        }

        public ObservableCollection<Query_PiaoIn> PiaoInfos_old
        {
            set
            {
                _piaoInfos_old = value;
                this.OnPropertyChanged("PiaoInfos_old");
            }
            get
            {
                return _piaoInfos_old;
            }
        }

        public int PageNumber_old
        {
            set
            {
                _pageNumber_old = value;
                this.OnPropertyChanged("PageNumber_old");
            }
            get
            {
                return _pageNumber_old;
            }
        }


        public DateTime QueryDateTime_old
        {
            set
            {
                _queryDateTime_old = value;
                this.OnPropertyChanged("QueryDateTime_old");
            }
            get
            {
                return _queryDateTime_old;
            }
        }

        public int libID
        {
            set
            {
                _libID = value;
                this.OnPropertyChanged("libID");
            }
            get
            {
                return _libID;
            }
        }


        #endregion

        /// <summary>
        /// Resets both lists and counters and sets the date to today with the time removed. It
        /// takes the library ID from global settings before the first query uses it.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            PageNumber_new = 1;
            PageNumber_old = 1;
            QueryDateTime_old = DateTime.Now.Date;
            PiaoInfos_new = null;
            PiaoInfos_old = null;
            libID = global_Set.Instance.ChainModeLibID;

            // Only the draft list is loaded on open; the audited list stays empty until its own
            // refresh runs.
            this.RefreshPiaoNew_Command.Execute(false);

            // When the edit view sends either reload message, this view model asks its view to
            // scroll that list to the top and then reloads the list from page 1.
            MessagingCenter.Subscribe<EditPiaoInTuiHuoViewModel>(this, "RefreshPiaoInTuiHuoNew", (EditPiaoInTuiHuoViewModel sender) =>
            {
                MessagingCenter.Send<InLibTuiHuoViewModel>(this, "NewScrollTop");
                RefreshPiaoNew_Command.Execute(false);
            });

            MessagingCenter.Subscribe<EditPiaoInTuiHuoViewModel>(this, "RefreshPiaoInTuiHuoOld", (EditPiaoInTuiHuoViewModel sender) =>
            {
                MessagingCenter.Send<InLibTuiHuoViewModel>(this, "OldScrollTop");
                RefreshPiaoOld_Command.Execute(false);
            });

            // After a two-second sleep on a separate task, "InitEvent" is sent from that task's
            // thread, without blocking initialization.
            var task = new Task(() =>
            {
                Thread.Sleep(1000 * 2);
                MessagingCenter.Send<InLibTuiHuoViewModel>(this, "InitEvent");
            });
            task.Start();
        }

        /// <summary>
        /// Removes both subscriptions added in InitializeAsync, so a closed page no longer reloads
        /// on the edit view's messages. The base result is returned unchanged.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<EditPiaoInTuiHuoViewModel>(this, "RefreshPiaoInTuiHuoNew");
            MessagingCenter.Unsubscribe<EditPiaoInTuiHuoViewModel>(this, "RefreshPiaoInTuiHuoOld");

            return base.OnEvent_关闭页();
        }
    }
}
