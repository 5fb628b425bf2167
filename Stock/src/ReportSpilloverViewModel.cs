/*
 * Lists 报溢 bills in two paged collections, unsaved (新建) bills in Piaoinfo_News and saved (已保存)
 * bills for one chosen day in Piaoinfo_Olds, both filled through Biz_所有业务.nowLib_报损报溢.Query_报损报溢单.
 * Each refresh command either restarts at page 1 or appends the next page and advances its page
 * counter. Picking a bill checks or sets its busy state, loads it by 入库票ID and opens
 * EditSpilloverViewModel with it. InitializeAsync must run first: it seeds the date and page
 * counters and subscribes to the refresh messages that EditSpilloverViewModel sends, and
 * OnEvent_关闭页 removes those subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static Business.Biz_所有业务;

namespace Stock
{
    /// <summary>   报溢单   </summary>
    public class ReportSpilloverViewModel : ViewModelBase
    {
        /// <summary>
        /// Accumulates every page fetched so far for unsaved bills; null until the first non-empty
        /// page arrives.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao> _piaoinfo_News;
        private System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao> _piaoinfo_Olds;
        /// <summary>
        /// The next page to request, not the last one loaded: it is raised only after a non-empty
        /// fetch.
        /// </summary>
        private int _pageNumber_News;
        private int _pageNumber_Olds;
        /// <summary>
        /// A single day, because the saved-bill query passes it as both the start and end date.
        /// </summary>
        private System.DateTime _queryDateTime_old;
        /// <summary>   添加单据   </summary>
        public System.Windows.Input.ICommand AddPiao_Command
        {
            // Each get builds a new Command, and this one opens the edit page with no bill data so
            // a new bill can be created.
            get { return new Xamarin.Forms.Command<string>(async msg => await Service_界面跳转.ShowWindows(typeof(EditSpilloverViewModel), null, false, "报溢单")); }
        }
        /// <summary>   单击新票,修改   </summary>
        public System.Windows.Input.ICommand EditPiao_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async obj =>
                {
                    if (obj != null)
                    {
                        // Exact type match: a subclass of Query_LossOverflow_Piao, or any other
                        // bound item, does nothing.
                        if (obj.GetType() == typeof(Business.Query_LossOverflow_Piao))
                        {
                            var entry = (Business.Query_LossOverflow_Piao)obj;
                            BizResult<Query_LossOverflow_ByID> bizRet = null;
                            // A new bill is claimed by setting its busy state after it is loaded,
                            // so a failed load or failed claim stops before navigation.
                            if (entry.票状态.Equals(Enum_PiaoInState.新建.ToString()))
                            {
                                //读取信息
                                bizRet = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(entry.入库票ID);
                                if (!string.IsNullOrEmpty(bizRet.ErrorMessage))
                                { Toast(bizRet.ErrorMessage); return; }
                                //设置忙状态
                                var bizRet忙碌 = Biz_所有业务.sys_忙状态.Set_票((BusyStatePiaoType)Enum_PiaoType.报溢single, global_Set.Instance.benJiHao, entry.入库票ID);
                                if (!string.IsNullOrEmpty(bizRet忙碌.ErrorMessage))
                                { Toast(bizRet忙碌.ErrorMessage); return; }
                                if (!bizRet忙碌.Result_Data)
                                { Toast("设置忙状态失败"); return; }
                            }
                            // A saved bill is first checked with Set_票是否被打开, and it is loaded only
                            // when Result_Data is true; otherwise the user is told it is already
                            // open.
                            if (entry.票状态.Equals(Enum_PiaoInState.已保存.ToString()))
                            {
                                //检查是否被其它人编辑
                                var bizRet检查被其它人编辑 = Biz_所有业务.sys_忙状态.Set_票是否被打开((BusyStatePiaoType)Enum_PiaoType.报溢single, global_Set.Instance.benJiHao, entry.入库票ID);
                                if (!string.IsNullOrEmpty(bizRet检查被其它人编辑.ErrorMessage))
                                { Toast(bizRet检查被其它人编辑.ErrorMessage); return; }
                                if (!bizRet检查被其它人编辑.Result_Data)
                                { Toast("这张票已经被打开"); return; }
                                //读取信息
                                bizRet = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(entry.入库票ID);
                                if (!string.IsNullOrEmpty(bizRet.ErrorMessage))
                                { Toast(bizRet.ErrorMessage); return; }
                            }
                            //跳转
                            await Service_界面跳转.ShowWindows(typeof(EditSpilloverViewModel), bizRet.Result_Data, false,"报溢单");
                        }
                    }
                });
            }
        }
        /// <summary>   刷新显示已经保存的单据   </summary>
        public System.Windows.Input.ICommand RefreshPiaoOld_Command
        {
            get
            {
                return new Xamarin.Forms.Command<bool>(async (is_读取下一个分页的数据) =>
                {
                    // A fresh refresh (false) resets paging and drops the current list; true
                    // continues from PageNumber_Olds.
                    if (!is_读取下一个分页的数据)
                    { PageNumber_Olds = 1; Piaoinfo_Olds = null; }
                    // With 页长 = 20, a first page of 7 rows leaves PageNumber_Olds at 2 and Count 7
                    // < 20, so there is no second page and the query is skipped.
                    if (PageNumber_Olds == 2 && Piaoinfo_Olds != null && Piaoinfo_Olds.Count < global_Set.Instance.页长) return;//不足一页，便不用查了
                    BizResult<System.Collections.Generic.IList<Business.Query_LossOverflow_Piao>> bizRet = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(
                        QueryDateTime_old, QueryDateTime_old,
                        (Enum_PiaoInState.已保存)
                       , (Enum_PiaoIn入库方式.报溢)
                       , 0
                       , PageNumber_Olds, global_Set.Instance.页长);
                    // Unlike the new-bill refresh, this compares with "" directly, so only a
                    // non-empty message stops the load.
                    if (bizRet.ErrorMessage != "")
                    { Toast(bizRet.ErrorMessage); return; }
                    System.Collections.Generic.IList<Business.Query_LossOverflow_Piao> oldDatas = bizRet.Result_Data;
                    // An empty or null page leaves both the list and the page counter unchanged,
                    // so later calls keep asking for the same page.
                    if (oldDatas != null && oldDatas.Count > 0)
                    {
                        if (Piaoinfo_Olds == null) Piaoinfo_Olds = new System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao>();
                        Piaoinfo_Olds.AddRange(oldDatas);
                        PageNumber_Olds++;
                    }
                    // Completes at once; all the work above runs synchronously on the calling
                    // thread.
                    await Task.FromResult(true);
                });
            }
        }
        /// <summary>   刷新显示新建的单据   </summary>
        public System.Windows.Input.ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Xamarin.Forms.Command<bool>(async (is_读取下一个分页的数据) =>
                {
                    // Even when continuing, the list is cleared at page 1, so InitializeAsync's
                    // Execute(true) with page 1 still starts from an empty list.
                    if (!is_读取下一个分页的数据)   //非是读取下一个分页
                        PageNumber_News = 1;
                    if (PageNumber_News == 1)
                        Piaoinfo_News = null;
                    if (PageNumber_News == 2 && Piaoinfo_News != null && Piaoinfo_News.Count < global_Set.Instance.页长) return;//不足一页，便不用查了
                    // MinValue through Now covers every unsaved 报溢 bill whatever its date.
                    BizResult<System.Collections.Generic.IList<Business.Query_LossOverflow_Piao>> bizRet = Biz_所有业务.nowLib_报损报溢.Query_报损报溢单(
                        System.DateTime.MinValue, System.DateTime.Now,
                        Enum_PiaoInState.新建
                       , (Enum_PiaoIn入库方式.报溢)
                       , 0
                       , PageNumber_News, global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(bizRet.ErrorMessage))
                    { Toast(bizRet.ErrorMessage); return; }
                    var newdatas = bizRet.Result_Data;
                    if (newdatas != null && newdatas.Count > 0)
                    {
                        if (Piaoinfo_News == null) Piaoinfo_News = new System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao>();
                        // Pages are appended in order to the same ObservableCollection, so bound
                        // views grow rather than reload.
                        Piaoinfo_News.AddRange(newdatas);
                        PageNumber_News++;
                    }
                    await Task.FromResult(true);
                });
            }
        }
        /// <summary>   开单日期往后   </summary>
        public System.Windows.Input.ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    //日期
                    QueryDateTime_old = QueryDateTime_old.AddDays(+1);
                    await System.Threading.Tasks.Task.FromResult(true);
                });
            }
        }
        /// <summary>   开单日期往前   </summary>
        public System.Windows.Input.ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    //日期
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                    await System.Threading.Tasks.Task.FromResult(true);
                });
            }
        }
        /// <summary>   新单据   </summary>
        public System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao> Piaoinfo_News { get => _piaoinfo_News; set { _piaoinfo_News = value; OnPropertyChanged("Piaoinfo_News"); } }
        /// <summary>   旧单据   </summary>
        public System.Collections.ObjectModel.ObservableCollection<Business.Query_LossOverflow_Piao> Piaoinfo_Olds { get => _piaoinfo_Olds; set { _piaoinfo_Olds = value; OnPropertyChanged("Piaoinfo_Olds"); } }
        /// <summary>   新单据的当前页码   </summary>
        public int PageNumber_News { get => _pageNumber_News; set { _pageNumber_News = value; OnPropertyChanged("PageNumber_News"); } }
        /// <summary>   旧单据的当前页码   </summary>
        public int PageNumber_Olds { get => _pageNumber_Olds; set { _pageNumber_Olds = value; OnPropertyChanged("PageNumber_Olds"); } }
        /// <summary>   旧单据的查询日期   </summary>
        public System.DateTime QueryDateTime_old { get => _queryDateTime_old; set { _queryDateTime_old = value; OnPropertyChanged("QueryDateTime_old"); } }
        /// <summary>  可用于初期化的操作  </summary>
        /// <param name="navigationData">导航页传参</param>
        public override void InitializeAsync(object navigationData)
        {
            // Starts the saved-bill view on today's date and both counters at page 1 before any
            // query runs.
            QueryDateTime_old = DateTime.Now;
            PageNumber_News = 1;
            PageNumber_Olds = 1;
            do_注册消息订阅();
            // Only unsaved bills are loaded here; the saved list stays null until
            // RefreshPiaoOld_Command runs.
            RefreshPiaoNew_Command.Execute(true);

            // After a fixed 2000 ms pause on a background task, "InitEvent" is sent with this view
            // model as sender.
            Task t_加载出面 = new Task(() => {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            });
            t_加载出面.Start();
        }
        public override bool OnEvent_关闭页()
        {
            // Unsubscribing on close keeps the closed page from reacting to later refresh
            // messages.
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }
        /// <summary>
        /// 注销消息订阅
        /// </summary>
        private void do_注销消息订阅()
        {
            // The sender type and message names must match those used in do_注册消息订阅 for the removal
            // to take effect.
            MessagingCenter.Unsubscribe<EditSpilloverViewModel>(this, "RefreshSpilloverOld");
            MessagingCenter.Unsubscribe<EditSpilloverViewModel>(this, "RefreshSpilloverNew");
        }
        /// <summary>
        /// 注册消息订阅
        /// </summary>
        private void do_注册消息订阅()
        {
            //  注册消息订阅:刷新 新单据
            MessagingCenter.Subscribe<EditSpilloverViewModel>(this, "RefreshSpilloverNew", (sender) =>
            {
                //  消息：新单据回到顶端
                MessagingCenter.Send(this, "NewScrollTop");
                // Execute(false) resets to page 1 and clears the list, matching the scroll-to-top
                // message sent just before it.
                RefreshPiaoNew_Command.Execute(false);
            });
            //  注册消息订阅：刷新 旧单据
            MessagingCenter.Subscribe<EditSpilloverViewModel>(this, "RefreshSpilloverOld", (sender) =>
            {
                //  消息：旧单据回到顶端
                MessagingCenter.Send(this, "OldScrollTop");
                // The saved list reloads from page 1 for the date held in QueryDateTime_old.
                RefreshPiaoOld_Command.Execute(false);
            });
        }
    }
}
