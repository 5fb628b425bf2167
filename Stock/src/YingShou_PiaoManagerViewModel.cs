/*
 * Shows the sales tickets a customer still owes on and hands the ticked ones to
 * YingShou_ShouKuanViewModel for collection. InitializeAsync takes the customer, subscribes to
 * RefreshCustomer from YingShou_ShouKuanViewModel and runs the query, so every collection made
 * there runs 刷新 again. OnEvent_关闭页 clears the customer busy state of type 应收款管理_顾客 for this
 * machine and only then drops the subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 应收票管理（YingShou_PiaoManagerView）：应收管理中选中的顾客还欠着钱的销售票；勾选的票由收款打开
    /// YingShou_ShouKuanView 收款，收款后（"RefreshCustomer"）重新查询。返回时清除顾客的忙状态。
    /// </summary>
    public class YingShou_PiaoManagerViewModel : ViewModelBase
    {
        /// <summary>
        /// Because 选中 is declared as IList&lt;PiaoOutQuery&gt;, Tuple.Create yields
        /// Tuple&lt;CustomerQuery, IList&lt;PiaoOutQuery&gt;&gt;. That is the exact type
        /// YingShou_ShouKuanViewModel casts its parameter to. If the first query failed, piaoOuts
        /// is null, and that counts as nothing ticked.
        /// </summary>
        public ICommand ShouKuan_Command => new Command(async () =>
        {
            IList<PiaoOutQuery> 选中 = piaoOuts?.Where(p => p.is选中).ToList();
            if (选中 == null || 选中.Count == 0)
            {
                Toast("请选择要收款的票");
                return;
            }
            await Service_界面跳转.ShowWindows(typeof(YingShou_ShouKuanViewModel), Tuple.Create(customer, 选中), false, "收款");
        });

        private CustomerQuery _customer;
        public CustomerQuery customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }

        private ObservableCollection<PiaoOutQuery> _piaoOuts;
        public ObservableCollection<PiaoOutQuery> piaoOuts
        {
            get { return _piaoOuts; }
            set { _piaoOuts = value; OnPropertyChanged("piaoOuts"); }
        }

        /// <summary>
        /// 参数是应收管理中选中的顾客。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            customer = navigationData as CustomerQuery;
            MessagingCenter.Subscribe<YingShou_ShouKuanViewModel>(this, MessageKeys.RefreshCustomer, sender => 刷新());
            刷新();
        }

        void 刷新()
        {
            // A failed query keeps the rows already shown.
            var r = Biz_所有业务.libOut_查询.Query_欠款单(customer.顾客ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            piaoOuts = new ObservableCollection<PiaoOutQuery>(r.Result_Data);
        }

        public override bool OnEvent_关闭页()
        {
            // When clearing fails, the method returns false while still subscribed and without
            // calling the base method.
            BizResult<bool> result = Biz_所有业务.sys_忙状态.Clear_顾客忙状态(BusyStateCustomerSupplierType.应收款管理_顾客, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return false;
            }
            MessagingCenter.Unsubscribe<YingShou_ShouKuanViewModel>(this, MessageKeys.RefreshCustomer);
            return base.OnEvent_关闭页();
        }
    }
}
