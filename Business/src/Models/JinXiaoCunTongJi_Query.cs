/*
 * Bindable result rows for the purchase-sales-stock summary and for sales per day or month. Values
 * are stored as received, and each set raises a change notice.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 进销存统计
    /// </summary>
    public class JinXiaoCunTongJi_Query : BindableObject
    {
        private decimal _采购金额;
        public decimal 采购金额 { get { return _采购金额; } set { _采购金额 = value; OnPropertyChanged(nameof(采购金额)); } }

        private decimal _采购退货;
        public decimal 采购退货 { get { return _采购退货; } set { _采购退货 = value; OnPropertyChanged(nameof(采购退货)); } }

        private decimal _销售金额;
        public decimal 销售金额 { get { return _销售金额; } set { _销售金额 = value; OnPropertyChanged(nameof(销售金额)); } }

        private decimal _销售退货;
        public decimal 销售退货 { get { return _销售退货; } set { _销售退货 = value; OnPropertyChanged(nameof(销售退货)); } }

        private decimal _报损报溢;
        public decimal 报损报溢 { get { return _报损报溢; } set { _报损报溢 = value; OnPropertyChanged(nameof(报损报溢)); } }

        private decimal _调库金额;
        public decimal 调库金额 { get { return _调库金额; } set { _调库金额 = value; OnPropertyChanged(nameof(调库金额)); } }

        /// <summary>
        /// 利润 is not computed from 销售金额 and 成本金额 here. It holds whatever value was set.
        /// </summary>
        private decimal _成本金额;
        public decimal 成本金额 { get { return _成本金额; } set { _成本金额 = value; OnPropertyChanged(nameof(成本金额)); } }

        private decimal _利润;
        public decimal 利润 { get { return _利润; } set { _利润 = value; OnPropertyChanged(nameof(利润)); } }
    }

    /// <summary>
    /// 销售统计：一天或一个月（时间是其第一天）的销售额、利润和来客量（销售单数）
    /// </summary>
    public class XiaoShouTongJi_Query : BindableObject
    {
        private System.DateTime _时间;
        /// <summary>
        /// For a month row 时间 is the first day, so read the month from 时间.Month and ignore the day
        /// part.
        /// </summary>
        public System.DateTime 时间 { get { return _时间; } set { _时间 = value; OnPropertyChanged(nameof(时间)); } }

        private decimal _销售金额;
        public decimal 销售金额 { get { return _销售金额; } set { _销售金额 = value; OnPropertyChanged(nameof(销售金额)); } }

        private decimal _利润;
        public decimal 利润 { get { return _利润; } set { _利润 = value; OnPropertyChanged(nameof(利润)); } }

        private int _来客量;
        public int 来客量 { get { return _来客量; } set { _来客量 = value; OnPropertyChanged(nameof(来客量)); } }
    }
}
