/*
 * Backs a paged, searchable list of suppliers for accounts payable, with a filter choice between
 * suppliers that have payables and all suppliers. InitializeAsync sets up the filter options and
 * the search menu button, subscribes to refresh messages, loads the first page, and two seconds
 * later sends "InitEvent". RefreshSupplier_Command shares 页号 and suppliers across calls, so each
 * appended page continues from where the last one stopped. Choosing a supplier first marks it busy
 * for this machine and only then opens the payable-ticket screen. Closing the page removes the
 * message subscriptions.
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
    //供应商管理
    public class YingFu_SupplierManagerViewModel : ViewModelBase
    {
        #region 命令

        /// <summary>
        /// 局部刷新 供应商
        /// </summary>
        public ICommand RefreshSupplier_Command
        {
            get
            {
                // A new Command is built on every get; its bool argument says whether to append
                // the next page (true) or start a fresh search (false).
                return new Command<bool>(async (is追加页) =>
                {
                    // A fresh search restarts at page 1 and swaps in a new collection, so the
                    // bound list is replaced rather than appended to.
                    if (is追加页 == false)
                    {
                        this.页号 = 1;
                        this.suppliers = new ObservableCollection<SupplierChoose>();
                    }
                    // After the first page loads, 页号 is 2. If that page held fewer rows than 页长,
                    // no further page exists and the query is skipped. For example, with 页长 20 and
                    // 12 rows returned, an append request stops here.
                    if (页号 == 2 && this.suppliers!=null && this.suppliers.Count < global_Set.Instance.页长)
                    {
                        return;
                    }

                    // The query uses the current keyword, the next page number and the selected
                    // filter text.
                    BizResult<IList<SupplierChoose>> result_list = Biz_所有业务.doc_供应商.供应商管理查询(搜索关键字,页号,应付款查询条件_Now);
                    if(!string.IsNullOrEmpty(result_list.ErrorMessage))
                    {
                        Toast(result_list.ErrorMessage);
                        return;
                    }
                    // 页号 advances only when rows come back, so an empty page leaves it unchanged
                    // for the next request.
                    if (result_list.Result_Data != null && result_list.Result_Data.Count > 0)
                    {
                        if (this.suppliers == null)
                        {
                            this.suppliers = new ObservableCollection<SupplierChoose>();
                        }
                        ToolHepler.AddRange(this.suppliers, result_list.Result_Data);
                        this.页号++;
                    }
                    // The toast fires only when the whole list is empty, not when an appended page
                    // adds nothing.
                    if (this.suppliers.Count == 0)
                    {
                        Toast("没有更多数据");
                    }
                });
            }
        }

        /// <summary>
        /// 选择供应商 命令
        /// </summary>
        public ICommand SelectSupplier_Command
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    if (obj == null)
                    {
                        return;
                    }

                    // The type must match exactly; a subclass of SupplierChoose is ignored.
                    if (obj.GetType() != typeof(SupplierChoose))
                    {
                        return;
                    }

                    SupplierChoose 供应商 = obj as SupplierChoose;

                    //修改这个供应商的忙状态
                    BizResult<bool> result = Biz_所有业务.sys_忙状态.Set_供应商忙状态(BusyStateCustomerSupplierType.供应商付款中, global_Set.Instance.benJiHao, 供应商.供应商ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    // Both a reported error and a false result stop navigation, so the payable
                    // screen opens only for a supplier whose busy state was set.
                    if (!result.Result_Data)
                    {
                        Toast("设置忙状态失败");
                        return;
                    }

                    //跳转应付票界面
                    Type type = typeof(YingFu_PiaoManagerViewModel);
                    // The chosen supplier is passed as the navigation data for the payable-ticket
                    // view model.
                    await Service_界面跳转.ShowWindows(type, 供应商, false, "应付票管理");
                });
            }
        }

        /// <summary>
        /// 点击按钮 命令
        /// </summary>
        public ICommand CloseOrOpenLayout_Command
        {
            get
            {
                // Only broadcasts "SupplierSearchCond" from this instance; whatever reacts to it
                // is up to its subscribers.
                return new Command<object>(async (obj) =>
                {
                    //搜索 信息
                    MessagingCenter.Send(this, "SupplierSearchCond");
                });
            }
        }

        #endregion

        #region 属性
        private ObservableCollection<SupplierChoose> _suppliers;
        /// <summary>
        /// 列出供应商
        /// </summary>
        public ObservableCollection<SupplierChoose> suppliers
        {
            get { return _suppliers; }
            set
            {
                _suppliers = value;
                this.OnPropertyChanged("suppliers");
            }
        }

        /// <summary>
        /// Number of the next page to request; set to 1 on a fresh search and incremented after
        /// each non-empty page.
        /// </summary>
        private int _页号;
        /// <summary>
        /// 页号
        /// </summary>
        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                this.OnPropertyChanged("页号");
            }
        }

        private string _搜索关键字;
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string 搜索关键字
        {
            get { return _搜索关键字; }
            set
            {
                _搜索关键字 = value;
                this.OnPropertyChanged("搜索关键字");
            }
        }

        /// <summary>
        /// Filter text passed to the query; set to the first option during initialization.
        /// </summary>
        private String _应付款查询条件_Now;
        /// <summary>
        /// 选中的查询条件
        /// </summary>
        public String 应付款查询条件_Now
        {
            get { return _应付款查询条件_Now; }
            set
            {
                _应付款查询条件_Now = value;
                this.OnPropertyChanged("应付款查询条件_Now");
            }
        }

        private ObservableCollection<String> _应付款查询条件;
        /// <summary>
        /// 需要搜索的条件
        /// </summary>
        public ObservableCollection<String> 应付款查询条件
        {
            get { return _应付款查询条件; }
            set
            {
                _应付款查询条件 = value;
                this.OnPropertyChanged("应付款查询条件");
            }
        }
        #endregion

        #region 初始化

        public override void InitializeAsync(object navigationData)
        {
            // The menu button is wired to CloseOrOpenLayout_Command, which sends the search
            // message.
            this.MenubtnLists.Add(new Menubtn("whitequery.png", true, CloseOrOpenLayout_Command));
            页号 = 1;
            //默认显示 搜索条件框
            IsShowQuery = true;

            应付款查询条件 = new ObservableCollection<string>();
            应付款查询条件.Add("显示有应付款的供应商");
            应付款查询条件.Add("显示全部供应商");

            // Defaults to showing only suppliers with payables.
            应付款查询条件_Now = 应付款查询条件[0];

            #region 注册订阅消息
            // The subscription is registered before the first load, so a refresh request can be
            // received from this point on.
            注册订阅消息();
            #endregion

            // false makes this a fresh load from page 1.
            RefreshSupplier_Command.Execute(false);
            // The delay runs on a separate task, so initialization returns at once and "InitEvent"
            // is sent two seconds later from that task's thread.
            new Task(() =>
            {
                System.Threading.Thread.Sleep(2000); // 永远只是睡觉2秒
                                                     //2秒之后才执行这个方法
                MessagingCenter.Send(this, "InitEvent");
            }).Start();


        }
        #endregion

        #region 订阅
        /// <summary>
        /// 注册订阅消息
        /// </summary>
        private void 注册订阅消息()
        {
            // When the receipt view model sends "RefreshSupplier", the list reloads from page 1
            // with the current keyword and filter.
            MessagingCenter.Subscribe<YingFu_ShouKuanViewModel>(this, "RefreshSupplier", async (sender) =>
            {
                RefreshSupplier_Command.Execute(false);
            });
        }

        /// <summary>
        /// 注销订阅消息
        /// </summary>
        private void 注销订阅消息()
        {
            MessagingCenter.Unsubscribe<YingFu_ShouKuanViewModel>(this, "RefreshSupplier");
            MessagingCenter.Unsubscribe<YingFu_SupplierManagerViewModel>(this, "SupplierSearchCond");
        }

        /// <summary>
        /// Subscriptions are removed before the base close handling, so a closed page stops
        /// reloading in response to refresh messages.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            //注销订阅消息
            注销订阅消息();
            return base.OnEvent_关闭页();
        }
        #endregion
    }
}
