/*
 * Lists suppliers in pages from 供应商管理查询, filtered by 搜索关键字 and one of three condition strings. For
 * a chosen supplier it sets a busy state and opens YuFu_ShouKuanViewModel. It also subscribes to
 * "SupplierYuShouShenHe". When the payment page sends a 审核收付款, this class turns it into a
 * YuShouFuKuan with a single ShouFuKuan_MingXi and submits it through 顾客预收_审核 for the current
 * operator. It then clears a busy state and reloads from page 1. The subscription is made in
 * InitializeAsync and removed in OnEvent_关闭页, so approvals are only handled while this page is
 * open.
 */
using System;
using System.Collections.Generic;
using Business;
using Frame;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace Stock
{
    public class YuFu_SupplierManagerViewModel : ViewModelBase
    {
        /// <summary>
        /// 页号 holds the next page to request: it starts at 1 and grows only after a page comes back
        /// non-empty.
        /// </summary>
        private int _页号;
        private ObservableCollection<SupplierChoose> _suppliers;
        private string _搜索关键字;
        private string _预收款查询条件_Now;
        private ObservableCollection<string> _预收款查询条件;

        public ICommand RefreshSupplier_Command
        {
            get
            {
                // With is追加页 true the next page is appended, and with false the list is cleared
                // and paging restarts. For example, after two non-empty loads 页号 is 3, so true
                // asks for page 3 and false asks for page 1 again.
                return new Command<bool>(async (is追加页) =>
                {
                    // The collection is created on the first run so that Clear and AddRange have a
                    // target.
                    if (suppliers == null)
                    {
                        suppliers = new ObservableCollection<SupplierChoose>();
                    }

                    if (!is追加页)
                    {
                        this.页号 = 1;
                        suppliers.Clear();
                    }

                    BizResult<IList<SupplierChoose>> customerResult = Biz_所有业务.doc_供应商.供应商管理查询(this.搜索关键字, this.页号, this.预收款查询条件_Now);

                    if (!string.IsNullOrEmpty(customerResult.ErrorMessage))
                    {
                        Toast(customerResult.ErrorMessage);
                        return;
                    }

                    // A null or empty page leaves 页号 unchanged, so appending again asks for the
                    // same page.
                    if (customerResult.Result_Data != null && customerResult.Result_Data.Count > 0)
                    {
                        Frame.ToolHepler.AddRange(this.suppliers, customerResult.Result_Data);

                        ++this.页号;
                    }

                    // The toast shows only when the whole list is empty, not when an appended page
                    // adds nothing to rows already shown.
                    if (suppliers.Count == 0)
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
                return new Command<object>(async (obj) =>
                {
                    // A null or non-SupplierChoose parameter is ignored silently, and the type
                    // test is an exact match.
                    if (obj == null)    return;

                    if (obj.GetType() != typeof(SupplierChoose))    return;

                    SupplierChoose    supplierChoose    =    (SupplierChoose)obj;


                    //设置供应商忙状态
                    Business.BizResult<bool> result = Business.Biz_所有业务.sys_忙状态.Set_供应商忙状态(BusyStateCustomerSupplierType.供应商资金管理,
                                Frame.global_Set.Instance.benJiHao, supplierChoose.供应商ID);

                    // The busy state is keyed by device benJiHao and 供应商ID. If setting it fails,
                    // the payment page is not opened, and that page clears it again in its
                    // OnEvent_关闭页.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (!result.Result_Data)
                    {
                        Toast("设置忙状态失败");
                        return;
                    }


                    // supplierChoose becomes navigationData, which
                    // YuFu_ShouKuanViewModel.InitializeAsync needs to be exactly a SupplierChoose.
                    await Frame.Service_界面跳转.ShowWindows(typeof(YuFu_ShouKuanViewModel), supplierChoose, false, "供应商预收收款");
                });
            }
        }

        public int 页号
        {
            get { return _页号; }
            set
            {
                _页号 = value;
                OnPropertyChanged("页号");
            }
        }

        public ObservableCollection<SupplierChoose> suppliers
        {
            get { return _suppliers; }
            set
            {
                _suppliers = value;
                OnPropertyChanged("suppliers");
            }
        }

        public string 搜索关键字
        {
            get { return _搜索关键字; }
            set
            {
                // Changing the keyword does not query by itself, so RefreshSupplier_Command must
                // run for it to take effect.
                _搜索关键字 = value;

                OnPropertyChanged("搜索关键字");
            }
        }

        public string 预收款查询条件_Now
        {
            get { return _预收款查询条件_Now; }
            set
            {
                // The chosen condition string goes verbatim to 供应商管理查询 on the next refresh, and
                // setting it does not reload.
                _预收款查询条件_Now = value;
                OnPropertyChanged("预收款查询条件_Now");
            }
        }

        public ObservableCollection<string> 预收款查询条件
        {
            get { return _预收款查询条件; }
            set
            {
                _预收款查询条件 = value;
                OnPropertyChanged("预收款查询条件");
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            this.页号 = 1;

            this.IsShowMenu    =    true;

            this.预收款查询条件 = new ObservableCollection<string>();
            this.预收款查询条件.Add("显示全部供应商");
            this.预收款查询条件.Add("显示有应付款的供应商");
            this.预收款查询条件.Add("显示有预付款的供应商");
            // The first condition is the default, so the initial load uses the first string.
            this.预收款查询条件_Now = this.预收款查询条件[0];

            //注册订阅信息
            注册订阅消息();

            // The subscription is in place before the first load, which passes false so paging
            // starts at 1 with an empty list.
            this.RefreshSupplier_Command.Execute(false);
        }

        /// <summary>
        /// Unsubscribing before the base close means this instance no longer handles payment
        /// messages after it closes.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            注销订阅消息();
            return base.OnEvent_关闭页();
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The single menu action only sends "SearchCond" with this view model as sender, and
            // this class does not subscribe to that message itself.
            Service_对话框.ActionSheet(this.GetType(), "",  new ActionSheetOption("查询条件", () =>
            {
                MessagingCenter.Send(this, "SearchCond");
            })
                                        );
        }



        private void 注册订阅消息()
        {
            //预收款
            MessagingCenter.Subscribe(this, "SupplierYuShouShenHe", async (YuFu_ShouKuanViewModel sender, Business.审核收付款 arg) =>
            {
                // Only an exact 审核收付款 is processed, and anything else is dropped without a toast.
                if (arg != null && arg.GetType() == typeof(Business.审核收付款))
                {
                    //组合预收对象
                    Business.审核收付款 审核对象 = arg;
                    // 总金额 and the single line's 金额 both take 审核对象.金额, so the line sums to the
                    // header. For example, a 500 payment gives 总金额 500 and one 500 line in the
                    // chosen 付款方式.
                    Business.YuShouFuKuan 预收付 = new YuShouFuKuan();
                    预收付.总金额 = 审核对象.金额;
                    预收付.优惠额 = 审核对象.优惠额;
                    预收付.备注 = 审核对象.备注;
                    预收付.日期 = 审核对象.日期;
                    预收付.收款人 = 审核对象.收款人;
                    预收付.付款人 = 审核对象.付款人;
                    Business.ShouFuKuan_MingXi    shoufu    =    new ShouFuKuan_MingXi();
                    shoufu.付款方式 = 审核对象.付款方式;
                    shoufu.资产分类ID = 审核对象.资产分类ID;
                    shoufu.金额 = 审核对象.金额;
                    shoufu.优惠额 = 审核对象.优惠额;
                    shoufu.使用预付款 = false;
                    预收付.Add_收付款明细(shoufu);


                    // The operator comes from Biz_操作员和权限.Instance.nowOperator, and 顾客或供应商ID holds
                    // the supplier.供应商ID set by ShouKuan_Command.
                    Business.BizResult<bool> result_data = Business.Biz_所有业务.finance_预收预付.顾客预收_审核(Biz_操作员和权限.Instance.nowOperator.操作员ID,
                                                                                                        审核对象.顾客或供应商ID, 预收付);

                    // On failure this returns before the busy state is cleared or the list
                    // refreshed, so the shown rows stay as they were.
                    if (!string.IsNullOrEmpty(result_data.ErrorMessage))
                    {
                        Toast(result_data.ErrorMessage);
                        return;
                    }
                    if (!result_data.Result_Data)

                    {
                        Toast("收款失败");
                        return;
                    }
                    // The busy state is cleared for this device only after a successful 顾客预收_审核,
                    // using the 供应商资金管理 type.
                    Business.BizResult<bool> backResult = Business.Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.供应商资金管理,
                                        global_Set.Instance.benJiHao);
                    if (!string.IsNullOrEmpty(backResult.ErrorMessage))
                    {
                        Toast(backResult.ErrorMessage);
                        return;
                    }
                    if (!backResult.Result_Data)
                    {
                        Toast("取消忙状态 失败");
                        return;
                    }
                    // The list reloads from page 1 with the current keyword and condition,
                    // dropping any pages that had been appended.
                    RefreshSupplier_Command.Execute(false);
                }
            });
        }

        /// <summary>
        /// The generic arguments here match the Subscribe call, so the "SupplierYuShouShenHe"
        /// handler registered above is the one removed.
        /// </summary>
        private void 注销订阅消息()
        {
            //预收款
            MessagingCenter.Unsubscribe<YuFu_ShouKuanViewModel, Business.审核收付款>(this, "SupplierYuShouShenHe");
            MessagingCenter.Unsubscribe<YuShou_GukeManagerViewModel>(this, "SearchCond");
        }
    }
}
