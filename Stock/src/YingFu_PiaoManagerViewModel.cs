/*
 * Shows the purchase tickets a supplier still owes on and hands the ticked ones to
 * YingFu_ShouKuanViewModel for payment. InitializeAsync takes the supplier, subscribes to
 * RefreshSupplier from YingFu_ShouKuanViewModel and runs the query, so every payment made there
 * runs 刷新 again. OnEvent_关闭页 clears the supplier busy state of type 供应商付款中 for this machine and
 * only then drops the subscription.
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
    /// 应付票管理（YingFu_PiaoManagerView）：应付管理中选中的供应商还欠着钱的采购票；勾选的票由付款打开
    /// YingFu_ShouKuanView 付款，付款后（"RefreshSupplier"）重新查询。返回时清除供应商的忙状态。
    /// </summary>
    public class YingFu_PiaoManagerViewModel : ViewModelBase
    {
        /// <summary>
        /// Because 选中 is declared as IList&lt;Query_PiaoIn&gt;, Tuple.Create yields
        /// Tuple&lt;SupplierChoose, IList&lt;Query_PiaoIn&gt;&gt;. That is the exact type
        /// YingFu_ShouKuanViewModel casts its parameter to. If the first query failed, piaoOuts is
        /// null, and that counts as nothing ticked.
        /// </summary>
        public ICommand ShouKuan_Command => new Command(async () =>
        {
            IList<Query_PiaoIn> 选中 = piaoOuts?.Where(p => p.is选中).ToList();
            if (选中 == null || 选中.Count == 0)
            {
                Toast("请选择要付款的票");
                return;
            }
            await Service_界面跳转.ShowWindows(typeof(YingFu_ShouKuanViewModel), Tuple.Create(supplier, 选中), false, "付款");
        });

        private SupplierChoose _supplier;
        public SupplierChoose supplier
        {
            get { return _supplier; }
            set { _supplier = value; OnPropertyChanged("supplier"); }
        }

        private ObservableCollection<Query_PiaoIn> _piaoOuts;
        public ObservableCollection<Query_PiaoIn> piaoOuts
        {
            get { return _piaoOuts; }
            set { _piaoOuts = value; OnPropertyChanged("piaoOuts"); }
        }

        /// <summary>
        /// 参数是应付管理中选中的供应商。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            supplier = navigationData as SupplierChoose;
            MessagingCenter.Subscribe<YingFu_ShouKuanViewModel>(this, MessageKeys.RefreshSupplier, sender => 刷新());
            刷新();
        }

        void 刷新()
        {
            // On an error the previous piaoOuts is kept.
            var r = Biz_所有业务.libIn_查询.Query_欠款单(supplier.供应商ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            piaoOuts = new ObservableCollection<Query_PiaoIn>(r.Result_Data);
        }

        public override bool OnEvent_关闭页()
        {
            // If clearing fails, the method returns false before unsubscribing and without calling
            // the base method.
            BizResult<bool> result = Biz_所有业务.sys_忙状态.Clear_供应商忙状态(BusyStateCustomerSupplierType.供应商付款中, global_Set.Instance.benJiHao);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return false;
            }
            MessagingCenter.Unsubscribe<YingFu_ShouKuanViewModel>(this, MessageKeys.RefreshSupplier);
            return base.OnEvent_关闭页();
        }
    }
}
