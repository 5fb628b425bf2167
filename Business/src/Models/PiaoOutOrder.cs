/*
 * Sales order models: PiaoOutOrder extends SavePiaoOutOrder with a 状态 string, Query_PiaoOutOrder
 * is a bindable list row, and Query_PiaoOutOrder_HeJi holds list totals. 状态 on PiaoOutOrder is an
 * auto-property and raises no change notification. The row and totals setters always raise one.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单：保存的字段加上状态
    /// </summary>
    public class PiaoOutOrder : SavePiaoOutOrder
    {
        /// <summary>
        /// 状态 is free text, and this class enforces no set of allowed values.
        /// </summary>
        public string 状态 { get; set; }
    }

    /// <summary>
    /// 销售订单查询列表的行
    /// </summary>
    public class Query_PiaoOutOrder : BindableObject
    {
        private int _订单票ID;
        public int 订单票ID { get { return _订单票ID; } set { _订单票ID = value; OnPropertyChanged(nameof(订单票ID)); } }

        private string _票号;
        public string 票号 { get { return _票号; } set { _票号 = value; OnPropertyChanged(nameof(票号)); } }

        private string _单据号;
        public string 单据号 { get { return _单据号; } set { _单据号 = value; OnPropertyChanged(nameof(单据号)); } }

        /// <summary>
        /// 状态 here is also a string stored as given, so any comparison against it depends on the
        /// exact text.
        /// </summary>
        private string _状态;
        public string 状态 { get { return _状态; } set { _状态 = value; OnPropertyChanged(nameof(状态)); } }

        private string _顾客名称;
        public string 顾客名称 { get { return _顾客名称; } set { _顾客名称 = value; OnPropertyChanged(nameof(顾客名称)); } }

        private string _联系人;
        public string 联系人 { get { return _联系人; } set { _联系人 = value; OnPropertyChanged(nameof(联系人)); } }

        /// <summary>
        /// 联系电话 and 联系方式2 are independent strings; neither is checked or used to fill the other.
        /// </summary>
        private string _联系电话;
        public string 联系电话 { get { return _联系电话; } set { _联系电话 = value; OnPropertyChanged(nameof(联系电话)); } }

        private string _联系方式2;
        public string 联系方式2 { get { return _联系方式2; } set { _联系方式2 = value; OnPropertyChanged(nameof(联系方式2)); } }

        private string _顾客地址;
        public string 顾客地址 { get { return _顾客地址; } set { _顾客地址 = value; OnPropertyChanged(nameof(顾客地址)); } }

        private string _顾客分类;
        public string 顾客分类 { get { return _顾客分类; } set { _顾客分类 = value; OnPropertyChanged(nameof(顾客分类)); } }

        private string _顾客分类2;
        public string 顾客分类2 { get { return _顾客分类2; } set { _顾客分类2 = value; OnPropertyChanged(nameof(顾客分类2)); } }

        private string _顾客所属区域;
        public string 顾客所属区域 { get { return _顾客所属区域; } set { _顾客所属区域 = value; OnPropertyChanged(nameof(顾客所属区域)); } }

        private string _经办人;
        public string 经办人 { get { return _经办人; } set { _经办人 = value; OnPropertyChanged(nameof(经办人)); } }

        /// <summary>
        /// 操作员 and 操作员1 are two distinct fields, and setting one leaves the other unchanged.
        /// </summary>
        private string _操作员;
        public string 操作员 { get { return _操作员; } set { _操作员 = value; OnPropertyChanged(nameof(操作员)); } }

        private string _操作员1;
        public string 操作员1 { get { return _操作员1; } set { _操作员1 = value; OnPropertyChanged(nameof(操作员1)); } }

        private int _品种数;
        public int 品种数 { get { return _品种数; } set { _品种数 = value; OnPropertyChanged(nameof(品种数)); } }

        /// <summary>
        /// 订单金额 is stored, not summed from order lines, which this row does not hold; 品种数 is
        /// likewise an assigned count.
        /// </summary>
        private decimal _订单金额;
        public decimal 订单金额 { get { return _订单金额; } set { _订单金额 = value; OnPropertyChanged(nameof(订单金额)); } }

        /// <summary>
        /// 交货日期 and 录入日期 are non-nullable DateTime values, so a row without a delivery date still
        /// holds DateTime.MinValue.
        /// </summary>
        private DateTime _交货日期;
        public DateTime 交货日期 { get { return _交货日期; } set { _交货日期 = value; OnPropertyChanged(nameof(交货日期)); } }

        private DateTime _录入日期;
        public DateTime 录入日期 { get { return _录入日期; } set { _录入日期 = value; OnPropertyChanged(nameof(录入日期)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }
    }

    /// <summary>
    /// 销售订单查询的合计
    /// </summary>
    public class Query_PiaoOutOrder_HeJi : BindableObject
    {
        /// <summary>
        /// 记录数 and 订单金额 are set from outside; the class does not add up Query_PiaoOutOrder rows.
        /// </summary>
        private int _记录数;
        public int 记录数 { get { return _记录数; } set { _记录数 = value; OnPropertyChanged(nameof(记录数)); } }

        private decimal _订单金额;
        public decimal 订单金额 { get { return _订单金额; } set { _订单金额 = value; OnPropertyChanged(nameof(订单金额)); } }
    }
}
