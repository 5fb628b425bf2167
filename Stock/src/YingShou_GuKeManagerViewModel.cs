/*
 * A view model that lists customers page by page from Biz_所有业务.doc_顾客.Query_顾客查询, filtered by
 * 搜索关键字 and one of two 应收款查询条件 options. Selecting a customer marks it busy and then opens the
 * 应收票管理 window. InitializeAsync sets up the menu button and the filter options, subscribes to
 * "RefreshCustomer", loads the first page, and after two seconds sends "InitEvent".
 * RefreshCustomer_Command keeps its paging state in 页号 and customers. OnEvent_关闭页 removes the
 * subscriptions.
 */
namespace Stock
{
    using Business;
    using Frame;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class YingShou_GuKeManagerViewModel : ViewModelBase
    {
        private ObservableCollection<CustomerQuery> _customers;
        private int _页号;
        private string _搜索关键字;
        private string _应收款查询条件_Now;
        private ObservableCollection<string> _应收款查询条件;

        public ICommand RefreshCustomer_Command
        {
            get
            {
                // Passing false restarts at page 1 with an empty list. Passing true appends the
                // page that 页号 points to.
                return new Command<bool>(async is追加页 =>
                {
                    if (!is追加页)
                    {
                        this.页号 = 1;
                        this.customers = new ObservableCollection<CustomerQuery>();
                    }
                    // At 页号 2, a list shorter than 页长 means the first page was already short, so
                    // no query runs. Example: with 页长 20, a first page of 12 rows leaves 页号 at 2,
                    // and an append request returns here. This check applies only at page 2.
                    if ((this.页号 == 2) && (this.customers != null) && (this.customers.Count < global_Set.Instance.页长))
                    {
                        return;
                    }
                    // Only the "显示有应收款的顾客" option sends a non-empty condition. Every other option,
                    // including "显示所有的顾客", sends "".
                    string str = "";
                    if (this.应收款查询条件_Now == "显示有应收款的顾客")
                    {
                        str = "显示有应收额";
                    }
                    BizResult<IList<CustomerQuery>> result = Biz_所有业务.doc_顾客.Query_顾客查询(this.搜索关键字, this.页号, global_Set.Instance.页长, false, str, true, 0, "", 0.0, 0.0);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        base.Toast(result.ErrorMessage);
                    }
                    else
                    {
                        // 页号 advances only when rows came back, so a later append asks for the
                        // same page again.
                        if ((result.Result_Data != null) && (result.Result_Data.Count != 0))
                        {
                            if (this.customers == null)
                            {
                                this.customers = new ObservableCollection<CustomerQuery>();
                            }
                            ToolHepler.AddRange<CustomerQuery>(this.customers, result.Result_Data);
                            this.页号 = this.页号 + 1;
                        }
                        // The toast appears only when the whole list is empty, not when an
                        // appended page adds nothing.
                        if (this.customers.Count == 0)
                        {
                            base.Toast("没有更多数据");
                        }
                    }
                });
            }
        }

        public ICommand SelectCustomer_Command
        {
            get
            {
                // Null and any object whose exact runtime type is not CustomerQuery are ignored;
                // subclasses are ignored too.
                return new Command<object>(async delegate (object obj) {
                    BizResult<bool> result;
                    if (obj == null)
                    {
                        return;
                    }
                    if (obj.GetType() != typeof(CustomerQuery))
                    {
                        return;
                    }
                    CustomerQuery data = (CustomerQuery)obj;
                    // The customer is marked busy under 应收款管理_顾客 for this machine's benJiHao.
                    // Navigation happens only when no error message is returned and Result_Data is
                    // true.
                    result = Biz_所有业务.sys_忙状态.Set_顾客忙状态(BusyStateCustomerSupplierType.应收款管理_顾客, global_Set.Instance.benJiHao, data.顾客ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        base.Toast(result.ErrorMessage);
                    }
                    else if (!result.Result_Data)
                    {
                        base.Toast("设置忙状态失败");
                    }
                    else
                    {
                        await Service_界面跳转.ShowWindows(typeof(YingShou_PiaoManagerViewModel), data, false, "应收票管理");
                    }
                });
            }
        }

        public ICommand CloseOrOpenLayout_Command
        {
            get
            {
                return new Command<object>(async delegate (object obj) {
                    // This only broadcasts "SearchCond" with this view model as sender; any
                    // subscriber decides what happens.
                    MessagingCenter.Send<YingShou_GuKeManagerViewModel>(this, "SearchCond");
                });
            }
        }

        /// <summary>
        /// Each setter raises OnPropertyChanged with its own property name so that bindings
        /// refresh.
        /// </summary>
        public ObservableCollection<CustomerQuery> customers
        {
            get
            {
                return this._customers;
            }
            set
            {
                this._customers = value;
                base.OnPropertyChanged("customers");
            }
        }

        /// <summary>
        /// Holds the next page to request, not the last one loaded; after the first page loads it
        /// is 2.
        /// </summary>
        public int 页号
        {
            get
            {
                return this._页号;
            }
            set
            {
                this._页号 = value;
                base.OnPropertyChanged("页号");
            }
        }

        public string 搜索关键字
        {
            get
            {
                return this._搜索关键字;
            }
            set
            {
                this._搜索关键字 = value;
                base.OnPropertyChanged("搜索关键字");
            }
        }

        public string 应收款查询条件_Now
        {
            get
            {
                return this._应收款查询条件_Now;
            }
            set
            {
                this._应收款查询条件_Now = value;
                base.OnPropertyChanged("应收款查询条件_Now");
            }
        }

        public ObservableCollection<string> 应收款查询条件
        {
            get
            {
                return this._应收款查询条件;
            }
            set
            {
                this._应收款查询条件 = value;
                base.OnPropertyChanged("应收款查询条件");
            }
        }

        /// <summary>
        /// The filter option must be set before the first Execute, because the query reads
        /// 应收款查询条件_Now.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            base.MenubtnLists.Add(new Menubtn("whitequery.png", true, this.CloseOrOpenLayout_Command));
            this.页号 = 1;
            this.IsShowQuery = true;
            this.应收款查询条件 = new ObservableCollection<string>();
            this.应收款查询条件.Add("显示有应收款的顾客");
            this.应收款查询条件.Add("显示所有的顾客");
            this.应收款查询条件_Now = this.应收款查询条件[0];
            this.注册订阅消息();
            this.RefreshCustomer_Command.Execute(false);
            // The message is sent from a thread-pool task after a fixed two-second sleep, not from
            // the UI thread.
            new Task(delegate {
                Thread.Sleep(2000);
                MessagingCenter.Send<YingShou_GuKeManagerViewModel>(this, "InitEvent");
            }).Start();
        }

        public override bool OnEvent_关闭页()
        {
            // Subscriptions are removed before the base close logic runs.
            this.注销订阅消息();
            return base.OnEvent_关闭页();
        }

        private void 注册订阅消息()
        {
            // Any YingShou_ShouKuanViewModel sending "RefreshCustomer" reloads the list from page
            // 1.
            MessagingCenter.Subscribe<YingShou_ShouKuanViewModel>(this, "RefreshCustomer", async sender => this.RefreshCustomer_Command.Execute(false), null);
        }

        private void 注销订阅消息()
        {
            MessagingCenter.Unsubscribe<YingShou_ShouKuanViewModel>(this, "RefreshCustomer");
            MessagingCenter.Unsubscribe<YingShou_GuKeManagerViewModel>(this, "SearchCond");
        }
    }
}
