/*
 * Keeps the chosen customer and its point history in step with the dialogs it opens. customer is
 * set from the SelectCustomerView close result, and each refresh replaces it with a freshly
 * queried copy. Because of that, the redemption and adjustment dialogs always receive the latest
 * points. Subscriptions to both dialogs' RefreshJiFenGuanLi message are made in InitializeAsync
 * and removed in OnEvent_关闭页.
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
    /// 积分兑换管理（JiFenGuanLiView）：选一个顾客（SelectCustomerView），看它的积分和积分变化记录；
    /// 积分兑换打开 JiFenDuiXianView，积分调整打开 JiFenTiaoZhengView，两者审核后发送
    /// MessageKeys.RefreshJiFenGuanLi，顾客的积分和记录随之重新读取。未选顾客时弹窗照开，审核时由
    /// Biz 以“顾客ID为空”拒绝。
    /// </summary>
    public class JiFenGuanLiViewModel : ViewModelBase
    {
        private CustomerQuery _customer;
        public CustomerQuery customer
        {
            get { return _customer; }
            set { _customer = value; OnPropertyChanged("customer"); }
        }

        private ObservableCollection<JiFenBianHua_Query> _JiFenBianHuas;
        /// <summary>
        /// 顾客的积分变化记录，新的在前
        /// </summary>
        public ObservableCollection<JiFenBianHua_Query> JiFenBianHuas
        {
            get { return _JiFenBianHuas; }
            set { _JiFenBianHuas = value; OnPropertyChanged("JiFenBianHuas"); }
        }

        public ICommand SelectCustomer_Command => new Command(() =>
        {
            // The handler runs when the selector closes: it stores the returned object as the
            // customer and immediately reloads that customer's points and history.
            Service_界面跳转.ShowDialog(TitleView, typeof(SelectCustomerViewModel), null, "", false).Event_CloseWindow += obj =>
            {
                customer = (CustomerQuery)obj;
                RefreshJiFen_Command.Execute(null);
            };
        });

        public ICommand ConvertJiFen_Command => new Command(() =>
        {
            Service_界面跳转.ShowDialog(TitleView, typeof(JiFenDuiXianViewModel), customer, "积分兑换");
        });

        public ICommand TrimJiFen_Command => new Command(() =>
        {
            Service_界面跳转.ShowDialog(TitleView, typeof(JiFenTiaoZhengViewModel), customer, "积分调整");
        });

        /// <summary>
        /// 重新读取顾客（它的积分）和它全部的积分变化记录。
        /// </summary>
        public ICommand RefreshJiFen_Command => new Command(() =>
        {
            if (customer == null) return;
            // The customer is re-read by name, and the match is then picked by 顾客ID. Among several
            // customers that match the name, only the one with the same ID is taken; if none
            // matches, the old object is kept. Example: IDs 7 and 9 both come back, and only 7 is
            // kept when 7 was selected.
            var 顾客 = Biz_所有业务.doc_顾客.Query_顾客查询(customer.顾客名称, 0, 0, true, "", true, 0, "", 0, 0);
            if (!string.IsNullOrEmpty(顾客.ErrorMessage)) { Toast(顾客.ErrorMessage); return; }
            customer = 顾客.Result_Data?.FirstOrDefault(c => c.顾客ID == customer.顾客ID) ?? customer;
            // MinValue for both dates and zeros for the other filters ask for the customer's whole
            // history.
            BizResult<IList<JiFenBianHua_Query>> result = Biz_所有业务.libOut_查询.Query_积分变化(customer.顾客ID, 0, 0, DateTime.MinValue, DateTime.MinValue);
            if (!string.IsNullOrEmpty(result.ErrorMessage)) { Toast(result.ErrorMessage); return; }
            JiFenBianHuas = new ObservableCollection<JiFenBianHua_Query>(result.Result_Data);
        });

        public override void InitializeAsync(object navigationData)
        {
            MessagingCenter.Subscribe<JiFenDuiXianViewModel>(this, MessageKeys.RefreshJiFenGuanLi, sender => RefreshJiFen_Command.Execute(null));
            MessagingCenter.Subscribe<JiFenTiaoZhengViewModel>(this, MessageKeys.RefreshJiFenGuanLi, sender => RefreshJiFen_Command.Execute(null));
        }

        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<JiFenDuiXianViewModel>(this, MessageKeys.RefreshJiFenGuanLi);
            MessagingCenter.Unsubscribe<JiFenTiaoZhengViewModel>(this, MessageKeys.RefreshJiFenGuanLi);
            // Returns true directly rather than the base result.
            return true;
        }
    }
}
