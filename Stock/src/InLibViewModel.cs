/*
 * A view model that keeps two paged lists of Query_PiaoIn records for the library in libID: one
 * loaded by Query_草稿单 and one loaded by Query_审核单 for a single chosen day. Each refresh command
 * either restarts at page one or appends the next page, and it advances its page counter only when
 * rows come back. Opening a record may first claim a busy state through sys_忙状态, depending on its
 * 票状态, then loads the full record and navigates to EditPiaoViewModel. InitializeAsync resets all
 * state, loads the first list and subscribes to reload messages from EditPiaoViewModel, and
 * OnEvent_关闭页 removes those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class InLibViewModel : ViewModelBase
    {
        private ObservableCollection<Query_PiaoIn> _piaoInfos_new = null;

        private int _pageNumber_new = 1;

        public ICommand AddPiao_Command
        {
            get
            {
                // Each read of the property builds a new Command. The string parameter is ignored,
                // and the editor opens with null navigation data.
                return new Command<string>(async (string msg) =>
                {
                    await Service_界面跳转.ShowWindows(typeof(EditPiaoViewModel), null, false, "采购入库");
                });
            }
        }
        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(async (object obj) =>
                {
                    Query_PiaoIn info = (Query_PiaoIn)obj;

                    // For "草稿" a busy state is set for this machine's benJiHao. For "已入库"
                    // Set_票是否被打开 is checked instead. Any other status skips both checks and goes
                    // straight to loading. In both checks a non-empty ErrorMessage is reported
                    // before a false Result_Data is looked at.
                    if (info.票状态 == "草稿")
                    {
                        var re = Biz_所有业务.sys_忙状态.Set_票(Business.BusyStatePiaoType.采购入库, global_Set.Instance.benJiHao, info.入库票ID);
                        if (!string.IsNullOrEmpty(re.ErrorMessage))
                        {
                            Toast(re.ErrorMessage);
                            return;

                        }
                        else if (!re.Result_Data)
                        {
                            Toast("设置忙状态失败");
                            return;
                        }
                    }
                    else if (info.票状态 == "已入库")
                    {
                        var re = Biz_所有业务.sys_忙状态.Set_票是否被打开(BusyStatePiaoType.采购入库, global_Set.Instance.benJiHao, info.入库票ID);
                        if (!string.IsNullOrEmpty(re.ErrorMessage))
                        {
                            Toast(re.ErrorMessage);
                            return;
                        }
                        else if (!re.Result_Data)
                        {
                            Toast("这张票已经被别人打开");
                            return;
                        }
                    }


                    // Only ErrorMessage is checked here, and Result_Data is handed on as the
                    // editor's navigation data.
                    var re_one = Biz_所有业务.libIn_查询.Query_一张采购票(info.入库票ID);
                    if (!string.IsNullOrEmpty(re_one.ErrorMessage))
                    {
                        Toast(re_one.ErrorMessage);
                        return;
                    }
                    await Service_界面跳转.ShowWindows(typeof(EditPiaoViewModel), re_one.Result_Data, false, "采购单");

                });
            }
        }
        public ObservableCollection<Query_PiaoIn> PiaoInfos_new
        {
            set
            {
                _piaoInfos_new = value;
                OnPropertyChanged("PiaoInfos_new");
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
                OnPropertyChanged("PageNumber_new");
            }
            get
            {
                return _pageNumber_new;
            }
        }


        public ICommand RefreshPiaoNew_Command
        {
            get
            {
                // True appends the next page to the existing list. False restarts from page one.
                return new Command<bool>(async (bool is_追加读取一个分页的数据) =>
                {
                    if (is_追加读取一个分页的数据==false)
                    {
                        PageNumber_new = 1;                       
                    }

                    // The list is dropped only on a restart, so an append never discards rows
                    // already shown.
                    if ((PageNumber_new == 1 && is_追加读取一个分页的数据==false))
                    {
                        PiaoInfos_new = null;
                    }
                    // When the counter is 2 and the list holds fewer than 页长 rows, the first page
                    // was already short, so no query is made. For example, with 页长 20 and 7 rows
                    // from the first load, the counter is 2 and an append returns here.
                    if (PageNumber_new == 2 && PiaoInfos_new != null && PiaoInfos_new.Count < global_Set.Instance.页长)
                    {
                        return;
                    }

                    // This reads the backing field, which holds the same value as PageNumber_new.
                    var re = Biz_所有业务.libIn_查询.Query_草稿单(libID, Enum_PiaoIn入库方式.采购入库, _pageNumber_new, global_Set.Instance.页长);
                    if (!string.IsNullOrEmpty(re.ErrorMessage))
                    {
                        Toast(re.ErrorMessage);
                        return;
                    }
                    var infos = re.Result_Data;
                    // A null or empty result leaves both the list and the counter unchanged. After
                    // a restart that finds no rows, PiaoInfos_new stays null.
                    if (infos != null && infos.Count > 0)
                    {
                        if (PiaoInfos_new == null) PiaoInfos_new = new ObservableCollection<Query_PiaoIn>();
                        ToolHepler.AddRange(PiaoInfos_new, infos);
                        PageNumber_new++;
                    }

                    // Nothing above awaits real work, so the query runs synchronously on the
                    // thread that executed the command.
                    await Task.FromResult(true);
                });
            }
        }

        private ObservableCollection<Query_PiaoIn> _piaoInfos_old = null;

        private int _pageNumber_old = 1;
        private DateTime _queryDateTime_old;
        public ObservableCollection<Query_PiaoIn> PiaoInfos_old
        {
            set
            {
                _piaoInfos_old = value;
                OnPropertyChanged("PiaoInfos_old");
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
                OnPropertyChanged("PageNumber_old");
            }
            get
            {
                return _pageNumber_old;
            }
        }

        public ICommand RefreshPiaoOld_Command
        {
            get
            {
                return new Command<bool>( async (bool is_追加读取一个分页的数据) =>
                {                  

                    if (is_追加读取一个分页的数据 == false)
                    {
                        PageNumber_old = 1;
                    }

                    // Unlike the draft list, this clears whenever the counter is 1, even on an
                    // append. That happens when every earlier load returned no rows.
                    if (PageNumber_old == 1)
                    {
                        PiaoInfos_old = null;
                    }
                    if (PageNumber_old == 2 && PiaoInfos_old != null && PiaoInfos_old.Count < global_Set.Instance.页长)
                    {
                        return;
                    }

                    // The query is filtered by QueryDateTime_old. Changing the date through the
                    // day commands does not reload by itself, so this command must run again.
                    var re = Biz_所有业务.libIn_查询.Query_审核单(libID, PageNumber_old, global_Set.Instance.页长, Enum_PiaoIn入库方式.采购入库, QueryDateTime_old);
                    if (!string.IsNullOrEmpty(re.ErrorMessage))
                    {
                        Toast(re.ErrorMessage);
                        return;
                    }


                    var infos = re.Result_Data;
                    if (infos != null && infos.Count > 0)
                    {
                        if (PiaoInfos_old == null) PiaoInfos_old = new ObservableCollection<Query_PiaoIn>();
                        ToolHepler.AddRange(PiaoInfos_old, infos);
                        PageNumber_old++;
                    }

                    await Task.FromResult(true);
                });
            }
        }
        public ICommand setOldQueryDateTimePrevious_Command
        {
            get
            {
                return new Command<object>( async (object info) =>
                {
                    // This moves the day back by one and only raises a property change.
                    QueryDateTime_old = QueryDateTime_old.AddDays(-1);
                    await Task.FromResult(true);
                });

            }
        }
        public ICommand setOldQueryDateTimeNext_Command
        {
            get
            {
                return new Command<object>(async (object info) =>
                {
                    // This moves the day forward by one and, like the previous-day command, does
                    // not query.
                    QueryDateTime_old = QueryDateTime_old.AddDays(1);
                    await Task.FromResult(true);
                });

            }
        }
        public DateTime QueryDateTime_old
        {
            set
            {
                _queryDateTime_old = value;
                OnPropertyChanged("QueryDateTime_old");
            }
            get
            {
                return _queryDateTime_old;
            }
        }


        /// <summary>
        /// This stays 0 until InitializeAsync copies ChainModeLibID into it, so refresh commands
        /// run before that query with 0.
        /// </summary>
        private int _libID = 0;

        public int libID
        {
            set
            {
                _libID = value;
                OnPropertyChanged("libID");

            }
            get
            {
                return _libID;
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            PageNumber_new = 1;
            PageNumber_old = 1;
            // The time part is stripped, so stepping by days keeps the value at midnight.
            QueryDateTime_old = System.DateTime.Now.Date;

            PiaoInfos_new = null;
            PiaoInfos_old = null;

            libID = global_Set.Instance.ChainModeLibID;

            // Only the draft list is loaded at start. The other list waits for
            // RefreshPiaoOld_Command.
            RefreshPiaoNew_Command.Execute(false);

            //添加票
            MessagingCenter.Subscribe<EditPiaoViewModel>(this, "RefreshPiaoInNew", (sender) =>
            {

                // The scroll-to-top message is sent before the reload restarts at page one.
                MessagingCenter.Send(this, "NewScrollTop");
                RefreshPiaoNew_Command.Execute(false);
            });
            MessagingCenter.Subscribe<EditPiaoViewModel>(this, "RefreshPiaoInOld", (sender) =>
            {

                MessagingCenter.Send(this, "OldScrollTop");
                RefreshPiaoOld_Command.Execute(false);
            });

            // InitializeAsync returns without waiting; "InitEvent" is sent from a background
            // thread about two seconds later.
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            });
        }

        public override bool OnEvent_关闭页()
        {
            // These remove the two subscriptions made in InitializeAsync, so later messages from
            // EditPiaoViewModel no longer reload this page's lists.
            MessagingCenter.Unsubscribe<EditPiaoViewModel>(this, "RefreshPiaoInNew");
            MessagingCenter.Unsubscribe<EditPiaoViewModel>(this, "RefreshPiaoInOld");
            return base.OnEvent_关闭页();
        }
    }
}
