/*
 * Backs a page that lists loss reports. Two paged observable collections are filled from the
 * loss-report business library, and commands open the editor, load further pages and step the
 * query date. Initialization subscribes to refresh messages from the edit view model, loads the
 * first page of open reports, and later sends InitEvent. Closing the page removes those
 * subscriptions. Each list keeps its own page counter, which always names the next page to fetch
 * and advances only when a fetch returns rows. Before a report opens for editing, its busy or
 * opened state is recorded for this machine.
 */
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{

    /// <summary>
    /// Lists loss reports in two collections: open reports (新建), paged with no date limit, and
    /// approved reports (已保存) for the single day in QueryDateTime_old.
    /// </summary>
    public class ReportLossViewModel : Frame.ViewModelBase
    {
        /// <summary>
        /// Stays null until a fetch returns rows, so the view can tell "nothing loaded" apart from
        /// an empty list.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao> _piaoinfo_News;
        public System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao> Piaoinfo_News
        {
            get { return _piaoinfo_News; }
            set
            {
                _piaoinfo_News = value;
                base.OnPropertyChanged(nameof(Piaoinfo_News));
            }
        }
        System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao> _piaoinfo_Olds;
        public System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao> Piaoinfo_Olds
        {
            get { return _piaoinfo_Olds; }
            set
            {
                _piaoinfo_Olds = value;
                base.OnPropertyChanged(nameof(Piaoinfo_Olds));
            }
        }

        /// <summary>
        /// One-based number of the next page to request; after the first successful load it is 2.
        /// </summary>
        int _pageNumber_News;
        public int PageNumber_News
        {
            get { return _pageNumber_News; }
            set
            {
                _pageNumber_News = value;
                base.OnPropertyChanged(nameof(PageNumber_News));
            }
        }
        int _pageNumber_Olds;
        public int PageNumber_Olds
        {
            get { return _pageNumber_Olds; }
            set
            {
                _pageNumber_Olds = value;
                base.OnPropertyChanged(nameof(PageNumber_Olds));
            }
        }


        /// <summary>
        /// Both the start and the end of the approved-report query, so each fetch covers exactly
        /// this one day.
        /// </summary>
        System.DateTime _queryDateTime_old;
        public System.DateTime QueryDateTime_old
        {
            get { return _queryDateTime_old; }
            set
            {
                _queryDateTime_old = value;
                base.OnPropertyChanged(nameof(QueryDateTime_old));
            }
        }


        #region==============    Command    ==============
        #region====添加一张报损报溢====
        public System.Windows.Input.ICommand AddPiao_Command
        {
            get
            {
                // Opens an empty editor with no report data, which is how a new report is started.
                return new Xamarin.Forms.Command<string>(async (msg) =>
                {
                    await Service_界面跳转.ShowWindows(typeof(EditLossViewModel),null, false, "报损单");
                });
            }
        }
        #endregion


        #region====修改一张报损报溢====
        public System.Windows.Input.ICommand EditPiao_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    // The exact-type comparison rejects null, other types and any subclass, and
                    // such input is ignored without a message.
                    if (obj != null && obj.GetType() == typeof(Business.Query_LossOverflow_Piao))
                    {
                        var data_piaoinfo = (Business.Query_LossOverflow_Piao)obj;
                        Business.BizResult<Business.Query_LossOverflow_ByID> result_piao = null;
                        // The state is compared as the enum member's name, so 票状态 must hold
                        // exactly that text.
                        if (data_piaoinfo.票状态.Equals(Business.Enum_PiaoInState.新建.ToString()))
                        {
                            result_piao = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(data_piaoinfo.入库票ID);
                            if (!string.IsNullOrEmpty(result_piao.ErrorMessage))
                            {
                                base.Toast(result_piao.ErrorMessage);
                                return;
                            }
                            // Marks the report busy under this machine's number, after the details
                            // have loaded; any error or a false result stops the editor from
                            // opening.
                            var result_ = Biz_所有业务.sys_忙状态.Set_票(Business.BusyStatePiaoType.溢报损单, Frame.global_Set.Instance.benJiHao, data_piaoinfo.入库票ID);
                            if (!string.IsNullOrEmpty(result_.ErrorMessage))
                            {
                                base.Toast(result_.ErrorMessage);
                                return;
                            }
                            if (result_.Result_Data != true)
                            {
                                base.Toast("设置忙状态失败");
                                return;
                            }
                        }
                        else if (data_piaoinfo.票状态.Equals(Business.Enum_PiaoInState.已保存.ToString()))
                        {
                            // For an approved report, the open check runs before the details are
                            // loaded; a false result means the report is already open.
                            var result = Biz_所有业务.sys_忙状态.Set_票是否被打开(Business.BusyStatePiaoType.溢报损单, Frame.global_Set.Instance.benJiHao, data_piaoinfo.入库票ID);
                            if (!string.IsNullOrEmpty(result.ErrorMessage))
                            {
                                base.Toast(result.ErrorMessage);
                                return;
                            }
                            if (result.Result_Data != true)
                            {
                                base.Toast("这张票已经被打开");
                                return;
                            }
                            result_piao = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(data_piaoinfo.入库票ID);
                            if (!string.IsNullOrEmpty(result_piao.ErrorMessage))
                            {
                                base.Toast(result_piao.ErrorMessage);
                                return ;
                            }
                        }

                        // The loaded detail record is handed to the editor as its navigation data.
                        await Service_界面跳转.ShowWindows(typeof(EditLossViewModel), result_piao.Result_Data, false, "报损单");
                    }

                });
            }
        }
        #endregion


        #region====读取老的入库票数据====
        public System.Windows.Input.ICommand RefreshPiaoOld_Command
        {
            get
            {
                return new Xamarin.Forms.Command<bool>(async (is_读取下一个分页的数据) =>
                {
                    // False means a fresh load, so paging restarts and the old list is dropped;
                    // true appends the next page.
                    if (is_读取下一个分页的数据 == false)
                    {
                        PageNumber_Olds = 1;
                        Piaoinfo_Olds = null;
                    }
                    // A first page shorter than the page length means no more pages exist. For
                    // example, with a page length of 20 and 15 rows on page 1, the counter is 2
                    // and the count is 15, so nothing more is fetched. The check only applies at
                    // page 2.
                    if (PageNumber_Olds == 2 && Piaoinfo_Olds != null && Piaoinfo_Olds.Count < Frame.global_Set.Instance.页长)
                    {
                        return;
                    }
                    // Restricted to approved reports of the loss-report kind on the selected day.
                    var result = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(QueryDateTime_old, QueryDateTime_old
                        , Business.Enum_PiaoInState.已保存, Business.Enum_PiaoIn入库方式.报损单, 0, PageNumber_Olds, Frame.global_Set.Instance.页长);
                    if (result.ErrorMessage != "")
                    {
                        base.Toast(result.ErrorMessage);
                        return;
                    }
                    var data = result.Result_Data;
                    // An empty or null result leaves the list and the counter as they are, so a
                    // later request asks for the same page again.
                    if (data != null && data.Count > 0)
                    {
                        if (Piaoinfo_Olds == null)
                        {
                            Piaoinfo_Olds = new System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao>();
                        }
                        ToolHepler.AddRange(Piaoinfo_Olds, data);
                        PageNumber_Olds++;
                    }
                    // The lambda has nothing to await otherwise; this only completes
                    // synchronously.
                    await System.Threading.Tasks.Task.FromResult(true);
                });
            }
        }
        #endregion


        #region====读取新的入库票数据====
        public System.Windows.Input.ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Xamarin.Forms.Command<bool>(async (is_读取下一个分页的数据) =>
                {
                    if (is_读取下一个分页的数据 == false)
                    {
                        PageNumber_News = 1;
                    }
                    // Unlike the approved list, this clears on any request made at page 1,
                    // including the first load from initialization, which passes true.
                    if (PageNumber_News == 1)
                    {
                        Piaoinfo_News = null;
                    }

                    if (PageNumber_News == 2 && Piaoinfo_News != null && Piaoinfo_News.Count < Frame.global_Set.Instance.页长)
                    {
                        return;
                    }
                    // DateTime.MinValue for both dates marks the query as having no date limit,
                    // and the state filter selects open reports.
                    var result = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(System.DateTime.MinValue, System.DateTime.MinValue
                        , Business.Enum_PiaoInState.新建, Business.Enum_PiaoIn入库方式.报损单, 0, PageNumber_News, Frame.global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        base.Toast(result.ErrorMessage);
                        return ;
                    }
                    var data = result.Result_Data;
                    if (data != null && data.Count > 0)
                    {
                        if (Piaoinfo_News == null)
                        {
                            Piaoinfo_News = new System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao>();
                        }
                        ToolHepler.AddRange(Piaoinfo_News, data);
                        PageNumber_News++;
                    }
                    await System.Threading.Tasks.Task.FromResult(true);
                });
            }
        }
        #endregion



        #region====切换老的报损报溢的查询日期====
        public System.Windows.Input.ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Only the date changes here; neither date command reloads Piaoinfo_Olds, so
                    // the shown list keeps the previous day's rows until a refresh runs.
                    QueryDateTime_old = QueryDateTime_old.AddDays(1);
                    await System.Threading.Tasks.Task.FromResult(true);
                });
            }
        }

        public System.Windows.Input.ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                    await System.Threading.Tasks.Task.FromResult(true);
                });
            }
        }
        #endregion
        #endregion
        #region====页面初始化控制方法====

        /// <summary>
        /// Only the open list is loaded here; the approved list waits for a reload request.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // The approved list starts on today's date, including the current time of day.
            QueryDateTime_old = System.DateTime.Now;
            PageNumber_News = 1;
            PageNumber_Olds = 1;
            do_注册消息订阅();
            // Executed synchronously, the async body runs up to its completion, and page 1 clears
            // any earlier list.
            this.RefreshPiaoNew_Command.Execute(true);

            // After a two-second pause on a background task, InitEvent is sent so subscribers can
            // react once the page is up; the message is sent from that background thread.
            System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(
                () => {
                    System.Threading.Thread.Sleep(2000);
                    MessagingCenter.Send<ReportLossViewModel>(this, "InitEvent");
                });
            t.Start();

        }

        public override bool OnEvent_关闭页()
        {
            // Subscriptions are keyed to this instance, so without removing them here a closed
            // page would keep reloading on edit messages.
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }


        #endregion

        #region=====1=======注销或者注册页面通知==========
        void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<Stock.EditLossViewModel>(this, "RefreshLossOld");
            MessagingCenter.Unsubscribe<Stock.EditLossViewModel>(this, "RefreshLossNew");
        }


        /// <summary>
        /// Both handlers scroll their list to the top first and then start a fresh load with false,
        /// which resets that list's paging to page 1.
        /// </summary>
        void do_注册消息订阅()
        {

            //接收通知 修改或者 新建一张报损单之后 更新本页面的状态
            MessagingCenter.Subscribe<Stock.EditLossViewModel>(this, "RefreshLossNew", (sender) =>
            {
                MessagingCenter.Send<ReportLossViewModel>(this, "NewScrollTop");
                this.RefreshPiaoNew_Command.Execute(false);
            });

            MessagingCenter.Subscribe<Stock.EditLossViewModel>(this, "RefreshLossOld", (sender) =>
            {
                // Reloads the approved list for the date currently selected, not for today.
                MessagingCenter.Send<ReportLossViewModel>(this, "OldScrollTop");
                this.RefreshPiaoOld_Command.Execute(false);
            });
        }
        #endregion
    }
}
