/*
 * Backs a finance management screen that shows one of two views, chosen by IsShowZiJin: a money
 * summary with an optional detailed breakdown, or one day's paged list of transactions. Each
 * command property builds a new Xamarin.Forms Command on every get. Each command calls a
 * Biz_所有业务.finance_资金管理 query. If ErrorMessage is non-empty it shows that message as a toast and
 * stops; otherwise it stores Result_Data in a bound property whose setter raises
 * OnPropertyChanged. InitializeAsync subscribes to "RefreshZiJinGuanLi" messages, sets defaults
 * and loads the summary, and OnEvent_关闭页 removes those subscriptions. A message from either
 * subscribed sender reloads whichever view is currently active.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 资金管理
    /// </summary>
    public class ZiJinGuanLiViewModel : ViewModelBase
    {

        #region  -------------------绑定属性 ------------------------------
        /// <summary>
        /// Holds the loaded transaction rows. RefreshZiJinLiuShui_Command replaces it with an empty
        /// collection on a fresh load and appends to it when adding a page.
        /// </summary>
        private ObservableCollection<ZiJinLiuShui> _ZiJinLiuShuis;
        public ObservableCollection<ZiJinLiuShui> ZiJinLiuShuis
        {
            set
            {
                _ZiJinLiuShuis = value;
                OnPropertyChanged("ZiJinLiuShuis");
            }
            get
            {
                return _ZiJinLiuShuis;
            }
        }



        /// <summary>
        /// Page index passed to Query_资金流水; a fresh load resets it to 1.
        /// </summary>
        private int _页号;
        public int 页号
        {
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
            get
            {
                return _页号;
            }
        }



        /// <summary>
        /// Day being viewed. It is passed as both the start and the end of the transaction query,
        /// so the list covers that single day.
        /// </summary>
        private System.DateTime _日期;
        public System.DateTime 日期
        {
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
            get
            {
                return _日期;
            }
        }




        /// <summary>
        /// Passed as the last argument of the transaction query, together with the date and the
        /// page.
        /// </summary>
        private bool _是否作废;
        public bool 是否作废
        {
            set
            {
                _是否作废 = value;
                OnPropertyChanged("是否作废");
            }
            get
            {
                return _是否作废;
            }
        }

        /// <summary>
        /// Label of the show-more toggle. RefreshZiJinMingXi_Command sets it to the expand text or
        /// the collapse text to match IsShowMore.
        /// </summary>
        private string _显示文字 = "查看更多详细资金";
        public string 显示文字
        {
            set
            {
                _显示文字 = value;
                OnPropertyChanged("显示文字");
            }
            get
            {
                return _显示文字;
            }
        }

        /// <summary>
        /// Replaced only when the query returns non-null data, so a null result keeps the previous
        /// summary on screen.
        /// </summary>
        private ZiJinGaiShu _zijingaishu;
        /// <summary>
        /// 资金概述
        /// </summary>
        public ZiJinGaiShu zijingaishu
        {
            set
            {
                _zijingaishu = value;
                OnPropertyChanged("zijingaishu");
            }
            get
            {
                return _zijingaishu;
            }
        }

        private ZiJinMingXi _zijinmingxi;
        /// <summary>
        /// 灵活分类的资金明细
        /// </summary>
        public ZiJinMingXi zijinmingxi
        {
            set
            {
                _zijinmingxi = value;
                OnPropertyChanged("zijinmingxi");
            }
            get
            {
                return _zijinmingxi;
            }
        }

        /// <summary>
        /// Whether the detailed breakdown is expanded; while it is false,
        /// RefreshZiJinMingXi_Command skips its query.
        /// </summary>
        private bool _IsShowMore;
        public bool IsShowMore
        {
            set
            {
                _IsShowMore = value;
                OnPropertyChanged("IsShowMore");
            }
            get
            {
                return _IsShowMore;
            }
        }

        /// <summary>
        /// True shows the summary and breakdown, false shows the transaction list. The switch
        /// command and both message handlers branch on this value.
        /// </summary>
        private bool _IsShowZiJin;
        public bool IsShowZiJin
        {
            set
            {
                _IsShowZiJin = value;
                OnPropertyChanged("IsShowZiJin");
            }
            get
            {
                return _IsShowZiJin;
            }
        }
        #endregion ///:~


        #region  -------------------命令属性绑定 ------------------------------

        /// <summary>
        /// 强制校准资金概述
        /// </summary>
        public ICommand RefreshZiJinGaiShu_Command
        {
            get
            {
                // The parameter is ignored, and the lambda has no await, so the summary query
                // finishes inside Execute.
                return (new Xamarin.Forms.Command<object>(async (obj) =>
                {

                    var r = Biz_所有业务.finance_资金管理.Query_资金概述();
                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        Toast(r.ErrorMessage);
                        return;
                    }

                    if (r.Result_Data != null)
                    {
                        zijingaishu = r.Result_Data;
                    }

                }));
            }
        }

        /// <summary>
        /// 打开流水细节
        /// </summary>
        public ICommand ShowLiuShuiDetail_Command
        {
            get
            {
                return (new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    // The parameter is the bound row; any other non-null type makes this cast
                    // throw.
                    ZiJinLiuShui 流水实体 = (ZiJinLiuShui)obj;


                    // Opens LiuShuiDetailViewModel as a dialog over TitleView, with the row as its
                    // navigation data.
                    Service_界面跳转.ShowDialog(TitleView, typeof(LiuShuiDetailViewModel), 流水实体, "", false);
                }));
            }
        }


        /// <summary>
        /// 资金明细
        /// </summary>
        public ICommand RefreshZiJinMingXi_Command
        {
            get
            {
                // Passing true flips IsShowMore before loading, while false keeps the current
                // state, which lets view switches and refresh messages reload without toggling.
                // Example: with IsShowMore false, Execute(true) sets it to true, shows the
                // collapse text and queries; a second Execute(true) sets it back to false, shows
                // the expand text and returns without querying.
                return (new Xamarin.Forms.Command<bool>(async (Is更改) =>
                {
                    // The dialog is created here and disposed by the using block inside the task,
                    // so it closes on every exit path, early returns included.
                    IProgressDialog progress = UserDialogs.Instance.Loading("加载中···");


                    // The body runs in a separately started Task, so Execute returns as soon as
                    // task.Start is called.
                    Task task = new Task(async () =>
                    {
                        using (progress)
                        {

                            if (Is更改== true)
                            {
                                IsShowMore = !IsShowMore;
                            }
                            if (IsShowMore == false)
                            {
                               显示文字 = "查看更多详细资产";
                                return;
                            }
                            显示文字 = "收起详细资产";


                            #region //===========================数据来源====================

                            // Reached only while the breakdown is expanded.
                            var r = Biz_所有业务.finance_资金管理.Query_资金明细();
                            if (!string.IsNullOrEmpty(r.ErrorMessage))
                            {
                                Toast(r.ErrorMessage);
                                return;
                            }

                            if (r.Result_Data != null)
                            {
                                zijinmingxi = r.Result_Data;
                            }
                            #endregion ///:~

                        }
                    });
                    task.Start();

                }));
            }
        }
        /// <summary>
        /// 分栏显示资金
        /// </summary>
        public ICommand JiShouRuZhiChu_Command
        {
            get
            {
                return (new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    // Unboxing a null object into the enum would throw, so a null parameter
                    // returns first.
                    if (obj == null)
                    {
                        return;
                    }

                    var finance_categroy = (JingYingFenLeiType)obj;
                    // The window title is built from the enum name; for example, a value named X
                    // gives "请选择X项".
                    await Service_界面跳转.ShowWindows(typeof(JingYingFenLeiListViewModel), finance_categroy, false, "请选择" + finance_categroy.ToString() + "项");
                }));
            }
        }


        /// <summary>
        /// 刷新资金流水
        /// </summary>
        public ICommand RefreshZiJinLiuShui_Command
        {
            get
            {
                // Passing false starts over with an empty collection at page 1; passing true keeps
                // the existing rows and appends the page at the current 页号.
                return (new Xamarin.Forms.Command<bool>(async (is_追加数据) =>
                {

                    //: 条件：时间  分页

                    if (is_追加数据 == false)
                    {
                        this.ZiJinLiuShuis = new ObservableCollection<ZiJinLiuShui>();
                        this.页号 = 1;
                    }
                    int index = this.页号;

                    // Covers an append request made before any fresh load, while the collection is
                    // still null.
                    if (ZiJinLiuShuis == null)
                    {
                        ZiJinLiuShuis = new ObservableCollection<ZiJinLiuShui>();
                    }

                    // Requests page index at the length set in global_Set.Instance.页长, for the
                    // single day 日期.
                    var r = Biz_所有业务.finance_资金管理.Query_资金流水(this.日期, this.日期, 0, index, global_Set.Instance.页长, this.是否作废);
                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        Toast(r.ErrorMessage);
                        return;
                    }

                    // A null or empty result appends nothing, so after a fresh load an empty day
                    // leaves an empty list.
                    if (r.Result_Data != null && r.Result_Data.Count > 0)
                    {
                        Frame.ToolHepler.AddRange(ZiJinLiuShuis, r.Result_Data);
                    }

                }));
            }
        }

        /// <summary>
        /// 切换显示：资金详情，资金流水
        /// </summary>
        public ICommand SwitchZiJinLiuShui_Command
        {
            get
            {
                return (new Xamarin.Forms.Command<bool>(async (IsShow资金) =>
                {
                    // Stores the chosen view and then loads it. The summary view reloads without
                    // toggling the breakdown, and the list view does a fresh load from page 1.
                    IsShowZiJin = IsShow资金;
                    if (IsShowZiJin)
                    {
                        RefreshZiJinGaiShu_Command.Execute(null);
                        RefreshZiJinMingXi_Command.Execute(false);

                    }
                    else
                    {
                        RefreshZiJinLiuShui_Command.Execute(false);
                    }

                }));
            }
        }

        /// <summary>
        /// 资金流水作废
        /// </summary>
        public ICommand LiuShuiZuoFei_Command
        {
            get
            {
                return (new Xamarin.Forms.Command<int>(async (费用id) =>
                {

                    // Steps run in this order: confirmation, permission check, server call.
                    // Declining or lacking the right returns before the server is contacted.
                    if (!await ShowConfirmAsync("确定作废吗?", "提示", "确定", "取消"))
                    {
                        return;
                    }

                    if (!Biz_所有业务.sys_操作员.isHaveRight_业务_财务记录作废权())
                    {
                        Toast("没有财务纪录作废权！");
                        return;
                    }


                    var r = Biz_所有业务.finance_资金管理.Cancel_流水作废(费用id);
                    if (!string.IsNullOrEmpty(r.ErrorMessage))
                    {
                        Toast(r.ErrorMessage);
                        return;
                    }

                    // The toast appears only when Result_Data is true, but the list is reloaded
                    // from page 1 whenever no error was reported.
                    if (r.Result_Data == true)
                    {
                        Toast("已作废!");
                    }

                    this.RefreshZiJinLiuShui_Command.Execute(false);
                }));
            }
        }

        /// <summary>
        /// 记流转
        /// </summary>
        public ICommand JiLiuZhuan_Command
        {
            get
            {
                return (new Xamarin.Forms.Command<object>(async (obj) =>
                {

                    // Opens the transfer dialog with no navigation data; its view model type is
                    // one of the senders whose refresh message this page handles.
                    Service_界面跳转.ShowDialog(TitleView, typeof(JiLiuZhuanViewModel), null, "记流转", false);
                }));
            }
        }


        /// <summary>
        /// DateTimeScrollerCell 之后   日期切换命令
        /// </summary>
        public ICommand SetOldQueryDateTimeNext_Command
        {
            get
            {
                return (new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    // Changing the date only raises OnPropertyChanged; this command does not
                    // reload the list. The awaited FromResult completes at once.
                    this.日期 = this.日期.AddDays(1);
                    await System.Threading.Tasks.Task.FromResult<bool>(true);
                }));
            }
        }

        public ICommand SetOldQueryDateTimePrevious_Command
        {
            get
            {
                return (new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    // Moves the date back one day, again without reloading.
                    this.日期 = this.日期.AddDays(-1);
                    await System.Threading.Tasks.Task.FromResult<bool>(true);
                }));
            }
        }




        #endregion ///:~


        /// <summary>
        /// Subscribes first, then sets defaults. Summary and breakdown get empty objects so
        /// bindings have non-null targets before any data arrives. Only the summary is then loaded,
        /// since IsShowMore starts false.
        /// </summary>
        public override void InitializeAsync(object navigationData /*导航传值*/)
        {
            //: 资金管理,共同业务数据，共享资金管理统计 。进销存客户信息可以主任此冗余数据
            do_注册消息订阅();

            this.IsShowMore = false;
            this.IsShowZiJin = true;
            this.日期 = System.DateTime.Now;
            this.zijingaishu = new ZiJinGaiShu(); //明确保障该对象属性安全
            this.zijinmingxi = new ZiJinMingXi(); //明确保障该对象属性安全

            RefreshZiJinGaiShu_Command.Execute(null);//: 主动获取服务器端财务也统计

        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing before the base close stops refresh messages reaching a closed page.
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        private void do_注销消息订阅()
        {
            // Sender types and message name must match those in do_注册消息订阅, or the subscription
            // stays registered.
            MessagingCenter.Unsubscribe<Stock.IncomeOrPayViewModel>(this, "RefreshZiJinGuanLi");
            MessagingCenter.Unsubscribe<Stock.JiLiuZhuanViewModel>(this, "RefreshZiJinGuanLi");

        }

        private void do_注册消息订阅()
        {
            // Both handlers are identical. In the summary view they reload the summary and,
            // without toggling, the breakdown (a collapsed breakdown skips its query); otherwise
            // they reload the list from page 1.
            MessagingCenter.Subscribe<Stock.IncomeOrPayViewModel>(this, "RefreshZiJinGuanLi", (sender) =>
            {
                if (this.IsShowZiJin)
                {
                    this.RefreshZiJinGaiShu_Command.Execute(null);
                    this.RefreshZiJinMingXi_Command.Execute(false);
                    return;
                }
                this.RefreshZiJinLiuShui_Command.Execute(false);
            });

            // Same handling for messages sent by JiLiuZhuanViewModel.
            MessagingCenter.Subscribe<Stock.JiLiuZhuanViewModel>(this, "RefreshZiJinGuanLi", (sender) =>
            {
                if (this.IsShowZiJin)
                {
                    this.RefreshZiJinGaiShu_Command.Execute(null);
                    this.RefreshZiJinMingXi_Command.Execute(false);
                    return;
                }
                this.RefreshZiJinLiuShui_Command.Execute(false);
            });

        }


    }
}
