/*
 * Drives a sales outbound list screen with two paged lists: draft slips from a draft query, and
 * audited slips for one chosen day. Each list keeps its own page counter, which starts at 1 and
 * advances only after a page returns rows. Its refresh command either restarts from page 1 or
 * appends the next page. Opening an existing slip runs business checks and busy-state calls on a
 * background task, then navigates on the main thread. Subscriptions made at initialization let the
 * edit screen trigger reloads, and they are removed when the page closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Business;
using Xamarin.Forms;
using Xamarin.Essentials;
using Frame;
using System.Windows.Input;
using Acr.UserDialogs;
using System.Threading;

namespace Stock
{
    class PiaoOutViewModel : ViewModelBase
    {

        /// <summary>
        /// Backing list for draft slips; null until a query returns at least one row, and reset to
        /// null whenever loading restarts at page 1.
        /// </summary>
        ObservableCollection<PiaoOutQuery> _piaoinfo_News = null;
        public ObservableCollection<PiaoOutQuery> Piaoinfo_News
        {
            get { return _piaoinfo_News; }
            set
            {
                _piaoinfo_News = value;
                OnPropertyChanged("Piaoinfo_News");
            }
        }

        /// <summary>
        /// Backing list for audited slips on QueryDateTime_old; cleared to null on a non-append
        /// refresh.
        /// </summary>
        ObservableCollection<PiaoOutQuery> _piaoinfo_Olds = null; 
        public ObservableCollection<PiaoOutQuery> Piaoinfo_Olds
        {
            get { return _piaoinfo_Olds; }
            set
            {
                _piaoinfo_Olds = value;
                OnPropertyChanged("Piaoinfo_Olds");
            }
        }

        /// <summary>
        /// Number of the next draft page to request, not the page already shown.
        /// </summary>
        int _pageNumber_News;
        public int PageNumber_News
        {
            get { return _pageNumber_News; }
            set
            {
                _pageNumber_News = value;
                OnPropertyChanged("PageNumber_News");
            }
        }

        int _pageNumber_Olds;
        public int PageNumber_Olds
        {
            get { return _pageNumber_Olds; }
            set
            {
                _pageNumber_Olds = value;
                OnPropertyChanged("PageNumber_Olds");
            }
        }


     

        /// <summary>
        /// Order matters: the date and counters must be set before the first refresh reads them,
        /// and subscriptions are made before any edit screen can send a refresh message.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            this.QueryDateTime_old = DateTime.Now;
            this.PageNumber_News = 1;
            this.PageNumber_Olds = 1;

            this.do_注册消息订阅();

            // Passing true means "append", but with PageNumber_News at 1 the draft list is still
            // cleared first, so this loads page 1 fresh; the audited list is not loaded here.
            this.RefreshPiaoNew_Command.Execute(true);


            // The delay runs on a worker thread, so the notification arrives about 100 ms after
            // initialization returns.
            new Task(() =>
            {
                // 为了让 TabNewPage 界面先打开
                Thread.Sleep(100);
                MessagingCenter.Send(this, "InitEvent");
            }).Start();

        }

     


    
        /// <summary>
        /// Each read of this property builds a new Command; the edit screen opens with null data,
        /// so it starts a new slip.
        /// </summary>
        public ICommand AddPiao_Command
        {
            get
            {
                return new Command<string>(async (msg) =>
                {
                    await Frame.Service_界面跳转.ShowWindows(typeof(EditPiaoOutViewModel), null, false, "销售出库");
                });
            }
        }





        public ICommand EditPiao_Command
        {
            get
            {
                // Only a PiaoOutQuery argument does anything; any other value, or null, just shows
                // and then closes the loading dialog.
                return new Command<object>(async (obj) =>
                {

                    // The loading dialog is disposed by the using block below, so it closes on
                    // every early return as well as after navigation is queued.
                    var progress = UserDialogs.Instance.Loading("加载中···");

                    var taskOut = new Task(async () =>
                        {

                            using (progress)
                            {
                                if (obj != null && obj.GetType() == typeof(PiaoOutQuery))
                                {

                                    PiaoOutQuery q = (PiaoOutQuery)obj;
                                    BizResult<PiaoOutZhangOutCustomerQuery> result = null;
                                    // A draft is loaded first, then marked busy for this machine
                                    // under its slip ID; an error message or a false result stops
                                    // before navigation.
                                    if (q.票状态.Equals(PiaoOut_ZhuangTai.草稿.ToString()))
                                    {
                                        result = Biz_所有业务.libOut_查询.Query_一张销售单(q.销售票ID);
                                        if (!string.IsNullOrEmpty(result.ErrorMessage))
                                        {
                                            this.Toast(result.ErrorMessage);
                                            return;
                                        }

                                        BizResult<bool> result2 = Biz_所有业务.sys_忙状态.Set_票(BusyStatePiaoType.销售出库, global_Set.Instance.benJiHao, q.销售票ID);
                                        if (!string.IsNullOrEmpty(result2.ErrorMessage))
                                        {
                                            this.Toast(result2.ErrorMessage);
                                            return;
                                        }
                                        if (!result2.Result_Data)
                                        {
                                            this.Toast("设置忙状态失败");
                                            return;
                                        }
                                    }
                                    // A paid slip is checked the other way round: the open-state
                                    // call must succeed before the slip is loaded, and a false
                                    // result means it is already open.
                                    if (q.票状态.Equals(PiaoOut_ZhuangTai.已收款.ToString()))
                                    {
                                        BizResult<bool> result2 = Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.销售出库, global_Set.Instance.benJiHao, q.销售票ID);
                                        if (!string.IsNullOrEmpty(result2.ErrorMessage))
                                        {
                                            this.Toast(result2.ErrorMessage);
                                            return;
                                        }
                                        if (!result2.Result_Data)
                                        {
                                            this.Toast("这张票已经被打开");
                                            return;
                                        }

                                        result = Biz_所有业务.libOut_查询.Query_一张销售单(q.销售票ID);
                                        if (!string.IsNullOrEmpty(result.ErrorMessage))
                                        {
                                            this.Toast(result.ErrorMessage);
                                            return;
                                        }

                                    }


                                    // Navigation touches the UI, so it is posted back to the main
                                    // thread from the background task.
                                    MainThread.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Frame.Service_界面跳转.ShowWindows(typeof(EditPiaoOutViewModel), result.Result_Data, false, "销售出库");
                                    });
                                }
                            }

                    });
                    taskOut.Start();

                });
            }
        }




        DateTime _queryDateTime_old;
        /// <summary>
        /// Day whose audited slips are queried; changing it raises a notification but does not
        /// reload the list itself.
        /// </summary>
        public DateTime QueryDateTime_old
        {
            get
            {
                return _queryDateTime_old;
            }
            set
            {
                _queryDateTime_old = value;
                OnPropertyChanged("QueryDateTime_old");
            }
        }






        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                return new Command<bool>(async (is_读取下一个分页的数据) =>
                {

                    // A false argument means a full reload, so the counter and list reset before
                    // querying.
                    if (!is_读取下一个分页的数据)
                    {
                        PageNumber_Olds = 1;
                        Piaoinfo_Olds = null;
                    }
                    // Reaching page 2 with fewer rows than the page length means page 1 was the
                    // only page. For example, with a page length of 20, 15 rows on page 1 stop
                    // further loads, but 20 rows allow page 2 to be requested.
                    if (PageNumber_Olds == 2 && Piaoinfo_Olds != null
                        && Piaoinfo_Olds.Count < Frame.global_Set.Instance.页长)
                    {
                        return;
                    }


                    // The 0 and PiaoOut_XiaoShouFangShi.全部 arguments are passed unchanged, with
                    // the current page and the configured page length.
                    BizResult<IList<PiaoOutQuery>> res = Biz_所有业务.libOut_查询.Query_审核单(QueryDateTime_old
                        , 0
                        , PiaoOut_XiaoShouFangShi.全部
                        , PageNumber_Olds
                        , global_Set.Instance.页长);

                    if (res.ErrorMessage != "")
                    {
                        this.Toast(res.ErrorMessage);
                        return;
                    }


                    IList<PiaoOutQuery> infos = res.Result_Data;
                    // An empty page leaves both list and counter unchanged, so repeated scrolling
                    // re-requests the same page.
                    if (infos != null && infos.Count > 0)
                    {
                        if (Piaoinfo_Olds == null)
                        {
                            Piaoinfo_Olds = new ObservableCollection<PiaoOutQuery>();
                        }
                        Frame.ToolHepler.AddRange<Business.PiaoOutQuery>(Piaoinfo_Olds, infos);
                        PageNumber_Olds++;
                    }

                    // Completes immediately; the query above runs synchronously on the calling
                    // thread.
                    await Task.FromResult(true);
                });
            }
        }





        /// <summary>
        /// 刷新新单據
        /// </summary>
        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                return new Command<bool>(async (is_读取下一个分页的数据) =>
                {

                    // Unlike the audited list, clearing here is keyed to the counter, so an append
                    // call made while still on page 1 also starts from an empty list.
                    if (!is_读取下一个分页的数据)
                    {
                        PageNumber_News = 1;
                    }

                    if (PageNumber_News == 1)
                    {
                        Piaoinfo_News = null;
                    }

                    if (PageNumber_News == 2 && Piaoinfo_News != null
                        && Piaoinfo_News.Count < Frame.global_Set.Instance.页长)
                    {
                        return;
                    }




                    // The draft query takes no date, so drafts are listed regardless of
                    // QueryDateTime_old.
                    BizResult<IList<PiaoOutQuery>> res = Biz_所有业务.libOut_查询.Query_草稿单(0, PiaoOut_XiaoShouFangShi.全部, PageNumber_News, global_Set.Instance.页长);


                    if (!string.IsNullOrEmpty(res.ErrorMessage))
                    {
                        this.Toast(res.ErrorMessage);
                        return;
                    }


                    IList<PiaoOutQuery> infos = res.Result_Data;

                    // The page counter advances only when rows arrive; after appending, the next
                    // call asks for the following page.
                    if (infos != null && infos.Count > 0)
                    {
                        if (Piaoinfo_News == null)
                        {
                            Piaoinfo_News = new ObservableCollection<PiaoOutQuery>();
                        }
                        Frame.ToolHepler.AddRange<Business.PiaoOutQuery>(Piaoinfo_News, infos);
                        PageNumber_News++;
                    }


                    await Task.FromResult(true);

                });
            }
        }





        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                    {
                        // Moves the audited-list day forward by one; callers must run
                        // RefreshPiaoOld_Command to see the new day's slips.
                        QueryDateTime_old = QueryDateTime_old.AddDays(1);
                        await Task.FromResult(true);
                    });
            }
        }

        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                    {
                        QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                        await Task.FromResult(true);
                    });
            }
        }



        /// <summary>
        /// Subscriptions hold this instance as subscriber, so they are removed before base handling
        /// of the close.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            do_注销消息订阅();

            return base.OnEvent_关闭页();
        }

        void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditPiaoOutViewModel>(this, "RefreshPiaoOutOld");
            MessagingCenter.Unsubscribe<EditPiaoOutViewModel>(this, "RefreshPiaoOutNew");
        }


        void do_注册消息订阅()
        {
            // The edit screen sends this message after changing a draft; the handler drops the
            // NewScrollTop subscription and reloads drafts from page 1.
            MessagingCenter.Subscribe<EditPiaoOutViewModel>(this, "RefreshPiaoOutNew", (sender) =>
            {

                MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "NewScrollTop");

                this.RefreshPiaoNew_Command.Execute(false);
            });

            // Same pattern for the audited list, reloading it for the currently selected day from
            // page 1.
            MessagingCenter.Subscribe<EditPiaoOutViewModel>(this, "RefreshPiaoOutOld", (sender) =>
            {

                MessagingCenter.Unsubscribe<PiaoOutViewModel>(this, "OldScrollTop");

                this.RefreshPiaoOld_Command.Execute(false);
            });



        }
    }
}
