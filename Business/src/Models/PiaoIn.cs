/*
 * Bindable models for 入库票 documents: the ticket PiaoIn, and Query_PiaoIn_ByID, which holds one
 * ticket with its supplier and line list. The file also has list rows and list totals.
 * Query_LossOverflow_ByID and Query_LossOverflow_Piao add no members, so they have exactly the
 * shape of the types they extend and can be passed wherever those are expected. Each setter
 * assigns its field and raises OnPropertyChanged even when the value is unchanged.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 入库票（采购、采购退货、报损、报溢都是入库票）
    /// </summary>
    public class PiaoIn : BindableObject
    {
        private int _入库票ID;
        public int 入库票ID { get { return _入库票ID; } set { _入库票ID = value; OnPropertyChanged(nameof(入库票ID)); } }

        private DateTime _日期;
        public DateTime 日期 { get { return _日期; } set { _日期 = value; OnPropertyChanged(nameof(日期)); } }

        private string _单据号;
        public string 单据号 { get { return _单据号; } set { _单据号 = value; OnPropertyChanged(nameof(单据号)); } }

        private int _仓库ID;
        public int 仓库ID { get { return _仓库ID; } set { _仓库ID = value; OnPropertyChanged(nameof(仓库ID)); } }

        private string _采购员;
        public string 采购员 { get { return _采购员; } set { _采购员 = value; OnPropertyChanged(nameof(采购员)); } }

        private string _票状态;
        public string 票状态 { get { return _票状态; } set { _票状态 = value; OnPropertyChanged(nameof(票状态)); } }

        /// <summary>
        /// 入库金额, 付款额, 优惠额 and 欠款额 are four independent decimals, and no setter keeps them
        /// consistent. For example, setting 付款额 to 50 on a 入库金额 of 100 leaves 欠款额 unchanged.
        /// </summary>
        private decimal _入库金额;
        public decimal 入库金额 { get { return _入库金额; } set { _入库金额 = value; OnPropertyChanged(nameof(入库金额)); } }

        private decimal _付款额;
        public decimal 付款额 { get { return _付款额; } set { _付款额 = value; OnPropertyChanged(nameof(付款额)); } }

        private decimal _优惠额;
        public decimal 优惠额 { get { return _优惠额; } set { _优惠额 = value; OnPropertyChanged(nameof(优惠额)); } }

        private decimal _欠款额;
        public decimal 欠款额 { get { return _欠款额; } set { _欠款额 = value; OnPropertyChanged(nameof(欠款额)); } }

        private string _付款人;
        public string 付款人 { get { return _付款人; } set { _付款人 = value; OnPropertyChanged(nameof(付款人)); } }

        private string _收款人;
        public string 收款人 { get { return _收款人; } set { _收款人 = value; OnPropertyChanged(nameof(收款人)); } }
    }

    /// <summary>
    /// 一张入库票：票、供应商和帐
    /// </summary>
    public class Query_PiaoIn_ByID : BindableObject
    {
        /// <summary>
        /// supplier, piao and zhang all start null, so code reading a Query_PiaoIn_ByID checks each
        /// one before use.
        /// </summary>
        private SupplierQuery _supplier;
        public SupplierQuery supplier { get { return _supplier; } set { _supplier = value; OnPropertyChanged(nameof(supplier)); } }

        private PiaoIn _piao;
        public PiaoIn piao { get { return _piao; } set { _piao = value; OnPropertyChanged(nameof(piao)); } }

        /// <summary>
        /// zhang is typed as IList. Replacing the whole list raises a change for zhang, but adding
        /// to or removing from the existing list raises nothing from this class.
        /// </summary>
        private IList<Query_ZhangIn> _zhang;
        public IList<Query_ZhangIn> zhang { get { return _zhang; } set { _zhang = value; OnPropertyChanged(nameof(zhang)); } }
    }

    /// <summary>
    /// 一张报损报溢单（同一张入库票）
    /// </summary>
    public class Query_LossOverflow_ByID : Query_PiaoIn_ByID { }

    /// <summary>
    /// 入库票查询列表的行
    /// </summary>
    public class Query_PiaoIn : BindableObject
    {
        private int _入库票ID;
        public int 入库票ID { get { return _入库票ID; } set { _入库票ID = value; OnPropertyChanged(nameof(入库票ID)); } }

        /// <summary>
        /// 票号 and 单据号 are separate strings, and neither is derived from the other.
        /// </summary>
        private string _票号;
        public string 票号 { get { return _票号; } set { _票号 = value; OnPropertyChanged(nameof(票号)); } }

        private string _单据号;
        public string 单据号 { get { return _单据号; } set { _单据号 = value; OnPropertyChanged(nameof(单据号)); } }

        private DateTime _日期;
        public DateTime 日期 { get { return _日期; } set { _日期 = value; OnPropertyChanged(nameof(日期)); } }

        private string _票状态;
        public string 票状态 { get { return _票状态; } set { _票状态 = value; OnPropertyChanged(nameof(票状态)); } }

        private string _名称;
        public string 名称 { get { return _名称; } set { _名称 = value; OnPropertyChanged(nameof(名称)); } }

        private string _地址;
        public string 地址 { get { return _地址; } set { _地址 = value; OnPropertyChanged(nameof(地址)); } }

        private string _仓库名称;
        public string 仓库名称 { get { return _仓库名称; } set { _仓库名称 = value; OnPropertyChanged(nameof(仓库名称)); } }

        private string _采购员;
        public string 采购员 { get { return _采购员; } set { _采购员 = value; OnPropertyChanged(nameof(采购员)); } }

        private string _操作员;
        public string 操作员 { get { return _操作员; } set { _操作员 = value; OnPropertyChanged(nameof(操作员)); } }

        private string _付款方式;
        public string 付款方式 { get { return _付款方式; } set { _付款方式 = value; OnPropertyChanged(nameof(付款方式)); } }

        /// <summary>
        /// 品种数 is an assigned int count. It is not computed from a line list, since this row holds
        /// none.
        /// </summary>
        private int _品种数;
        public int 品种数 { get { return _品种数; } set { _品种数 = value; OnPropertyChanged(nameof(品种数)); } }

        private decimal _入库金额;
        public decimal 入库金额 { get { return _入库金额; } set { _入库金额 = value; OnPropertyChanged(nameof(入库金额)); } }

        private decimal _付款额;
        public decimal 付款额 { get { return _付款额; } set { _付款额 = value; OnPropertyChanged(nameof(付款额)); } }

        private decimal _优惠额;
        public decimal 优惠额 { get { return _优惠额; } set { _优惠额 = value; OnPropertyChanged(nameof(优惠额)); } }

        private decimal _欠款额;
        public decimal 欠款额 { get { return _欠款额; } set { _欠款额 = value; OnPropertyChanged(nameof(欠款额)); } }

        /// <summary>
        /// is选中 raises a change like the other fields, so a bound check box and code that reads the
        /// flag see the same value.
        /// </summary>
        private bool _is选中;
        public bool is选中 { get { return _is选中; } set { _is选中 = value; OnPropertyChanged(nameof(is选中)); } }
    }

    /// <summary>
    /// 报损报溢单查询列表的行（同入库票的行）
    /// </summary>
    public class Query_LossOverflow_Piao : Query_PiaoIn { }

    /// <summary>
    /// 采购单查询的合计
    /// </summary>
    public class Query_PiaoIn_HeJi : BindableObject
    {
        /// <summary>
        /// 记录数 and the three amounts are filled from outside, and nothing here sums Query_PiaoIn
        /// rows. There is no total for 优惠额 in this class.
        /// </summary>
        private int _记录数;
        public int 记录数 { get { return _记录数; } set { _记录数 = value; OnPropertyChanged(nameof(记录数)); } }

        private decimal _入库金额;
        public decimal 入库金额 { get { return _入库金额; } set { _入库金额 = value; OnPropertyChanged(nameof(入库金额)); } }

        private decimal _付款额;
        public decimal 付款额 { get { return _付款额; } set { _付款额 = value; OnPropertyChanged(nameof(付款额)); } }

        private decimal _欠款额;
        public decimal 欠款额 { get { return _欠款额; } set { _欠款额 = value; OnPropertyChanged(nameof(欠款额)); } }
    }
}
