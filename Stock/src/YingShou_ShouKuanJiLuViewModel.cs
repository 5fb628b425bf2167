using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 收款记录 (YingShou_ShouKuanJiLuView): what was collected from or paid back to the customer it
    /// is opened with (a CustomerQuery; none: every customer) between two days, today's at first.
    /// No menu opens it.
    /// </summary>
    public class YingShou_ShouKuanJiLuViewModel : ViewModelBase
    {
        private int 顾客ID;
        private DateTime _开始时间 = DateTime.Today;
        private DateTime _结束时间 = DateTime.Today;
        private ObservableCollection<CustomerYingShou> _customerYingShous;

        public DateTime 开始时间 { get { return _开始时间; } set { _开始时间 = value; OnPropertyChanged("开始时间"); } }
        public DateTime 结束时间 { get { return _结束时间; } set { _结束时间 = value; OnPropertyChanged("结束时间"); } }
        public ObservableCollection<CustomerYingShou> customerYingShous { get { return _customerYingShous; } set { _customerYingShous = value; OnPropertyChanged("customerYingShous"); } }

        public ICommand Query_Command => new Command(() =>
        {
            var result = Biz_所有业务.finance_应收应付.Query_收款记录(顾客ID, 开始时间, 结束时间);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            customerYingShous = new ObservableCollection<CustomerYingShou>(result.Result_Data);
        });

        public override void InitializeAsync(object navigationData)
        {
            if (navigationData is CustomerQuery 顾客)
            {
                顾客ID = 顾客.顾客ID;
            }
            Query_Command.Execute(null);
        }
    }
}
