/*
 * View model for a customer advance-receipt list: it pages customer query results into an
 * observable collection, filtered by a keyword and by a choice between all customers and those
 * with an advance balance. Picking a customer marks it busy for this terminal and opens the
 * collection page with that customer. An audit message from that page type drives the audit
 * business call, clears the busy state and reloads the list from page one. InitializeAsync must
 * run first to build the filter choices, subscribe and load page one. OnEvent_关闭页 removes the
 * subscriptions.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 会员预收款管理
    /// </summary>
    public class YuShou_GukeManagerViewModel : ViewModelBase
    {
        private int _页号;
        private ObservableCollection<CustomerQuery> _customers;
        private string _搜索关键字;

        private string _预收款查询条件_Now;

        private ObservableCollection<string> _预收款查询条件;

        public ICommand RefreshCustomer_Command
        {
            get
            {
                // Passing false starts a fresh load from page 1. Passing true appends the page
                // that 页号 points at.
                return new Xamarin.Forms.Command<bool>(async (is追加页) =>
                {
                    if (customers == null)
                    {
                        customers = new ObservableCollection<CustomerQuery>();
                    }

                    if (!is追加页)
                    {
                        页号 = 1;
                        customers.Clear();
                    }
                    else
                    {
                        // This stops paging when the first page came back short, because nothing
                        // further exists. Example: with a page length of 20, a first load of 12
                        // rows leaves 页号 at 2 and a count of 12, so the append returns without
                        // querying. Later pages are not checked this way.
                        if (页号 == 2 && customers != null && customers.Count < global_Set.Instance.页长)
                        {
                            return;
                        }
                    }

                    // The extra query argument stays empty unless the "with advance balance"
                    // choice is selected.
                    string s = "";
                    if (预收款查询条件_Now == "显示有预收款的顾客")
                    {
                        s = "显示有预收额";
                    }
                    BizResult<IList<CustomerQuery>> result = Biz_所有业务.doc_顾客.Query_顾客查询
                        (搜索关键字, 页号, global_Set.Instance.页长, false, s, true,
                        0,"",0,0);
                    if (!String.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    // 页号 advances only when rows arrive, so an empty page leaves it on the same
                    // page for a later append.
                    if (result.Result_Data != null &&
                        result.Result_Data.Count != 0)
                    {
                        customers.AddRange(result.Result_Data);
                        页号++;
                    }

                    // The toast appears only when the whole list is empty, not when an appended
                    // page adds nothing.
                    if (customers.Count == 0)
                    {
                        Toast("没有更多数据");
                    }
                });
            }
        }

        public ICommand SelectCustomer_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    if (obj == null)
                    {
                        return;
                    }

                    // This is an exact type comparison, so instances of subclasses are ignored.
                    if (obj.GetType() != typeof(CustomerQuery))
                    {
                        return;
                    }

                    CustomerQuery customer = (CustomerQuery)obj;

                    //设置接待会员忙状态
                    BizResult<bool> result111 =
                        Biz_所有业务.sys_忙状态.Set_顾客忙状态(
                            BusyStateCustomerSupplierType.会员
                            , Frame.global_Set.Instance.benJiHao, customer.顾客ID);

                    // An error message or a false result both stop here, so navigation happens
                    // only after this terminal holds the busy state for the customer.
                    if (!String.IsNullOrEmpty(result111.ErrorMessage))
                    {
                        this.Toast(result111.ErrorMessage);
                        return;

                    }

                    if (!result111.Result_Data)
                    {
                        this.Toast("设置忙状态失败");
                        return;
                    }

                    // The audit for this customer comes back through the "GuKeYuShouShenHe"
                    // subscription set up in 注册订阅消息.
                    await Service_界面跳转.ShowWindows(typeof(YuShou_ShouKuanViewModel),
                        customer, false, "顾客预收收款");
                });
            }
        }

        //取消或打开 搜索关键字输入框

        public ICommand CloseOrOpenLayout_Command

        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    // The message carries no payload and only names this instance as sender.
                    MessagingCenter.Send<YuShou_GukeManagerViewModel>(this, "SearchCond");

                });
            }
        }

        /// <summary>
        /// 页号 holds the next page to request. It is 1 before the first load and 2 after one
        /// non-empty page.
        /// </summary>
        public int 页号
        {
            get
            {
                return _页号;
            }

            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }

        public ObservableCollection<CustomerQuery> customers
        {
            get
            {
                return _customers;
            }

            set
            {
                _customers = value;
                OnPropertyChanged("customers");
            }
        }

        public string 搜索关键字
        {
            get
            {
                return _搜索关键字;
            }

            set
            {
                _搜索关键字 = value;
                OnPropertyChanged("搜索关键字");
            }
        }

        public string 预收款查询条件_Now
        {
            get
            {
                return _预收款查询条件_Now;
            }
            set
            {
                _预收款查询条件_Now = value;
                OnPropertyChanged("预收款查询条件_Now");
            }
        }

        public ObservableCollection<string> 预收款查询条件
        {
            get
            {
                return _预收款查询条件;
            }
            set
            {
                _预收款查询条件 = value;
                OnPropertyChanged("预收款查询条件");
            }
        }


        public override void InitializeAsync(object navigationData)
        {
            // The menu button is wired to CloseOrOpenLayout_Command.
            MenubtnLists.Add(new Menubtn("whitequery.png",true, CloseOrOpenLayout_Command));
            

            页号 = 1;

            IsShowQuery = true;
            预收款查询条件 = new ObservableCollection<string>();
            预收款查询条件.Add("显示有预收款的顾客");
            预收款查询条件.Add("显示所有的顾客");
            // The default is index 1, the all-customers choice, so the first load sends an empty
            // filter argument.
            预收款查询条件_Now = 预收款查询条件[1];

            //订阅审核收款
            注册订阅消息();

            // This runs after the subscription is registered and loads page 1 with the default
            // filter.
            RefreshCustomer_Command.Execute(false);

            // The task is started on the default scheduler, so it sleeps and then sends
            // "InitEvent" off the calling thread about two seconds later.
            Task task1 = new Task(() =>
            {
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send<YuShou_GukeManagerViewModel>(this, "InitEvent");
            });
            task1.Start();

        }


        /// <summary>
        /// The subscriptions are removed before the base close logic runs, so a closed page stops
        /// reacting to audit messages.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            //注销订阅消息
            注销订阅消息();

            return base.OnEvent_关闭页();
        }

        private void 注册订阅消息()
        {
            // The handler accepts only audit messages whose sender is a YuShou_ShouKuanViewModel.
            // It builds one advance receipt with a single detail line carrying the amount and
            // discount and marked as not using a prepayment. The current operator then audits it
            // for the customer ID in the message.
            MessagingCenter.Subscribe<YuShou_ShouKuanViewModel, 审核收付款>(this, "GuKeYuShouShenHe", async (sender, arg) =>
            {
                if (arg != null && arg.GetType()== typeof(审核收付款))
                {
                    审核收付款 s = arg;

                    YuShouFuKuan yushou = new YuShouFuKuan();
                    yushou.总金额 = s.金额;
                    yushou.优惠额 = s.优惠额;
                    yushou.备注 = s.备注;
                    yushou.日期 = s.日期;
                    yushou.收款人 = s.付款人;
                    yushou.付款人 = s.付款人;

                    ShouFuKuan_MingXi shoukuanjiaozhen = new ShouFuKuan_MingXi();
                    shoukuanjiaozhen.付款方式 =  s.付款方式;
                    shoukuanjiaozhen.资产分类ID = s.资产分类ID;
                    shoukuanjiaozhen.金额 = s.金额;
                    shoukuanjiaozhen.优惠额 = s.优惠额;
                    shoukuanjiaozhen.使用预付款 = false;

                    yushou.Add_收付款明细(shoukuanjiaozhen);

                    BizResult<bool> result1 = Biz_所有业务.finance_预收预付.顾客预收_审核(
                        Biz_操作员和权限.Instance.nowOperator.操作员ID,
                        s.顾客或供应商ID, yushou);

                    // Any failure toasts and returns before the busy state is cleared and before
                    // the list is reloaded.
                    if (!String.IsNullOrEmpty(result1.ErrorMessage))
                    {
                        this.Toast(result1.ErrorMessage);
                        return;
                    }

                    if (result1.Result_Data == false)
                    {
                        this.Toast("收款失败");
                        return;
                    }

                    //释放忙状态
                    BizResult<bool>  result_doc = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.会员, Frame.global_Set.Instance.benJiHao);

                    if (!String.IsNullOrEmpty(result_doc.ErrorMessage))
                    {
                        this.Toast(result_doc.ErrorMessage);
                        return;
                    }

                    if (!result_doc.Result_Data)
                    {
                        this.Toast("取消忙状态 失败");
                        return;
                    }

                    // The list is reloaded from page 1 so that the balances reflect the audited
                    // receipt.
                    RefreshCustomer_Command.Execute(false);

                }

            });
        }

        /// <summary>
        /// Both subscriptions are removed only for this instance, so other subscribers keep theirs.
        /// </summary>
        private void 注销订阅消息()
        {
            MessagingCenter.Unsubscribe<YuShou_ShouKuanViewModel, 审核收付款>(this, "GuKeYuShouShenHe");
            MessagingCenter.Unsubscribe<YuShou_GukeManagerViewModel>(this, "SearchCond");
        }
    }
}
