/*
 * Sales ticket models: PiaoOut extends SavePiaoOut with result fields, PiaoOutQuery is a bindable
 * list row, and PiaoOutQuery_HeJi holds list totals. PiaoOut's own members are plain
 * auto-properties that raise no change notification, so a view bound to them does not refresh when
 * they change. Every PiaoOutQuery and PiaoOutQuery_HeJi setter calls OnPropertyChanged, even for
 * an unchanged value.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售票：保存的字段加上收款结果
    /// </summary>
    public class PiaoOut : SavePiaoOut
    {
        public string 票号 { get; set; }

        public string 票状态 { get; set; }

        /// <summary>
        /// 收银 and 收款额 are separate decimals, and this class holds no rule between them.
        /// </summary>
        public decimal 收银 { get; set; }

        public decimal 收款额 { get; set; }

        public decimal 优惠额 { get; set; }

        /// <summary>
        /// 本次积分 is a decimal, so fractional points are kept exactly as assigned.
        /// </summary>
        public decimal 本次积分 { get; set; }

        public string 收款员 { get; set; }

        public string 付款方式 { get; set; }

        /// <summary>
        /// 欠款额 is stored, not computed from 收款额 and 优惠额.
        /// </summary>
        public decimal 欠款额 { get; set; }

        public string 收款人 { get; set; }

        public string 付款人 { get; set; }
    }

    /// <summary>
    /// 销售票查询列表的行；is选中 是收款时的勾选
    /// </summary>
    public class PiaoOutQuery : BindableObject
    {
        private int _销售票ID;
        public int 销售票ID { get { return _销售票ID; } set { _销售票ID = value; OnPropertyChanged(nameof(销售票ID)); } }

        private string _票号;
        public string 票号 { get { return _票号; } set { _票号 = value; OnPropertyChanged(nameof(票号)); } }

        private string _单据号;
        public string 单据号 { get { return _单据号; } set { _单据号 = value; OnPropertyChanged(nameof(单据号)); } }

        /// <summary>
        /// 日期 and 时间 are two DateTime fields stored separately; nothing here combines them or keeps
        /// their date parts equal.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期 { get { return _日期; } set { _日期 = value; OnPropertyChanged(nameof(日期)); } }

        private DateTime _时间;
        public DateTime 时间 { get { return _时间; } set { _时间 = value; OnPropertyChanged(nameof(时间)); } }

        private string _票状态;
        public string 票状态 { get { return _票状态; } set { _票状态 = value; OnPropertyChanged(nameof(票状态)); } }

        private string _销售方式;
        public string 销售方式 { get { return _销售方式; } set { _销售方式 = value; OnPropertyChanged(nameof(销售方式)); } }

        private string _顾客名称;
        public string 顾客名称 { get { return _顾客名称; } set { _顾客名称 = value; OnPropertyChanged(nameof(顾客名称)); } }

        private string _联系电话;
        public string 联系电话 { get { return _联系电话; } set { _联系电话 = value; OnPropertyChanged(nameof(联系电话)); } }

        private string _顾客地址;
        public string 顾客地址 { get { return _顾客地址; } set { _顾客地址 = value; OnPropertyChanged(nameof(顾客地址)); } }

        private string _顾客分类;
        public string 顾客分类 { get { return _顾客分类; } set { _顾客分类 = value; OnPropertyChanged(nameof(顾客分类)); } }

        private string _仓库;
        public string 仓库 { get { return _仓库; } set { _仓库 = value; OnPropertyChanged(nameof(仓库)); } }

        private string _业务员;
        public string 业务员 { get { return _业务员; } set { _业务员 = value; OnPropertyChanged(nameof(业务员)); } }

        private string _收款员;
        public string 收款员 { get { return _收款员; } set { _收款员 = value; OnPropertyChanged(nameof(收款员)); } }

        private string _操作员;
        public string 操作员 { get { return _操作员; } set { _操作员 = value; OnPropertyChanged(nameof(操作员)); } }

        private string _付款方式;
        public string 付款方式 { get { return _付款方式; } set { _付款方式 = value; OnPropertyChanged(nameof(付款方式)); } }

        private int _品种数;
        public int 品种数 { get { return _品种数; } set { _品种数 = value; OnPropertyChanged(nameof(品种数)); } }

        /// <summary>
        /// 销售金额, 成本金额, 利润 and 优惠后利润 are stored independently. For example, 销售金额 100 and 成本金额 60 do
        /// not set 利润 to 40 unless 利润 is assigned.
        /// </summary>
        private decimal _销售金额;
        public decimal 销售金额 { get { return _销售金额; } set { _销售金额 = value; OnPropertyChanged(nameof(销售金额)); } }

        private decimal _成本金额;
        public decimal 成本金额 { get { return _成本金额; } set { _成本金额 = value; OnPropertyChanged(nameof(成本金额)); } }

        private decimal _利润;
        public decimal 利润 { get { return _利润; } set { _利润 = value; OnPropertyChanged(nameof(利润)); } }

        private decimal _优惠后利润;
        public decimal 优惠后利润 { get { return _优惠后利润; } set { _优惠后利润 = value; OnPropertyChanged(nameof(优惠后利润)); } }

        private decimal _收款额;
        public decimal 收款额 { get { return _收款额; } set { _收款额 = value; OnPropertyChanged(nameof(收款额)); } }

        private decimal _优惠额;
        public decimal 优惠额 { get { return _优惠额; } set { _优惠额 = value; OnPropertyChanged(nameof(优惠额)); } }

        private decimal _欠款额;
        public decimal 欠款额 { get { return _欠款额; } set { _欠款额 = value; OnPropertyChanged(nameof(欠款额)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }

        /// <summary>
        /// is选中 starts false on every new row and changes only by assignment. Each change is
        /// raised, so a bound check box and code that collects checked rows agree.
        /// </summary>
        private bool _is选中;
        public bool is选中 { get { return _is选中; } set { _is选中 = value; OnPropertyChanged(nameof(is选中)); } }
    }

    /// <summary>
    /// 销售票查询的合计
    /// </summary>
    public class PiaoOutQuery_HeJi : BindableObject
    {
        /// <summary>
        /// The totals carry only 记录数, 销售金额 and 利润; there is no total here for 收款额 or 欠款额.
        /// </summary>
        private int _记录数;
        public int 记录数 { get { return _记录数; } set { _记录数 = value; OnPropertyChanged(nameof(记录数)); } }

        private decimal _销售金额;
        public decimal 销售金额 { get { return _销售金额; } set { _销售金额 = value; OnPropertyChanged(nameof(销售金额)); } }

        private decimal _利润;
        public decimal 利润 { get { return _利润; } set { _利润 = value; OnPropertyChanged(nameof(利润)); } }
    }
}
